using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class vehiclefocus : MonoBehaviour
{
    public string tag;
    public GameObject obj;
    public GameObject CC;
    public GameObject CC2;
    public MissionUI MUI;
    public int current;
    public UnityEvent managerevent;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {

        // Only colliders tagged with the tag field switch cameras. CC2 is enabled before CC is
        // disabled, and then managerevent fires.
        if (other.gameObject.tag == tag)
        {
            CC2.SetActive(true);
            CC.SetActive(false);
            managerevent.Invoke();
        }
    }
}
