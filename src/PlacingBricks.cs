/*
 * Drags one brick with a finger and settles it onto its target slot. A touch that hits a
 * "Rod"-tagged collider picks placingbricks[brickcounter], not the object that was hit. The brick
 * then follows the finger on a plane that faces the camera. When the finger lifts, the brick snaps
 * to placingPositions[brickcounter] if it is close enough, and a staggered tween then brings in
 * the remaining bricks and later a vehicle part. Otherwise the brick springs back to its
 * fakebricks slot. The Ended handling runs only when name is "Rod".
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class PlacingBricks : MonoBehaviour
{
    public GameObject cement;
    public GameObject brick;

    public Transform[] placingPositions;
    public Transform[] placingbricks;
    public Transform[] fakebricks;
    public Transform brickInstPos;
    public Transform cementInstPos;
    /// <summary>
    /// Counts successful placements and gates InatilizeItems, which acts only while counter is
    /// below 66.
    /// </summary>
    public int counter;
    /// <summary>
    /// Index into placingbricks, placingPositions and fakebricks alike, so all three arrays must
    /// have an entry at this index.
    /// </summary>
    public int brickcounter;
    public int cementcount;
    public int numPlaced;
    private float distance;
    public GameObject brickStack;
    public GameObject cementStack;
    public GameObject parent;
    GameManager gm;
    public GameObject Hand1;
    public GameObject Hand2;
    LevelManager lm;

    /// <summary>
    /// Mode switch: "Brick" or "Cement" chooses which stack collider InatilizeItems enables, and
    /// "Rod" enables release handling in Update.
    /// </summary>
    public string name = "Cement";
    /// <summary>
    /// Largest world-space distance from the target that still counts as a drop; with 8, a release
    /// 5.2 units away snaps and one 9 units away returns.
    /// </summary>
    public float distancecount = 8;
    [Header("Touch Phase")]
    bool activeTouch;
    GameObject gObj;
    Plane objPlane;
    Vector3 mouseOffset;
    /// <summary>
    /// Builds a ray through the pointer from its near-clip-plane point to its far-clip-plane point
    /// in world space.
    /// </summary>
    private Ray GenerateMouseRay()
    {
        Vector3 mousePosFar = new Vector3(Input.mousePosition.x,
            Input.mousePosition.y, Camera.main.farClipPlane);

        Vector3 mousePosNear = new Vector3(Input.mousePosition.x,
            Input.mousePosition.y, Camera.main.nearClipPlane);

        Vector3 mousePosF = Camera.main.ScreenToWorldPoint(mousePosFar);
        Vector3 mousePosN = Camera.main.ScreenToWorldPoint(mousePosNear);

        return new Ray(mousePosN, mousePosF - mousePosN);
    }
    void Start()
    {
        counter = 0;
        brickcounter = 0;
        cementcount = 0;
        gm = FindObjectOfType<GameManager>();
        lm = FindObjectOfType<LevelManager>();
    }



    /// <summary>
    /// Enables exactly one stack collider to match name, so only that stack can be hit, and marks
    /// touch input active.
    /// </summary>
    void InatilizeItems()
    {
        if (counter < 66)
        {

            if (name == "Brick")
            {
                brickStack.GetComponent<BoxCollider>().enabled = true;
                cementStack.GetComponent<BoxCollider>().enabled = false;
            }
            else if (name == "Cement")
            {
                cementInstPos.GetComponent<DOTweenAnimation>().DOPlay();
                brickStack.GetComponent<BoxCollider>().enabled = false;
                cementStack.GetComponent<BoxCollider>().enabled = true;
            }

            activeTouch = true;
        }
    }



    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {

            Ray mr = GenerateMouseRay();

            RaycastHit hit;
            if (Physics.Raycast(mr.origin, mr.direction, out hit))
            {
                print(hit.transform.gameObject.tag);
                if (hit.transform.gameObject.tag == "Rod")
                {
                    // Works on the current brick by index and ignores which Rod was hit.
                    gObj = placingbricks[brickcounter].gameObject;
                    // Stops a return still under way, so it neither fights the drag nor clears
                    // gObj when it ends.
                    gObj.transform.DOKill();
                    // The drag plane passes through the brick and faces the camera, so dragging
                    // keeps the brick's depth from the view.
                    objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);
                    Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                    float rayDistance;
                    objPlane.Raycast(mRay, out rayDistance);
                    // Offset from the touch point to the brick's pivot, added back while moving so
                    // the brick doesn't jump under the finger.
                    mouseOffset = gObj.transform.position -
                        mRay.GetPoint(rayDistance);
                    Hand1.SetActive(false);
                }
            }

        }

        // Moves the brick only while a drag is active, meaning gObj is still set.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved && gObj)
        {
            Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            float rayDistance;
            if (objPlane.Raycast(mRay, out rayDistance))
                gObj.transform.position = mRay.GetPoint(rayDistance) + mouseOffset;
        }
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && gObj && name == "Rod")
        {

            distance = Vector3.Distance(gObj.transform.position, placingPositions[brickcounter].position);
            print(distance);
            if (distance < distancecount)
            {
                brickStack.GetComponent<BoxCollider>().enabled = false;
                Vector3 Finalpos = placingPositions[brickcounter].position;
                gObj.transform.SetParent(parent.transform);
                // The zero-duration move and rotate snap the brick at once; the one-second move
                // that follows only finishes the tween chain.
                gObj.transform.DOMove(Finalpos, 0).SetEase(Ease.Linear);
                gObj.transform.DOLocalRotate(placingPositions[brickcounter].localEulerAngles, 0);
                gObj.transform.DOScale(placingPositions[brickcounter].localScale, 1f);
                gObj.transform.DOMove(placingPositions[brickcounter].position, 1).SetEase(Ease.Linear).OnComplete(() =>
                {

                    float waitTime = 0;
                    // Starts at 1, skipping element 0, and delays each brick 0.1 s more than the
                    // last: i=1 at 0 s, i=2 at 0.1 s, i=3 at 0.2 s.
                    for (int i = 1; i < placingbricks.Length; i++)
                    {
                        placingbricks[i].transform.parent = null;
                        placingbricks[i].transform.SetParent(brick.transform);
                        placingbricks[i].transform.DOLocalMove(placingPositions[i].transform.localPosition, 1).SetDelay(waitTime);
                        placingbricks[i].transform.DOLocalRotate(placingPositions[i].transform.localEulerAngles, 1).SetDelay(waitTime);
                        placingbricks[i].transform.DOScale(placingPositions[i].transform.localScale, 1).SetDelay(waitTime);
                        waitTime += 0.1f;
                    }
                    Invoke("lateshiftlevel3", 4);
                });
                gObj.transform.DOLocalRotate(placingPositions[brickcounter].localEulerAngles, 1);
                // Cleared at once, so later Moved events no longer drag this brick, and the
                // counters advance to the next slot.
                gObj = null;
                brickcounter++;
                counter++;

              
            }

            else if (name == "Rod")
            {
                // The return tween keeps gObj set until it ends, and only then shows the hint hand
                // again.
                gObj.transform.DOLocalMove(fakebricks[brickcounter].localPosition, 1).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    gObj = null;
                    Hand1.SetActive(true);

                });
            }

        }
    }
    /// <summary>
    /// Parameterless wrapper around GameManager.LevelComplete, so it can be scheduled by name with
    /// Invoke.
    /// </summary>
    void latelevelcomplete()
    {
        gm.LevelComplete();
    }
    void lateshiftlevel3()
    {
        // Moves part 9 of the third SwitchVehicle entry over 3 s, then shows part 14.
        lm.sv[2].VehiclesParts[9].transform.DOLocalMove(new Vector3(265.9f, 187.4f, -176.6f), 3).SetEase(Ease.Linear).OnComplete(() =>
        {
            lm.sv[2].VehiclesParts[14].SetActive(true);
        });
    }


}
