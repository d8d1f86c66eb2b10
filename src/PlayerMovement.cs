/*
 * Moves one of two players from its own input axes, keeps the score label current, and throws
 * carried objects. Start picks keys and the score label from the object's name, and Trash,
 * BearMace and Timer also find the players by that name. Trash and BearMace add themselves to
 * inventory when picked up; Update throws inventory[0] and removes it. Touching the bear tints the
 * player red and costs points.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
    public GameObject player;
    public Rigidbody2D playerRB;
    float moveHorizontal;
    float moveVertical;
    Vector3 movement;
    //Trash Pickup Stuff
    public GameObject face;
    /// <summary>
    /// Carried objects in pick-up order; index 0 is thrown next.
    /// </summary>
    public List<GameObject> inventory = new List<GameObject>();
    public GameObject circle;
    /// <summary>
    /// Recomputed in each Update from the inventory count, so values written by other scripts last
    /// only until then.
    /// </summary>
    public bool holdingTrash;
    /// <summary>
    /// Assigned in Start from the player's name. An object with any other name keeps its Inspector
    /// keys and gets no score label.
    /// </summary>
    public KeyCode pickUpButton;
    public KeyCode throwButton;
    float pressTime;
    float delayTime;
    float throwDelay;

    public float PLAYER_SPEED;
    float INITIAL_THROW_FORCE;
    public float throwForce;

    public Sprite front;
    public Sprite right;
    public Sprite left;
    public Sprite back;

    string inventoryString;

    public int score;
    TMP_Text scoreTxt;

    public AudioSource throwSound;

    void Start()
    {
        player = this.gameObject;
        playerRB = player.GetComponent<Rigidbody2D>();
        PLAYER_SPEED = 6f;
        throwDelay = 0;
        holdingTrash = false;
        score = 0;
        if (player.name == "Blue Player")
        {
            pickUpButton = KeyCode.LeftControl;
            throwButton = KeyCode.LeftShift;
            scoreTxt = GameObject.Find("/Canvas/BlueScore").GetComponent<TMP_Text>();
        }
        else if (player.name == "Red Player")
        {            
            pickUpButton = KeyCode.RightControl;
            throwButton = KeyCode.RightShift;
            scoreTxt = GameObject.Find("/Canvas/RedScore").GetComponent<TMP_Text>();
        }
    }
    
    void FixedUpdate()
    {
        ControlPlayer();        
    }

    void Update()
    {
        scoreTxt.text = "Score: " + score.ToString();

        // Space reloads the round and Backspace returns to the menu. Both reset Time.timeScale,
        // which Timer sets to 0 when time runs out.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            SceneManager.LoadScene("GamePlay");
            Time.timeScale = 1;
        }
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            SceneManager.LoadScene("MainMenu");
            Time.timeScale = 1;
        }

        // Space also logs each inventory item, one per line.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            
            if(player.name == "Blue Player")
            {
                inventoryString = "Blue Inventory: \n";
                foreach(GameObject gO in inventory)
                {
                    inventoryString += gO.ToString() + "\n";
                }
            }
            if (player.name == "Red Player")
            {
                inventoryString = "Red Inventory: \n";
                foreach (GameObject gO in inventory)
                {
                    inventoryString += gO.ToString() + "\n";
                }
            }

            Debug.Log(inventoryString);
        }

        if (inventory.Count == 0)
        {
            holdingTrash = false;
        }
        else
        {
            holdingTrash = true;
        }        

        // Throws the oldest item first, at most once per 0.2 seconds; an item without a Trash
        // component is the Bear Mace, which throws itself.
        if (Input.GetKeyDown(throwButton) && holdingTrash == true && throwDelay < Time.time)
        {
            throwSound.Play();
            throwDelay = Time.time + 0.2f;
            if (inventory[0].GetComponent<Trash>() == null)
            {
                inventory[0].GetComponent<BearMace>().PlayerThrowTrash();
            }
            else
            {
                inventory[0].GetComponent<Trash>().PlayerThrowTrash();
                inventory[0].GetComponent<Trash>().beingThrown = true;
                inventory[0].GetComponent<Trash>().beingHeld = false;
            }
            inventory.RemoveAt(0);
        }
    }

    /// <summary>
    /// Called from FixedUpdate, so Time.deltaTime is the fixed step. The vertical checks come last,
    /// so on a diagonal the front or back sprite wins, and that sprite sets the throw direction in
    /// Trash and BearMace.
    /// </summary>
    void ControlPlayer()
    {
        if (player.name == "Blue Player")
        {
            moveHorizontal = Input.GetAxisRaw("BlueHorizontal");
            moveVertical = Input.GetAxisRaw("BlueVertical");
        }
        else
        {
            moveHorizontal = Input.GetAxisRaw("RedHorizontal");
            moveVertical = Input.GetAxisRaw("RedVertical");
        }
        
        if (moveHorizontal < 0)
        {
            player.GetComponent<SpriteRenderer>().sprite = left;
        }
        if (moveHorizontal > 0)
        {
            player.GetComponent<SpriteRenderer>().sprite = right;
        }
        if(moveVertical < 0)
        {
            player.GetComponent<SpriteRenderer>().sprite = front;
        }
        if (moveVertical > 0)
        {
            player.GetComponent<SpriteRenderer>().sprite = back;
        }

        movement = new Vector3(moveHorizontal, moveVertical, 0);
        // Moves the transform directly at PLAYER_SPEED (6) on each axis, so a diagonal input (1,
        // 1) travels about 8.5 units per second.
        player.transform.Translate(movement * PLAYER_SPEED * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Bear")
        {
            player.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
            // Deducts only when at least 5 points remain, so a score of 3 stays 3 and contact
            // never makes the score negative.
            if (score >= 5)
            {
                score -= 5;
            }
        }
    }

    /// <summary>
    /// Clears the red tint when the bear's trigger is left.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Bear")
        {
            player.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
    }


}
