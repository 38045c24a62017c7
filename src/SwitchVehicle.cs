/*
 * Hands this object's vehicles array to SwitchControl after a brief wait and holds helpers that
 * turn objects on or off, aim them, or level a part's rotation after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using com.ootii.Cameras;
using UnityStandardAssets.Cameras;

public class SwitchVehicle : MonoBehaviour
{
    public GameObject[] vehicles;
    public GameObject[] VehiclesParts;
    public SwitchControl switchControlls;
    int level;
    LevelManager lm;
    GameManager gm;
    MissionUI MUI;
    public com.ootii.Cameras.CameraController CC;
    
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(lateStart());
    }

    IEnumerator lateStart()
    {
        yield return new WaitForSeconds(0.001f);
        // Sizing must come first, since setArrayVehicles copies only as many entries as the
        // current array holds.
        switchControlls.setArrayVehiclesSize(vehicles.Length);
        switchControlls.setArrayVehicles(vehicles);
        Debug.Log("late switched");
    }

    public void Level4()
    {
       if(level == 4)
        {
            
        }
        
    }

    IEnumerator LateArrow(GameObject obj, GameObject obj2, float time)
    {
        yield return new WaitForSeconds(time);
        // After time seconds, points obj's LookatTarget at obj2; obj must carry that component.
        obj.GetComponent<LookatTarget>().SetTarget(obj2.transform);
    }

    public void level8Camera()
    {
        // Keeps only the y rotation of the sixth part, zeroing x and z.
        VehiclesParts[5].transform.localEulerAngles = new Vector3(0f, VehiclesParts[5].transform.localEulerAngles.y, 0f);
    }

    IEnumerator lateONoff(GameObject obj, bool value, float time)
    {
        yield return new WaitForSeconds(time);
       // Sets obj active or inactive after time seconds.
       obj.SetActive(value);
    }


}
