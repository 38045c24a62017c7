using UnityEngine;

public class MissionAI : MonoBehaviour
{
    public GameObject[] missions;
    int current;

    /// <summary>
    /// Hides the current mission's objective and shows the next one, if there is one.
    /// </summary>
    public void missionDone()
    {
        missions[current].SetActive(false);
        current++;
        if (current < missions.Length)
        {
            missions[current].SetActive(true);
        }
    }
}
