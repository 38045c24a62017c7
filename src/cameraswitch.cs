/*
 * Cycles through an array of cameras, activating only the selected one on each call.
 */
using UnityEngine;

public class cameraswitch : MonoBehaviour
{

    // Use this for initialization
    static int current = 0;
    public GameObject[] cameras;
    void Start()
    {
        current = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void switchcamera()
    {
        // Example with three cameras: 0, 1, 2, then back to 0.
        if (current < cameras.Length-1)
        {
            current++;
        }
        else
        {
            current = 0;
        }
        for (int idx = 0; idx < cameras.Length; idx++)
        {
            cameras[idx].SetActive(false);

        }
        print("" + current);
        cameras[current].SetActive(true);

    }

}
