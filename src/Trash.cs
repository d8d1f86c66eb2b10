/*
 * Lets a player pick up, carry and throw a piece of trash, scores throws that cross sides, and
 * stuns the bear on a hit. While held, it follows the holder's face each frame. After
 * PlayerMovement calls PlayerThrowTrash, FixedUpdate slides it along one axis, slowing until it
 * stops. Trigger events record nearby players, overlapped side areas and contact with the bear.
 */
using UnityEngine;

public class Trash : MonoBehaviour
{
    Rigidbody2D rb;
    public bool canBePickedUp;
    public bool beingHeld;
    public bool beingThrown;
    public bool beenSniffed;
    /// <summary>
    /// Cooldown end time; until then the bear does not sniff this trash again.
    /// </summary>
    private float sniffTimer;
    public GameObject player;
    public float pickUpDelay;   
    //Thrown Trash Info
    Vector3 throwDirect;
    /// <summary>
    /// Current throw speed, lowered each physics step and by border bounces.
    /// </summary>
    float throwForce;
    float INITIAL_THROW_FORCE;
    float bounce;
    public AudioSource hitSound;

    bool onRed;

    bool onBlue;

    public enum whereIsTrash
    {
        onBlueSide = 0,
        onRedSide = 1,
        onBoth = 2,
        outOfBounds = 3
    }
    /// <summary>
    /// Recomputed in each Update from onRed and onBlue.
    /// </summary>
    public whereIsTrash currentLocation;
    /// <summary>
    /// Location taken at the moment of the throw and compared with currentLocation when the trash
    /// stops.
    /// </summary>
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

        // Only the chosen player's own pick-up key works, and only while the trash rests. The
        // Contains check keeps one inventory entry per object.
        if (beingHeld == false && player != null)
        {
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

        if(sniffTimer < Time.time)
        {
            beenSniffed = false;
        }

        if(onRed == true && onBlue == false)
        {
            currentLocation = whereIsTrash.onRedSide;
        }
        else if(onBlue == true && onRed == false)
        {
            currentLocation = whereIsTrash.onBlueSide;
        }
        else if(onBlue == true && onRed == true)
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
        // This comes before the thrown branch, so a thrown piece reaching a player already has
        // player set to the one hit and joins that player's inventory.
        if (collision.tag == "Player" && beingHeld == false)
        {
            player = collision.gameObject;
            canBePickedUp = true;
        }
        if(beingThrown == true)
        {
            if(collision.tag == "Player")
            {
                hitSound.Play();
                beingThrown = false;
                if (player.GetComponent<PlayerMovement>().inventory.Contains(this.gameObject) == false)
                {
                    player.GetComponent<PlayerMovement>().inventory.Add(this.gameObject);
                }
                player = collision.gameObject;
                beingHeld = true;
                canBePickedUp = false;
                // Being hit costs the struck player nothing directly; the opposite player gains 50
                // points.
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
        // A border bounces the throw by mirroring one direction component and keeping 35% of the
        // speed.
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
        // A resting, unsniffed piece entering the bear makes the bear sniff for 0.5 to 1.5 s, and
        // the piece is then not sniffed again for 3 to 15 whole seconds. A thrown piece instead
        // flips the bear upside down for 1 to 5 s.
        if(collision.tag == "Bear")
        {
            if (beingThrown == false && beingHeld == false && beenSniffed == false)
            {
                collision.gameObject.GetComponent<Bear>().currentBearState = Bear.bearState.sniffTrash;
                collision.gameObject.GetComponent<Bear>().sniffTimer = Time.time + Random.Range(0.5f, 1.5f);
                beenSniffed = true;
                sniffTimer = Time.time + Random.Range(3, 16);
            }
            if (beingThrown == true)
            {
                hitSound.Play();
                collision.gameObject.GetComponent<Bear>().hitWithTrashTimer = Time.time + Random.Range(1f, 5f);
                collision.gameObject.GetComponent<Bear>().currentBearState = Bear.bearState.hitWithTrash;
            }
        }
    }

    /// <summary>
    /// Leaving a player clears player only while the trash is not held, so the holder keeps it
    /// while walking.
    /// </summary>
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
    }
    void BeingHeld()
    {
        rb.transform.position = player.GetComponent<PlayerMovement>().face.transform.position;
    }

    /// <summary>
    /// Driven by FixedUpdate, so speed drops by 0.16 each physics step. A fresh throw at 20 stops
    /// after 125 steps (2.5 s at a 0.02 s step), and a bounce to 7 leaves about 44 more steps.
    /// </summary>
    void ThrowTrashMovement()
    {
        //move the trash a certain direction
        rb.transform.position += throwDirect * throwForce * Time.deltaTime;
        throwForce -= 0.16f;

        // On stopping, the sniff cooldown is cleared. A landing on a different side from
        // thrownFrom gives the thrower's side 10 points.
        if(throwForce <= 0)
        {
            throwForce = 0;
            beingThrown = false;
            beenSniffed = false;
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
    /// Maps the holder's facing sprite to an axis-aligned direction. An unmatched sprite leaves the
    /// previous throwDirect, which is zero before any throw.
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
        else if(player.GetComponent<SpriteRenderer>().sprite == player.GetComponent<PlayerMovement>().front)
        {
            throwDirect = new Vector3(0, -1, 0);
        }
    }
}
