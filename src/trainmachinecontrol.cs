using UnityEngine;
using DG.Tweening;

/// <summary>
/// Level 4's machine: the task buttons level4positiontrigger shows and hides, and the rail that
/// Railling1 slides to the targets the trigger sets.
/// </summary>
public class trainmachinecontrol : MonoBehaviour
{
    public GameObject backbtn;
    public GameObject farwaordbtn;
    public GameObject bodybackbtn;
    public GameObject bodyfarwardbtn;
    public GameObject railbtn;
    public GameObject frontjeckbtn;
    public GameObject place1btn;
    public GameObject place2btn;
    public GameObject place3btn;
    public GameObject place4btn;
    public Transform railling;
    public float raillingposition;
    public float raillingchildposition;

    public void cranereadytomove()
    {
        bodyfarwardbtn.SetActive(true);
        bodybackbtn.SetActive(true);
    }

    public void Railling1()
    {
        railling.DOLocalMoveZ(raillingposition, 2).SetEase(Ease.Linear);
        // The drive buttons come back once the rail and its child have both moved.
        railling.GetChild(0).DOLocalMoveZ(raillingchildposition, 2).SetEase(Ease.Linear).OnComplete(() =>
        {
            farwaordbtn.SetActive(true);
            backbtn.SetActive(true);
        });
    }
}
