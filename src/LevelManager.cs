using UnityEngine;

/// <summary>
/// Levels[i] is the root of level i + 1 and sv[i] its SwitchVehicle. Only the level that Preferences
/// names stays active.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public GameObject[] Levels;
    public SwitchVehicle[] sv;

    void Awake()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            Levels[i].SetActive(i == Preferences.Instance.Level - 1);
        }
    }
}
