/*
 * Plays scripted scene changes on the SwitchVehicle object that is looked up one second after
 * Start. Each public method chains DOTween steps: it moves or rotates parts by index, toggles
 * objects, and often fades GameManager's black screen in and out, so swaps happen while the screen
 * is dark. Until lateget runs, sv is null, so these methods need that first second to pass.
 */
using DG.Tweening;
using UnityEngine;

public class sceneHandler : MonoBehaviour
{
    SwitchVehicle sv;
    GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
        Invoke("lateget", 1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Looked up one second late, so the lookup runs after the vehicle setup can be in the scene.
    /// </summary>
    void lateget()
    {
        sv = FindObjectOfType<SwitchVehicle>();

    }
    /// <summary>
    /// Walks two characters to local z 22.6. The first character's arrival, after 4 s, starts the
    /// black-screen swap, and the second's arrival, after 4.2 s, only changes its animation.
    /// </summary>
    public void level1scene1()
    {
        sv.VehiclesParts[0].GetComponent<Animation>().Play("walk");
        sv.VehiclesParts[1].GetComponent<Animation>().Play("walk");
        sv.VehiclesParts[0].transform.DOLocalMoveZ(22.6f, 4).SetEase(Ease.Linear).OnComplete(() =>
        {
            sv.VehiclesParts[0].GetComponent<Animation>().Play("idlevalise");

            print("1");
            // Fade pattern: set alpha to 0 at once, activate, fade to black over 1 s, swap objects
            // while black, and after a 1 s delay fade back over 1 s and deactivate.
            gm.blackscreen.DOFade(0, 0);
            gm.blackscreen.gameObject.SetActive(true);
            gm.blackscreen.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                sv.VehiclesParts[2].SetActive(true);
                sv.VehiclesParts[3].SetActive(false);
                sv.VehiclesParts[0].SetActive(false);
                sv.VehiclesParts[1].SetActive(false);
                sv.VehiclesParts[5].SetActive(false);

                sv.VehiclesParts[4].SetActive(true);
                sv.VehiclesParts[6].SetActive(true);
                sv.VehiclesParts[7].SetActive(true);
                gm.blackscreen.DOFade(0, 1).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
                {
                    gm.blackscreen.gameObject.SetActive(false);
                    print("2");

                });

            });


        });
        sv.VehiclesParts[1].transform.DOLocalMoveZ(22.6f, 4.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            sv.VehiclesParts[1].GetComponent<Animation>().Play("idlevalise");
        });

    }

    /// <summary>
    /// Rotates six nested arm segments of part 8 one after another, each one child deeper, at 3 s
    /// each, then moves part 9 for 3 s and shows part 20, 21 s in all. Each level needs a first
    /// child.
    /// </summary>
    public void craneon()
    {
        sv.vehicles[1].SetActive(false);
        sv.VehiclesParts[7].GetComponent<bl_Hud>().Hide();
        sv.VehiclesParts[4].SetActive(false);
        sv.VehiclesParts[8].transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 135), 3).SetEase(Ease.Linear).OnComplete(() =>
        {
            sv.VehiclesParts[8].transform.GetChild(0).GetChild(0).DOLocalRotate(new Vector3(0, 0, 225), 3).SetEase(Ease.Linear).OnComplete(() =>
            {
                sv.VehiclesParts[8].transform.GetChild(0).GetChild(0).GetChild(0).DOLocalRotate(new Vector3(0, 0, 135), 3).SetEase(Ease.Linear).OnComplete(() =>
                {
                    sv.VehiclesParts[8].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).DOLocalRotate(new Vector3(0, 0, 240), 3).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        sv.VehiclesParts[8].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).DOLocalRotate(new Vector3(0, 0, 225), 3).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            sv.VehiclesParts[8].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).DOLocalRotate(new Vector3(0, 0, 210), 3).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                sv.VehiclesParts[9].transform.DOLocalMove(new Vector3(229.8f, 207, -191.5f), 3).SetEase(Ease.Linear).OnComplete(() =>
                                {
                                    sv.VehiclesParts[20].SetActive(true);
                                });
                            });


                        });
                    });

                });
            });

        });

    }

    /// <summary>
    /// Raises part 12 over 3 s, swaps parts, then drops parts 16 and 17 and slides them sideways in
    /// parallel. Only part 16's chain schedules the level complete, 11 s after the call.
    /// </summary>
    public void holefill()
    {
        sv.VehiclesParts[13].SetActive(true);
        sv.VehiclesParts[14].SetActive(false);
        sv.VehiclesParts[12].transform.DOLocalMoveY(182.05f, 3).SetEase(Ease.Linear).OnComplete(() =>
        {
            sv.VehiclesParts[18].SetActive(false);
            sv.VehiclesParts[13].SetActive(false);
            sv.VehiclesParts[15].SetActive(true);
            sv.VehiclesParts[12].SetActive(false);

            sv.VehiclesParts[16].transform.DOLocalMoveY(-2.8f, 3).SetEase(Ease.Linear).OnComplete(() =>
            {
                sv.VehiclesParts[16].transform.DOLocalMoveX(4, 3).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Invoke("latelevelcomplete", 2);
                });

            });
            sv.VehiclesParts[17].transform.DOLocalMoveY(1.06f, 3).SetEase(Ease.Linear).OnComplete(() =>
            {
                sv.VehiclesParts[17].transform.DOLocalMoveX(4, 3).SetEase(Ease.Linear);
            });
        });

    }
    void latelevelcomplete()
    {
        gm.LevelComplete();
    }

    /// <summary>
    /// Hides part 6's HUD, then swaps to the character setup behind the black-screen fade.
    /// </summary>
    public void level4scenecharacter()
    {
        sv.VehiclesParts[6].GetComponent<bl_Hud>().Hide();
        gm.blackscreen.DOFade(0, 0);
        gm.blackscreen.gameObject.SetActive(true);
        gm.blackscreen.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            sv.vehicles[0].SetActive(false);
            sv.VehiclesParts[4].SetActive(false);
            sv.VehiclesParts[2].SetActive(true);
            sv.VehiclesParts[3].SetActive(true);
            sv.VehiclesParts[7].SetActive(true);
            sv.VehiclesParts[5].SetActive(true);
            gm.blackscreen.DOFade(0, 1).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
            {
                gm.blackscreen.gameObject.SetActive(false);
            });

        });
    }
    public void scene2level6()
    {
        gm.blackscreen.DOFade(0, 0);
        gm.blackscreen.gameObject.SetActive(true);
        gm.blackscreen.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            sv.vehicles[0].SetActive(false);
            sv.vehicles[1].SetActive(true);
            sv.VehiclesParts[1].SetActive(false);
            sv.VehiclesParts[2].SetActive(true);
            // Turns buttons off, then back on with argument 2, in that order.
            gm.RCCbtnOnOff(false);
            gm.RCCbtnOnOff(true, 2);
            gm.blackscreen.DOFade(0, 1).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
            {

                gm.blackscreen.gameObject.SetActive(false);
                // The page is set before btnOpenBriefing is called, so the call runs with page 2
                // already set.
                gm.MUI.currentPage = 2;
                gm.MUI.btnOpenBriefing();
            });

        }
        );
    }

}
