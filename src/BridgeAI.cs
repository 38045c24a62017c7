/*
 * Moves bridge pieces into place with DOTween, either by tweening prebuilt placing objects or
 * cloned prefabs onto matching picks targets. It also handles the trigger contact that drops a
 * hanging piece and reports the mission done. Start resets the static counters and flags that
 * every instance shares, looks up the managers, and fetches the vehicle switcher and UI two
 * seconds later. The animation methods pair placing[i] or a clone with picks[i]. Behaviour
 * branches on the current level from Preferences and on pickCount, which also decides which
 * vehicle parts become parents.
 */
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine;

public class BridgeAI : MonoBehaviour
{
    /// <summary>
    /// Target objects: the tweens read rotation, position and scale from picks[i] and apply them to
    /// placing[i] or to a clone.
    /// </summary>
    public GameObject[] picks;
    GameManager GM;
    LevelManager lm;
    SwitchControl sc;
    SwitchVehicle sv;
    MissionUI MUI;
    /// <summary>
    /// Objects that are tweened onto picks, matched by index, so both arrays need an entry for
    /// every index an animation reaches.
    /// </summary>
    [SerializeField]
    public GameObject[] placing;
    bool dropping, consumed;

    /// <summary>
    /// Chooses the branch in the level-specific code: 1 or 2 in most places, 3 for level 4.
    /// </summary>
    [SerializeField]
    public int pickCount = 1;
    /// <summary>
    /// Static, so shared by every BridgeAI; while true, btnDrop does nothing.
    /// </summary>
    public static bool non_repeat;
    private Collider otherObj;
    /// <summary>
    /// Extra delay added per clone in threadAnimationwithlengthwithoutplace.
    /// </summary>
    [SerializeField]
    public float add = 0.1f;
    [SerializeField]
    public GameObject btnDropPart;

    public AudioClip clipConnected;
    public AudioClip clipDisconnected;
    private AudioSource srcConnected;
    private AudioSource srcDisconnected;
    static int count;
    /// <summary>
    /// Static flag set when a PlacingBody enters this trigger and cleared on any exit; Start resets
    /// it together with count.
    /// </summary>
    static bool go;
    public GameObject Parking;
    public GameObject Prefab;
    /// <summary>
    /// Start delay for the next clone. It grows by add per clone and is not reset here, so a later
    /// call continues from where the last one stopped.
    /// </summary>
    public float delay;
    GameObject placingBody;
    // Use this for initialization
    void Start()
    {
        // Separate sources let the connect and disconnect clips play independently, and each can
        // be checked with isPlaying.
        srcConnected = gameObject.AddComponent<AudioSource>();        
        srcConnected.clip = clipConnected;
        
        srcDisconnected = gameObject.AddComponent<AudioSource>();
        srcDisconnected.clip = clipDisconnected;
        GM = FindObjectOfType<GameManager>();
        lm = FindObjectOfType<LevelManager>();
        // sc, sv and MUI stay null for two seconds; methods that index sv.VehiclesParts need that
        // lookup to have run.
        Invoke("Lateget", 2);
        // Statics survive scene loads, so Start clears them; with several BridgeAI objects, each
        // Start resets the shared chain state again.
        go = false;
        count = 0;
        animationCount = 0;
        stop = false;
    }
    void FixedUpdate()
    {
    }
    void Lateget()
    {
        sc = FindObjectOfType<SwitchControl>();
        sv = FindObjectOfType<SwitchVehicle>();
        MUI = FindObjectOfType<MissionUI>();
    }
    void bridgeConnected()
    {
        dropping = false;
        Debug.Log("Connected");
        // Plays only when idle, so repeated calls don't restart the clip.
        if (!srcConnected.isPlaying)
        {
            srcConnected.Play();
        }
        
    }
    void bridgeDisconnected()
    {
        dropping = true;
        Debug.Log("disconnected");
        if (!srcDisconnected.isPlaying)
        {
            srcDisconnected.Play();
        }
        
    }
    void bridgePlacedSuccessfuly()
    {
        dropping = false;
        Debug.Log("placed");
    }
    static int animationCount = 0;
    /// <summary>
    /// Spawns one clone of Prefab for each i from start to length - 1. Each clone targets the next
    /// picks index and waits a little longer than the one before. Only pickCount 1 or 2 creates a
    /// clone.
    /// </summary>
    public void threadAnimationwithlengthwithoutplace(int index, float speed, int start, int length)
    {
        GameObject go=null;
        for (int i = start; i < length; i++)
        {
            if (pickCount == 1)
            {
                go = Instantiate(Prefab, sv.VehiclesParts[0].transform);
                // The clone is detached, tagged "Un", reparented to VehiclesParts[0] and snapped
                // with a zero-duration local move to a fixed offset; under pickCount 2 it spawns
                // under part 2 but still ends under part 0.
                go.transform.parent = null;
                go.tag = "Un";
                go.transform.parent = sv.VehiclesParts[0].transform;
                go.transform.DOLocalMove(new Vector3(-1.059998f,-0.24f,-13.1f), 0, false);
            }

            if (pickCount == 2)
            {
                go = Instantiate(Prefab, sv.VehiclesParts[2].transform);
                go.transform.parent = null;
                go.tag = "Un";
                go.transform.parent = sv.VehiclesParts[0].transform;
                go.transform.DOLocalMove(new Vector3(-1.059998f, -0.24f, -13.1f), 0, false);
            }

            // Example: with delay 0, add 0.1, start 0 and length 3, the clones start moving at 0,
            // 0.1 and 0.2 seconds toward picks[index], picks[index+1] and picks[index+2].
            StartCoroutine(clone(index, speed, go, delay));
            index++;
            delay += add;


        }
    }

