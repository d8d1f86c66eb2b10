/*
 * Lets a player pick up, carry and throw this object, and scores throws that land on another side.
 * While it is held, Update keeps it at the holder's face and otherwise listens for a nearby
 * player's pick-up key; while it is thrown, FixedUpdate moves it. Trigger events track the nearby
 * player and the side areas it overlaps. PlayerMovement keeps it in its inventory and calls
 * PlayerThrowTrash to throw it. Leaving the bear while at rest sends the bear into sniffTrash.
 */
using UnityEngine;

public class BearMace : MonoBehaviour
{
    Rigidbody2D rb;
    public bool canBePickedUp;
    public bool beingHeld;
    public bool beingThrown;
    public bool beenSniffed;
    /// <summary>
    /// Time after which the bear may sniff this object again.
    /// </summary>
    private float sniffTimer;
    /// <summary>
    /// Nearby or holding player. It is set on trigger enter and cleared on exit only when not held.
    /// </summary>
    public GameObject player;
    public float pickUpDelay;
    //Thrown Trash Info
    Vector3 throwDirect;
    float throwForce;
    /// <summary>
    /// Starting throw speed in units per second; restored at every throw.
    /// </summary>
    float INITIAL_THROW_FORCE;
    /// <summary>
    /// Fraction of speed kept at each border bounce, e.g. 20 becomes 7.
    /// </summary>
    float bounce;
    
    /// <summary>
    /// Set while inside the red or blue side trigger; both are true where the areas overlap.
    /// </summary>
    bool onRed;

    bool onBlue;

    public enum whereIsTrash
    {
        onBlueSide = 0,
        onRedSide = 1,
        onBoth = 2,
        outOfBounds = 3
    }
    public whereIsTrash currentLocation;
    public whereIsTrash thrownFrom;

    int redScore;
    int blueScore;

    void Start()
    {
        player = null;
        rb = gameObject.GetComponent<Rigidbody2D>();
        canBePickedUp = false;
        beingHeld = false;
        INITIAL_THROW_FORCE = 20f;
        throwForce = INITIAL_THROW_FORCE;
        bounce = 0.35f;
        beenSniffed = false;
    }

    void FixedUpdate()
    {
        if (beingThrown == true)
        {
            ThrowTrashMovement();
        }
    }

