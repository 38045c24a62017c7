/*
 * Holds a vehicle array and an index into it. setArrayVehiclesSize must size the array before
 * setArrayVehicles fills it, and SwitchVehicle advances the index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwitchControl : MonoBehaviour
{
    public GameObject[] vehicles;
    private LevelManager lm;
    public int currentVehicle = -1;

    void Start()
    {
        lm = FindObjectOfType<LevelManager>();
        currentVehicle = -1;
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setArrayVehicles(GameObject[] veh)
    {
       // Copies as many entries as vehicles holds, so veh needs at least that many.
       for(int i = 0; i < vehicles.Length; i++)
        {
            vehicles[i] = veh[i];
        }
       
    }

    public void setArrayVehiclesSize(int length)
    {
        vehicles = new GameObject[length];
    }

    

    /// <summary>
    /// -1 means none chosen; with 3 vehicles the index goes 0, 1, 2, then back to 0.
    /// </summary>
    public void SwitchVehicle()
    {
        if(currentVehicle == vehicles.Length-1)
        {
            currentVehicle = 0;
        }
        else
        {
            currentVehicle++;
        }
       

    }

    IEnumerator lateVehicleSpawn()
    {
        yield return new WaitForSeconds(1f);
    }
}
