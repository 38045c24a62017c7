/*
 * Reacts to a Train-tagged collider entering this trigger by capping the train speed slider at
 * zero. In levels 1 and 2 it then runs a delayed cutscene. Each cutscene fades a black screen in,
 * swaps which vehicle parts are active and fades back out. Level 1 then types two dialog lines and
 * completes the level, while level 2 turns on the tower crane controls and opens the mission
 * briefing. Parts are reached by fixed indices into lm.sv[...].VehiclesParts, so those lists must
 * hold every index used.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class bridgetrriger : MonoBehaviour
{
    public Slider trainSpeed;
    GameManager gm;
    LevelManager lm;
    SwitchVehicle SV;
    MissionUI MUI;
    // Use this for initialization
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
        lm = FindObjectOfType<LevelManager>();
        MUI = FindObjectOfType<MissionUI>();
        Invoke("lateget", 1);
    }
    void lateget()
    {
        SV = FindObjectOfType<SwitchVehicle>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider other)
    {
            print(other.gameObject.tag);
            if (other.gameObject.tag == "Train")
            {
                // A max of 0 clamps the slider's value down to 0.
                trainSpeed.maxValue = 0;
                if (Preferences.Instance.Level == 1)
                {
                    lm.sv[0].VehiclesParts[6].SetActive(false);
                    lm.sv[0].VehiclesParts[8].SetActive(false);
                    trainSpeed.gameObject.SetActive(false);
                    // Level 1 hides two vehicle parts and the slider, then starts its cutscene
                    // four seconds later; level 2 waits five seconds.
                    Invoke("level1scene3", 4);
                }
                if (Preferences.Instance.Level == 2)
                {
                    Invoke("level2scene2", 5);
                }
            }
        
    }
    public void level1scene3()
    {
        gm.blackscreen.DOFade(0,0);
        gm.blackscreen.gameObject.SetActive(true);
        // The parts are swapped while the screen is fully black.
        gm.blackscreen.DOFade(1,1).SetEase(Ease.Linear).OnComplete(()=> {
            lm.sv[0].VehiclesParts[9].SetActive(false);
            lm.sv[0].VehiclesParts[10].SetActive(false);
            lm.sv[0].VehiclesParts[11].SetActive(false);
            lm.sv[0].VehiclesParts[12].SetActive(false);
            lm.sv[0].VehiclesParts[13].SetActive(true);
            lm.sv[0].VehiclesParts[15].SetActive(true);
            gm.blackscreen.DOFade(0, 1).SetDelay(1).SetEase(Ease.Linear).OnComplete(()=> {
                gm.blackscreen.gameObject.SetActive(false);
                lm.sv[0].VehiclesParts[14].GetComponent<Text>().DOText(string.Empty, 0, true).SetEase(Ease.Linear).OnComplete(()=> {
                // The dialog set is DText[Level - 1], so level 1 reads entry 0; entries 2 and 3
                // are each typed over four seconds.
                lm.sv[0].VehiclesParts[14].GetComponent<Text>().DOText(gm.DText[Preferences.Instance.Level - 1].DialogsText[2], 4, true).SetEase(Ease.Linear).OnComplete(() => {
                    lm.sv[0].VehiclesParts[16].GetComponent<Animation>().Play("talk");
                        lm.sv[0].VehiclesParts[17].GetComponent<Animation>().Play("idle");
                        // The clear and the second line both have a two-second delay, so they
                        // start together; the level completes four seconds after the second line
                        // finishes.
                        lm.sv[0].VehiclesParts[14].GetComponent<Text>().DOText(string.Empty, 0, true).SetDelay(2).SetEase(Ease.Linear);
                        lm.sv[0].VehiclesParts[14].GetComponent<Text>().DOText(gm.DText[Preferences.Instance.Level - 1].DialogsText[3], 4, true).SetDelay(2).SetEase(Ease.Linear).OnComplete(() => {
                            Invoke("latelevelcomplete",4);
                        });//Train COmlete Tutorial

                    });//Train Greating
                });//Text null
            });//black screen display on black screen fade
        });//black screen fade
        

    }
    void latelevelcomplete()
    {
        gm.LevelComplete();
    }


    public void level2scene2()
    {
        gm.blackscreen.DOFade(0, 0);
        gm.blackscreen.gameObject.SetActive(true);
        gm.blackscreen.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
            lm.sv[1].VehiclesParts[7].SetActive(false);
            lm.sv[1].VehiclesParts[8].SetActive(false);
            // Hides only the first bl_Hud found in the scene.
            FindObjectOfType<bl_Hud>().Hide();
            print("hide");
            lm.sv[1].VehiclesParts[10].SetActive(false);
            lm.sv[1].VehiclesParts[19].SetActive(true);
            gm.blackscreen.DOFade(0, 1).SetDelay(1).SetEase(Ease.Linear).OnComplete(() => {
                gm.blackscreen.gameObject.SetActive(false);
                lm.sv[1].VehiclesParts[11].SetActive(true);
                gm.towercranebtnOnOff(true);
                // The briefing reopens at page 2.
                MUI.currentPage = 2;
                MUI.btnOpenBriefing();
            });
        });//black screen fade
    }

}