    void Update()
    {
        if (beingHeld == true)
        {
            BeingHeld();
        }

        if (beingHeld == false && player != null)
        {
            // A pick-up needs a player in range and the object at rest. The Contains check keeps
            // one inventory entry per object.
            if (beingThrown == false && Input.GetKeyDown(player.GetComponent<PlayerMovement>().pickUpButton))
            {
                if (player.GetComponent<PlayerMovement>().inventory.Contains(this.gameObject) == false)
                {
                    player.GetComponent<PlayerMovement>().inventory.Add(this.gameObject);
                }
                beingHeld = true;
                player.GetComponent<PlayerMovement>().holdingTrash = true;
                pickUpDelay = Time.time + 0.2f;
            }
        }

        if (sniffTimer < Time.time)
        {
            beenSniffed = false;
        }

        // Location is derived again each frame from the two side flags; with neither flag set it
        // is outOfBounds.
        if (onRed == true && onBlue == false)
        {
            currentLocation = whereIsTrash.onRedSide;
        }
        else if (onBlue == true && onRed == false)
        {
            currentLocation = whereIsTrash.onBlueSide;
        }
        else if (onBlue == true && onRed == true)
        {
            currentLocation = whereIsTrash.onBoth;
        }
        else
        {
            currentLocation = whereIsTrash.outOfBounds;
        }

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // This runs before the thrown check below, so a thrown object reaching a player has
        // already set player to that player when it is added to their inventory.
        if (collision.tag == "Player" && beingHeld == false)
        {
            player = collision.gameObject;
            canBePickedUp = true;
        }
        if (beingThrown == true)
        {
            if(collision.tag == "Player")
            {
                beingThrown = false;
                if (player.GetComponent<PlayerMovement>().inventory.Contains(this.gameObject) == false)
                {
                    player.GetComponent<PlayerMovement>().inventory.Add(this.gameObject);
                }
                player = collision.gameObject;
                beingHeld = true;
                canBePickedUp = false;
                // The player who is struck gives the other player 50 points.
                if (player.gameObject.name == "Blue Player")
                {
                    GameObject.Find("Red Player").GetComponent<PlayerMovement>().score += 50;
                }
                else if (player.gameObject.name == "Red Player")
                {
                    GameObject.Find("Blue Player").GetComponent<PlayerMovement>().score += 50;
                }
            }
        }
        // A border reverses the matching direction component and cuts the throw speed by the
        // bounce factor.
        if (collision.tag == "Border")
        {
            throwDirect.y *= -1;
            throwForce *= bounce;
        }
        if (collision.tag == "Side Border")
        {
            throwDirect.x *= -1;
            throwForce *= bounce;
        }
        if (collision.tag == "RedSide")
        {
            onRed = true;
        }
        if (collision.tag == "BlueSide")
        {
            onBlue = true;
        }

    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            if (beingHeld == false)
            {
                player = null;
                canBePickedUp = false;
                beingHeld = false;
            }
        }
        if (collision.tag == "RedSide")
        {
            onRed = false;
        }
        if (collision.tag == "BlueSide")
        {
            onBlue = false;
        }
        // Leaving the bear while at rest and not recently sniffed makes the bear sniff for 0.5 to
        // 1.5 s. This object then cannot be sniffed again for 3 to 15 whole seconds.
        if (collision.tag == "Bear")
        {
            if (beingThrown == false && beingHeld == false && beenSniffed == false)
            {
                collision.gameObject.GetComponent<Bear>().currentBearState = Bear.bearState.sniffTrash;
                collision.gameObject.GetComponent<Bear>().sniffTimer = Time.time + Random.Range(0.5f, 1.5f);
                beenSniffed = true;
                sniffTimer = Time.time + Random.Range(3, 16);
            }
        }
        
    }

    /// <summary>
    /// Snaps the object to the holder's face each frame so it moves with the player.
    /// </summary>
    void BeingHeld()
    {
        rb.transform.position = player.GetComponent<PlayerMovement>().face.transform.position;
    }

    /// <summary>
    /// Runs from FixedUpdate, so speed falls by 0.16 per physics step. From 20 it stops after 125
    /// steps, which is 2.5 s at a 0.02 s step.
    /// </summary>
    void ThrowTrashMovement()
    {
        rb.transform.position += throwDirect * throwForce * Time.deltaTime;
        throwForce -= 0.16f;

        if (throwForce <= 0)
        {
            throwForce = 0;
            beingThrown = false;
            beenSniffed = false;
            // Landing on a different side from thrownFrom gives the thrower's side 10 points. A
            // throw from onBoth or outOfBounds scores nothing.
            if (thrownFrom != currentLocation)
            {
                if (thrownFrom == whereIsTrash.onBlueSide)
                {
                    GameObject.Find("Blue Player").GetComponent<PlayerMovement>().score += 10;
                }
                else if (thrownFrom == whereIsTrash.onRedSide)
                {
                    GameObject.Find("Red Player").GetComponent<PlayerMovement>().score += 10;
                }
            }
        }
    }

    /// <summary>
    /// Direction comes from the holder's current sprite. If the sprite matches none of the four,
    /// throwDirect keeps its previous value.
    /// </summary>
    public void PlayerThrowTrash()
    {
        beingHeld = false;
        beingThrown = true;
        throwForce = INITIAL_THROW_FORCE;
        thrownFrom = currentLocation;
        if (player.GetComponent<SpriteRenderer>().sprite == player.GetComponent<PlayerMovement>().left)
        {
            throwDirect = new Vector3(-1, 0, 0);
        }
        else if (player.GetComponent<SpriteRenderer>().sprite == player.GetComponent<PlayerMovement>().right)
        {
            throwDirect = new Vector3(1, 0, 0);
        }
        else if (player.GetComponent<SpriteRenderer>().sprite == player.GetComponent<PlayerMovement>().back)
        {
            throwDirect = new Vector3(0, 1, 0);
        }
        else if (player.GetComponent<SpriteRenderer>().sprite == player.GetComponent<PlayerMovement>().front)
        {
            throwDirect = new Vector3(0, -1, 0);
        }
    }
}
