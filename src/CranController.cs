/*
 * Drives a tower crane from ControlFreak2 input on each physics step. One axis swings the rotating
 * part between angle limits, another slides the trolley between position limits, and held up/down
 * buttons stretch or shrink the rope's Y scale. The hook is moved onto hookPosition every step, so
 * it follows the rope end. Each motion has its own audio source, which starts only when idle, so
 * held input doesn't restart the sound.
 */
using UnityEngine;
using VehicleBehaviour;

public class CranController : MonoBehaviour
{
    [Header("Basic Excvator Controlls")]
    public Transform rotatPart;
    public Transform scrollPart;
    public float minRotatePart = 0.0f;
    public float maxRotatePart;
    public float minScroll;
    public float maxScroll;
    public int StateRotatPart;
    public int StateScroll;
    public GameObject rope;
    public GameObject hook;
    public Transform position;
    public Transform hookPosition;
    [Header("Sounds Settings")]
    public AudioClip bodyClip;
    public AudioSource audBody;
    /// <summary>
    /// Yaw of the rotating part mapped to -180..180 so it can be compared with the limits.
    /// </summary>
    private float angle ;
    GameManager gm;
    public AudioClip clipRope;
    public AudioClip clipCrane;
    public AudioClip clipTrolly;
    private AudioSource srcRope;
    private AudioSource srcCrane;
    private AudioSource srcTrolly;
    bool moveDown;
    bool moveUp;
    float yAxis = 1f;
    static float ropeScale = 0;


    // Use this for initialization
    void Start()
    {
        // ropeScale is static and survives scene loads, so it is reset here.
        ropeScale = 0;
        gm = FindObjectOfType<GameManager>();
        srcRope = gameObject.AddComponent<AudioSource>();
        srcRope.clip = clipRope;
        srcCrane = gameObject.AddComponent<AudioSource>();
        srcCrane.clip = clipCrane;
        srcTrolly = gameObject.AddComponent<AudioSource>();
        srcTrolly.clip = clipTrolly;
    }

    void FixedUpdate()
    {
        hook.transform.position = hookPosition.transform.position;

        // Casting to int truncates toward zero, so only a full ±1 deflection selects a case and
        // partial input reads as 0. The scroll axis is negated before the switch.
        StateRotatPart = (int)ControlFreak2.CF2Input.GetAxis("ELR");
        StateScroll= -(int)ControlFreak2.CF2Input.GetAxis("Exlbow");
        switch (StateRotatPart)
        {
            case 1:
                 angle = rotatPart.transform.localEulerAngles.y;
                 // Euler angles come back in 0..360; for example 350 becomes -10, so the angle can
                 // be compared with a negative minRotatePart.
                 angle = (angle > 180) ? angle - 360 : angle;
                if (angle < maxRotatePart)
                {
                    // Turns 0.4 degrees per physics step. The limit is checked before the step, so
                    // the angle can pass the limit by up to one step.
                    rotatPart.localEulerAngles += new Vector3(0, 0.4f, 0);
                }
                if (!srcCrane.isPlaying)
                {
                    srcCrane.Play();
                }
                break;

            case -1:
                 angle = rotatPart.transform.localEulerAngles.y;
                 angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minRotatePart)
                {
                    rotatPart.localEulerAngles -= new Vector3(0, 0.4f, 0);
                }
                if (!srcCrane.isPlaying)
                {
                    srcCrane.Play();
                }
                break;

        }
        switch (StateScroll)
        {
            case -1:
                // Stops once local Z reaches maxScroll; otherwise the part moves along its own
                // right axis (Translate defaults to local space) at 5 units per second.
                if (scrollPart.transform.localPosition.z >= maxScroll)
                {
                    break;
                }
                scrollPart.transform.Translate(-Vector3.right * Time.deltaTime * 5);
                if (!srcTrolly.isPlaying)
                {
                    srcTrolly.Play();
                }
                break;
            case 1:
                if (scrollPart.transform.localPosition.z <= minScroll)
                {
                    break;
                }
                scrollPart.transform.Translate(Vector3.right * Time.deltaTime * 5);
                if (!srcTrolly.isPlaying)
                {
                    srcTrolly.Play();
                }
                break;       
        }

        // Both flags can be set at once; in that step, lowering runs first and raising second.
        if (moveDown)
        {
            // yAxis starts at 1 and changes by 0.01 per physics step; lowering stops at 0. The
            // rope's Y scale follows it.
            yAxis = Mathf.Max(yAxis - 0.01f, 0);

            ropeScale = yAxis;
            
            rope.transform.localScale = new Vector3(rope.transform.localScale.x, ropeScale, rope.transform.localScale.z);
            if (!srcRope.isPlaying)
            {
                srcRope.Play();
            }

        }
        if (moveUp)
        {
            // Raising stops once the scale reaches 2.15, which is 115 steps up from 1.
            // Float steps of 0.01 leave the scale just under 2.15 after 115 steps, so the check
            // asks whether one more step stays within 2.15.
            if (ropeScale + 0.01f <= 2.15f)
            {
                yAxis += 0.01f;

                ropeScale = yAxis;

                rope.transform.localScale = new Vector3(rope.transform.localScale.x, ropeScale, rope.transform.localScale.z);
                if (!srcRope.isPlaying)
                {
                    srcRope.Play();
                }

            }
        }




    }
    /// <summary>
    /// Each press/release pair keeps the rope moving only while its button is held.
    /// </summary>
    public void DownPointerDown()
    {
        moveDown = true;
    }
    public void DownPointerUp()
    {
        moveDown = false;
    }


    public void UpPointerDown()
    {
        moveUp = true;
    }
    public void UpPointerUp()
    {
        moveUp = false;
    }
}
