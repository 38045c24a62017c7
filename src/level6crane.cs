/*
 * Runs a scripted crane swap when an object with the configured tag enters the box trigger. A
 * chain of DOTween callbacks hooks place[id-1] and sets it down at slot pick[id-1] under parent,
 * then does the same for place[id]. Each step waits for the previous tween to finish. While it
 * runs, the vehicle is frozen and the GameManager's RCC buttons are off; both are restored at the
 * end. Update runs alongside, pinning the hook to hookposition and fixing world rotations every
 * frame.
 */
using UnityEngine;
using DG.Tweening;

public class level6crane : MonoBehaviour
{

    /// <summary>
    /// Pieces end at the local position, rotation and scale of pick[id-1] and pick[id].
    /// </summary>
    public GameObject[] pick;
    /// <summary>
    /// Needs at least id+2 entries, because the last step reads place[id+1] and Update reads
    /// place[id] every frame.
    /// </summary>
    public GameObject[] place;
    public string Tag;
    public GameObject body;
    public GameObject rope;
    public GameObject parent;
    public GameObject hook;
    public GameObject hookposition;
    /// <summary>
    /// Found in Start. Place calls it, so a GameManager must be in the scene before the trigger
    /// fires.
    /// </summary>
    GameManager gm;
    bool started;

    public GameObject vehicle;
    /// <summary>
    /// One-based. With id 1 the crane moves place[0], then place[1], and finally shows the first
    /// child of place[2].
    /// </summary>
    public int id = 1; 

    // Use this for initialization
    void Start()
    {
        started = false;
        gm = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Copying the position every frame makes the hook follow hookposition while the rope scale
        // tweens run.
        hook.transform.position = hookposition.transform.position;
        rope.transform.eulerAngles = new Vector3(0,90,0);
        hook.transform.eulerAngles = new Vector3(0, -90, 0);

        // Runs from the first frame, before any trigger, so place must already hold an entry at
        // index id.
        place[id-1].transform.eulerAngles = new Vector3(0, 90, 0);
        place[id].transform.eulerAngles = new Vector3(0, 270, 0);
    }

    void OnTriggerEnter(Collider other)
    {
        // started and the disabled collider make the sequence start only once.
        if (other.tag == Tag && !started)
        {
            started = true;
            GetComponent<BoxCollider>().enabled = false;

            Place();
            
        }

    }

    public void Place()
    {
        // Hides the vehicle controls and freezes the vehicle's rigidbody. Only the final callback
        // undoes both.
        gm.RCCbtnOnOff(false);
        vehicle.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        // Twelve two-second steps run in sequence, each started from the previous OnComplete, so
        // the whole swap takes about 24 seconds.
        body.transform.DOLocalRotate(new Vector3(0, 180, 0), 2).SetEase(Ease.Linear).OnComplete(() =>
        {
            // Scaling the rope to 2.13 lowers the hook. At the bottom the piece is reparented to
            // the hook so it rises with it.
            rope.transform.DOScaleY(2.13f, 2).SetEase(Ease.Linear).OnComplete(() =>
            {
                // SetParent keeps the world position by default, so the piece does not jump when
                // it attaches.
                place[id-1].transform.parent = null;
                place[id - 1].transform.SetParent(hook.transform);
                rope.transform.DOScaleY(0.3f, 2).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // Rotating to 270 swings the load to the slot side before the rope goes back
                    // to scale 1.
                    body.transform.DOLocalRotate(new Vector3(0, 270, 0), 2).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        rope.transform.DOScaleY(1, 2).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            // The piece's first child is hidden before the piece is moved to its
                            // slot.
                            place[id - 1].transform.GetChild(0).gameObject.SetActive(false);
                            place[id - 1].transform.parent = null;
                            // Under parent, the local move below targets pick[id-1]'s local
                            // position in parent's space.
                            place[id - 1].transform.SetParent(parent.transform);
                            place[id - 1].transform.DOLocalMove(pick[id - 1].transform.localPosition, 2).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                // Once the first piece arrives, the second piece's first child is
                                // shown and the crane goes back to fetch it.
                                place[id].transform.GetChild(0).gameObject.SetActive(true);
                                body.transform.DOLocalRotate(new Vector3(0, 180, 0), 2).SetEase(Ease.Linear).OnComplete(() =>
                                 {
                                     rope.transform.DOScaleY(2.13f, 2).SetEase(Ease.Linear).OnComplete(() =>
                                     {
                                         place[id].transform.parent = null;
                                         place[id].transform.SetParent(hook.transform);

                                         rope.transform.DOScaleY(0.3f, 2).SetEase(Ease.Linear).OnComplete(() =>
                                         {
                                             body.transform.DOLocalRotate(new Vector3(0, -270, 0), 2).SetEase(Ease.Linear).OnComplete(() =>
                                             {
                                                 rope.transform.DOScaleY(1, 2).SetEase(Ease.Linear).OnComplete(() =>
                                                 {
                                                     place[id].transform.GetChild(0).gameObject.SetActive(false);
                                                     place[id].transform.parent = null;
                                                     place[id].transform.SetParent(parent.transform);
                                                     place[id].transform.DOLocalMove(pick[id].transform.localPosition, 2).SetEase(Ease.Linear).OnComplete(() =>
                                                     {
                                                         // Controls and vehicle physics return only after the
                                                         // second piece has reached its slot.
                                                         gm.RCCbtnOnOff(true, 2);
                                                         vehicle.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

                                                         // With id 7 the level completes, and the first child
                                                         // of place[8] is switched on and then straight off,
                                                         // so it ends hidden. For other ids, place[id+1]'s
                                                         // first child stays shown.
                                                         if (id == 7)
                                                         {
                                                             gm.LevelComplete();
                                                         }
                                                         place[id+1].transform.GetChild(0).gameObject.SetActive(true);
                                                         if (id==7)
                                                         {
                                                             place[id + 1].transform.GetChild(0).gameObject.SetActive(false);
                                                         }
                                                     });
                                                     // These run with the move for the same two seconds,
                                                     // as they do for the first piece.
                                                     place[id].transform.DOLocalRotate(pick[id].transform.localEulerAngles, 2);
                                                     place[id].transform.DOScale(pick[id].transform.localScale, 2);
                                                 });
                                             });
                                         });
                                     });
                                 });
                            });
                            // Rotation and scale run alongside the move for the same 2 s, so the
                            // piece ends with the slot's local position and scale. This matches the
                            // slot only if pick shares parent's space. Update sets the piece's world
                            // rotation every frame, and that is the rotation it keeps.
                            place[id - 1].transform.DOLocalRotate(pick[id - 1].transform.localEulerAngles, 2);
                            place[id - 1].transform.DOScale(pick[id - 1].transform.localScale, 2);
                        });
                    });

                });

            });
        });
    }
}
