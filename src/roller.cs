/*
 * Counts tagged objects as they enter this trigger, sinks each to a set local height, and calls
 * the level complete once the count reaches total.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class roller : MonoBehaviour
{
    public string Tag;
    public float length;
    /// <summary>
    /// Static, so all roller instances share one tally, and every instance's Start resets it to
    /// zero.
    /// </summary>
    static int count = 0;
    GameManager gm;
    LevelManager lm;
    public int total = 70;
    // Start is called before the first frame update
    void Start()
    {
        count = 0;
        gm = FindObjectOfType<GameManager>();
        lm = FindObjectOfType<LevelManager>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == Tag)
        {
            // Retagging stops the same object from being counted on a later entry.
            other.gameObject.transform.tag = "Un";
            other.gameObject.transform.DOLocalMoveY(length, 2.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // count rises at entry, before this tween ends, so every tween that finishes after
                // the total is reached calls LevelComplete.
                if (count >= total)
                {
                    gm.LevelComplete();

                }
            });
            count++;
        }
    }
}
