/*
 * Drives a bear that chases whichever player's side holds more trash, using a state machine run
 * once per frame in Update. The TrashCounter components on the two sides supply the counts that
 * pick the target. The bear shows a red warning, charges with forces on its Rigidbody2D, and after
 * any pause goes back to the warning with redColor reset to 1. Trash and BearMace move it into
 * sniffTrash or hitWithTrash by writing currentBearState and the matching timer field, and its own
 * border triggers move it into hitWall.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Bear : MonoBehaviour
{
    public Vector2 bearPos;
    GameObject bear;
    Rigidbody2D bearRB;

    public GameObject redPlayer;
    public GameObject bluePlayer;

    public GameObject redSide;
    public GameObject blueSide;

    /// <summary>
    /// Position of the chased player. It is refreshed only during the retarget window in Update, so
    /// between windows the bear aims where the player was.
    /// </summary>
    public Vector2 targetPos;
    public Vector2 desiredForce;
    float bearAccel;
    float bearDecel;
    public float BEAR_MAX_SPEED;
    public float BEAR_MAX_ACCEL;
    public float BEAR_MAX_DECEL;

    int redTrashCnt;
    int blueTrashCnt;

    public float zenoVal;
    float distToTarget;
    public AudioSource bearChargeSound;
    public AudioSource bearSniffSound;

    public enum bearState
    {
        waiting, //is not doing anything(in game)
        preCharge, //changing color acts as warning
        charge, //going for target
        sniffTrash, //sniffing some trash
        hitWall, //hit a wall or border
        hitWithTrash //hit with trash
    }
    public bearState currentBearState;

    /// <summary>
    /// Degrees per second of the sniff wobble. Its sign flips at each end of the 340 to 350 range.
    /// </summary>
    float sniffRotateAmt;

    public float sniffTimer; //timer for sniffing trash
    public float redColor; //how red the bear is
    public float wallTimer; //timer for hitting walls
    public float hitWithTrashTimer; //timer for getting hit with trash


    /// <summary>
    /// Tuning values are set here in code, so Inspector values for those public fields are replaced
    /// when play starts.
    /// </summary>
    void Start()
    {
        bear = gameObject;
        zenoVal = 0.008f;
        bearRB = GetComponent<Rigidbody2D>();

        bearPos = new Vector2(0, -10);

        bearAccel = 0.8f;
        bearDecel = -2;
        BEAR_MAX_SPEED = 10;
        BEAR_MAX_ACCEL = 2;
        BEAR_MAX_DECEL = -10;

        sniffRotateAmt = 20;

        redColor = 1;
    }

    void FixedUpdate()
    {
        
    }

    void Update()
    {
        bearPos = bearRB.transform.position;
        distToTarget = Vector2.Distance(bearRB.transform.position, targetPos);
        redTrashCnt = redSide.GetComponent<TrashCounter>().trashCnt;
        blueTrashCnt = blueSide.GetComponent<TrashCounter>().trashCnt;
        // Retargets only in the first 0.4 s of each 2 s cycle. For example it retargets at
        // Time.time 6.2 (6.2 % 2 = 0.2) but not at 5.3 (1.3). With equal counts neither branch
        // runs and the old target stays.
        if (Time.time % 2 <= 0.4f)
        {
            if (redTrashCnt > blueTrashCnt)
            {
                targetPos = redPlayer.transform.position;
            }
            if (blueTrashCnt > redTrashCnt)
            {
                targetPos = bluePlayer.transform.position;
            }
        }

        switch(currentBearState)
        {
            case bearState.waiting:
                // Stays idle until the sides hold different amounts of trash; no case in this
                // switch returns to waiting.
                if (redTrashCnt != blueTrashCnt)
                {
                    currentBearState = bearState.preCharge;
                }
                break;

            // Each frame tints the sprite (1, redColor, redColor) and lowers redColor by one per
            // second. Once redColor is clamped to 0, the next frame paints pure red and the frame
            // after that passes the equality test and starts the charge, so the warning lasts
            // about a second from redColor 1.
            case bearState.preCharge:
                bearRB.transform.localEulerAngles = Vector3.zero;
                if (bear.GetComponent<SpriteRenderer>().color == new Color(1, 0, 0, 1))
                {
                    bear.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                    bearChargeSound.Play();
                    currentBearState = bearState.charge;
                }
                else
                {
                    bear.GetComponent<SpriteRenderer>().color = new Color(1, redColor, redColor, 1);
                    redColor -= 1 * Time.deltaTime;
                }

                if (redColor < 0)
                {
                    redColor = 0;
                }
                if (targetPos.x > bearPos.x)
                {
                    transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                }
                else
                {
                    transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                }
                break;

            // Force is the unit direction to the target times bearAccel (0.8) while farther than 1
            // unit, with speed capped at BEAR_MAX_SPEED. This case never changes state itself;
            // only triggers or other scripts end the charge.
            case bearState.charge:
                desiredForce = targetPos - bearPos;
                desiredForce.Normalize();

                if (distToTarget > 1)
                {
                    desiredForce *= bearAccel;
                    desiredForce = Vector2.ClampMagnitude(desiredForce, BEAR_MAX_ACCEL);
                    bearRB.velocity = Vector2.ClampMagnitude(bearRB.velocity, BEAR_MAX_SPEED);
                }
                else
                {
                    // Within 1 unit the negative bearDecel turns the force away from the target,
                    // braking the approach.
                    desiredForce *= bearDecel;
                    desiredForce = Vector2.ClampMagnitude(desiredForce, BEAR_MAX_DECEL);
                }
                bearRB.AddForce(desiredForce);

                
                break;

            // Stunned after a border: velocity is held at zero and x scale alternates each whole
            // second, 1 on even seconds and -1 on odd ones.
            case bearState.hitWall:
                bearRB.velocity = Vector2.zero;

                if ((int)Time.time % 2 == 0)
                {
                    transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                }
                else if ((int)Time.time % 2 == 1)
                {
                    transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                }
                if (wallTimer < Time.time)
                {
                    redColor = 1;
                    currentBearState = bearState.preCharge;
                }
                break;

            // Stands still and rocks between 340 and 350 degrees. Coming from 0 after preCharge,
            // the first rotation leaves z below 340, so it snaps to 340 and reverses; after that
            // it swings between the two limits.
            case bearState.sniffTrash:
                if (!bearSniffSound.isPlaying)
                {
                    bearSniffSound.Play();
                }
                bearRB.velocity = Vector2.zero;

                bearRB.transform.Rotate(0, 0, sniffRotateAmt * Time.deltaTime);
                if (bearRB.transform.localEulerAngles.z < 340)
                {
                    bearRB.transform.localEulerAngles = new Vector3(0, 0, 340);
                    sniffRotateAmt *= -1;
                }
                if (bearRB.transform.localEulerAngles.z > 350)
                {
                    bearRB.transform.localEulerAngles = new Vector3(0, 0, 350);
                    sniffRotateAmt *= -1;
                }

                if (sniffTimer < Time.time)
                {
                    redColor = 1;
                    currentBearState = bearState.preCharge;
                }
                break;

            // y scale -1 shows the bear upside down until hitWithTrashTimer passes, then it is set
            // back to 1.
            case bearState.hitWithTrash:
                bearRB.velocity = Vector2.zero;

                transform.localScale = new Vector3(transform.localScale.x, -1, transform.localScale.z);

                if (hitWithTrashTimer < Time.time)
                {
                    transform.localScale = new Vector3(transform.localScale.x, 1, transform.localScale.z);
                    redColor = 1;
                    currentBearState = bearState.preCharge;
                }
                break;
        }
    } //update

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Border")
        {
            bearRB.velocity = new Vector2(bearRB.velocity.x, bearRB.velocity.y * -1);
            currentBearState = bearState.hitWall;
            // The int overload of Random.Range excludes its upper bound, so the stun lasts 2 to 5
            // whole seconds.
            wallTimer = Time.time + Random.Range(2, 6);
        }
        if (collision.tag == "Side Border")
        {
            bearRB.velocity = new Vector2(bearRB.velocity.x * -1, bearRB.velocity.y);
            currentBearState = bearState.hitWall;
            wallTimer = Time.time + Random.Range(2, 6);
        }
    }


}//class
