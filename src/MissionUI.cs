/*
 * Opening the briefing shows its panel and, of the pages, only pages[currentPage - 1]: currentPage
 * 2 shows pages[1] and hides the rest.
 */
using UnityEngine;

public class MissionUI : MonoBehaviour
{
    public GameObject pnBriefing;
    public GameObject[] pages;
    // Pages count from 1.
    public int currentPage = 1;

    public void btnOpenBriefing()
    {
        pnBriefing.SetActive(true);
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == currentPage - 1);
        }
    }
}