    /// <summary>
    /// After waiting, tweens the clone to picks[index]'s world rotation, world position and local
    /// scale over speed seconds, then shows it.
    /// </summary>
    IEnumerator clone(int index, float speed, GameObject go, float time)
    {
        yield return new WaitForSeconds(time);

        go.transform.DORotate(picks[index].transform.eulerAngles, speed, RotateMode.Fast);
        go.transform.DOMove(picks[index].transform.position, speed);
        go.transform.DOScale(picks[index].transform.localScale, speed);
        go.SetActive(true);

    }

    /// <summary>
    /// Drops the piece stored in placingBody by OnTriggerEnter, so it needs a prior PlacingBody
    /// contact. It settles the piece, removes the colliders involved and reports the mission done.
    /// </summary>
    public void btnDrop()
    {
        if (!non_repeat)
        {
            Debug.Log("Drop");

            Vector3 angles = transform.eulerAngles;
            Vector3 pos = transform.position;
            // Outside level 2, the hanging piece glides over two seconds to this object's world
            // pose.
            if (Preferences.Instance.Level != 2)
            {
                placingBody.transform.DORotate(angles, 2, RotateMode.Fast);
                placingBody.transform.DOMove(pos, 2);
            }
            // After retagging, the piece no longer matches the PlacingBody check in
            // OnTriggerEnter.
            placingBody.tag = "Un";


            if (Preferences.Instance.Level == 2)
            {
                // Level 2 drops two pieces in order. When the first (pickCount 1) lands,
                // placing[1] is tagged PlacingBody, picks[1]'s collider is enabled and its HUD
                // shown, which readies the second drop. Two seconds after the second (pickCount 2)
                // lands, the level completes.
                if (pickCount == 1)
                {
                    picks[0].GetComponent<bl_Hud>().Hide();
                    placing[0].transform.parent = null;
                    // SetParent keeps the world position by default, so the following local move
                    // starts from where the piece already is under VehiclesParts[9].
                    placing[0].transform.SetParent(sv.VehiclesParts[9].transform);
                    placing[0].transform.DOLocalMove(picks[0].transform.localPosition, 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        placing[1].transform.tag = "PlacingBody";
                        picks[1].GetComponent<BoxCollider>().enabled = true;
                        placing[1].GetComponent<bl_Hud>().Show();
                        
                    });
                    placing[0].transform.DOLocalRotate(picks[0].transform.localEulerAngles, 1, RotateMode.Fast);
                    placing[0].transform.GetChild(2).gameObject.SetActive(false);
                }

                if (pickCount == 2)
                {
                    picks[1].GetComponent<bl_Hud>().Hide();
                    placing[1].transform.parent = null;
                    placing[1].transform.SetParent(sv.VehiclesParts[9].transform);
                    placing[1].transform.DOLocalMove(picks[1].transform.localPosition, 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        Invoke("latelevelcomplete",2);
                    });
                    placing[1].transform.DOLocalRotate(picks[1].transform.localEulerAngles, 1, RotateMode.Fast);
                    placing[1].transform.GetChild(2).gameObject.SetActive(false);
                }
            }

            
            // Removing these keeps this object and the dropped body from raising further trigger
            // contacts with each other.
            if (gameObject.GetComponent<Rigidbody>() != null)
            {
                Destroy(gameObject.GetComponent<Rigidbody>());
            }
            if (gameObject.GetComponent<BoxCollider>() != null)
            {
                Destroy(gameObject.GetComponent<BoxCollider>());
            }
            if (placingBody.GetComponent<BoxCollider>() != null)
            {
                Destroy(placingBody.GetComponent<BoxCollider>());
            }
            dropping = false;
            // Every drop reports to the first MissionAI found, whatever the level.
            FindObjectOfType<MissionAI>().missionDone();
            Debug.Log("MissionDone");
        }

    }
    void latelevelcomplete()
    {
        GM.LevelComplete();
    }

    void late()
    {
        if (placingBody.GetComponent<BoxCollider>() == null)
        {
            Destroy(placingBody.AddComponent<BoxCollider>());
        }
    }
    /// <summary>
    /// After waiting time seconds, moves placing[start] through placing[end - 1] onto their picks'
    /// world poses over two seconds.
    /// </summary>
    IEnumerator level6animation(int start, int end, float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = start; i < end; i++)
        {
            Vector3 angles = picks[i].transform.eulerAngles;
            Vector3 pos = picks[i].transform.position;

            placing[i].transform.DORotate(angles, 2, RotateMode.Fast);
            placing[i].transform.DOMove(pos, 2);
            // Scale is set at once (duration 0) to 0.6 on every axis.
            placing[i].transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0);
        }
    }

    IEnumerator lateBoxCollider(GameObject obj)
    {
        yield return new WaitForSeconds(2);
        obj.AddComponent<BoxCollider>();
    }
    static bool stop = false;
    public int limit;
    /// <summary>
    /// Animates placing parts onto picks one after another: each move's completion starts the next,
    /// using the shared static animationCount as the index.
    /// </summary>
    public void placeAnimation(int index)
    {
        if (stop)
        {
            return;
        }
        // In level 4, pickCount 3 moves the part under VehiclesParts[3] first, keeping its world
        // pose.
        if (Preferences.Instance.Level == 4 && pickCount == 3)
        {
            placing[index].transform.parent = null;
            placing[index].transform.SetParent(sv.VehiclesParts[3].transform);
        }

        Vector3 angles = picks[index].transform.eulerAngles;
        Vector3 pos = picks[index].transform.position;
        Vector3 scale = picks[index].transform.localScale;

        placing[index].transform.DORotate(angles, 0.5f, RotateMode.Fast);
        // Example with limit 3, starting at 0: the first move ends with count 1 and starts index
        // 1, the next ends with count 2 and starts index 2, and the last sets count 3 and stop, so
        // the call with index 3 returns at once.
        placing[index].transform.DOMove(pos, 0.5f).OnComplete(() =>
        {
            animationCount++;
            if (animationCount == limit)
            {
                stop = true;
            }
            placeAnimation(animationCount);
            Debug.Log("Enterplaceanimation");
        });

        placing[index].transform.DOScale(scale, 0.1f);



    }

    /// <summary>
    /// Same chain as placeAnimation with a caller-given duration. Each part is detached first; in
    /// level 3 it is then parented under vehicle part 1 or 0, depending on pickCount.
    /// </summary>
    public void placeAnimationspeed(int index, float speed)
    {
        if (stop)
        {
            return;
        }
        placing[index].transform.parent = null;
        if(Preferences.Instance.Level == 3)
        {
            if (pickCount == 1)
            {
                placing[index].transform.SetParent(sv.VehiclesParts[1].transform);
            }
            if (pickCount == 2)
            {
                placing[index].transform.SetParent(sv.VehiclesParts[0].transform);
            }
        }


        Vector3 angles = picks[index].transform.eulerAngles;
        Vector3 pos = picks[index].transform.position;
        Vector3 scale = picks[index].transform.localScale;

        placing[index].transform.DORotate(angles, speed, RotateMode.Fast);
        placing[index].transform.DOMove(pos, speed).OnComplete(() =>
        {
            animationCount++;
            if (animationCount == limit)
            {
                stop = true;
            }
            placeAnimationspeed(animationCount, speed);
        });
        placing[index].transform.DOScale(scale, 0.1f);



    }
    /// <summary>
    /// On contact with a PlacingBody, records this bridge in GameManager, keeps the body for
    /// btnDrop and drops it at once.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        Debug.Log("EnterDrop" + collider.gameObject.name);
        if (collider.gameObject.tag == "PlacingBody")
        {
            FindObjectOfType<GameManager>().hangedBridge = gameObject;
            placingBody = collider.gameObject;
            GM.DropBtn.SetActive(true);
            GM.DropFilledImage.DOFillAmount(0, 0);
            // The drop button's fill restarts at 0 and fills over one second before the button
            // hides itself. The drop itself does not wait for it.
            GM.DropFilledImage.DOFillAmount(1, 1).OnComplete(() => { GM.DropBtn.SetActive(false);});
            go = true;
            btnDrop();
        }
    }

    /// <summary>
    /// Any exiting collider clears the shared flag, not only the PlacingBody.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        go = false;
    }

    IEnumerator LateChild(GameObject parent, GameObject child, float time)
    {
        yield return new WaitForSeconds(time);
        child.transform.parent = parent.transform;
        Debug.Log("cHILD");
    }



    /// <summary>
    /// Sends every placing part to its pick's local pose at once, ignoring index. The parts are
    /// staggered by 0.1 seconds, so four parts start at 0, 0.1, 0.2 and 0.3 seconds.
    /// </summary>
    public void placeAnimationspeedStyle(int index, float speed)
    {
        float delay = 0;
        float step = 0.1f;
        for (int i = 0; i < placing.Length; i++)
        {
            placing[i].transform.parent = null;
            // In level 2 with pickCount 1, each part moves under VehiclesParts[1] before it takes
            // the pick's local values.
            if(Preferences.Instance.Level==2 && pickCount == 1)
            {
                placing[i].transform.SetParent(sv.VehiclesParts[1].transform);
            }
            Vector3 angles = picks[i].transform.localEulerAngles;
            Vector3 pos = picks[i].transform.localPosition;
            Vector3 scale = picks[i].transform.localScale;

            placing[i].transform.DOLocalRotate(angles, speed, RotateMode.Fast).SetDelay(delay);
            placing[i].transform.DOLocalMove(pos, speed).SetDelay(delay);
            placing[i].transform.DOScale(scale, speed).SetDelay(delay);
            delay += step;
        }


    }
    /// <summary>
    /// Coroutine helpers that wait time seconds before toggling an object or changing its tag.
    /// </summary>
    IEnumerator LateOnOFF(GameObject obj, bool value, float time)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(value);
    }

    IEnumerator lateTag(GameObject obj, string name, float time)
    {
        yield return new WaitForSeconds(time);
        obj.tag = name;
    }
}
