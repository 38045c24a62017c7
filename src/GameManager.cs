/*
 * Drives the in-level UI flow of a Unity scene. It switches between the gameplay, pause, game-over
 * and level-complete panels, freezes or restores Time.timeScale and train audio, and loads scenes
 * by name for next, replay and main menu. Pause, resume, game over and level complete also hide or
 * show the RCC canvas and bl_HudManager rendering, with level 2 handled differently while
 * level2scene2 is active. GameOver and LevelComplete block each other and themselves through
 * isOver and the static non_reapeatLC, so whichever fires first is the only one that runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Serializable wrapper so DText can hold a list of string arrays, which the inspector cannot
    /// show as a plain jagged array.
    /// </summary>
    [System.Serializable]
    public struct Dialogs
    {
        public string[] DialogsText;
    }
    public Dialogs[] DText;
    public GameObject pnLevelComplete;
    public GameObject pnGamePlay;

    public GameObject pnGameOver;
    public GameObject pnPause; //When Game is Pause
    public GameObject nextButton;
    public GameObject pnPleaseWait;
    public GameObject replybtn;
    public GameObject DropBtn;
    public GameObject AttachBtn;

    public LevelManager levelManager;
    private bool isCompleted;
    private bool isOver;
    public MeshRenderer ParkRenderer;
    public Image blackscreen;
    public MissionUI MUI;
    public GameObject MUIbtn;
    public GameObject[] RCCBtn;

    public GameObject[] towercranebtn;
    public GameObject rccCanvas;

    [Header("Level2Tyre")]
    public GameObject[] Tyre;

    public Image DropFilledImage;
    public Image AttachFilledImage;
    public GameObject hangedBridge;
    public AudioSource[] trainsSounds;

    bl_Hud obj;

    public bl_HudManager BIM;
    public GameObject level2scene2;
	public Image gameoverstar, pausestar, levelcompletestar;
	bl_HudManager HM;
    private void Start()
    {
        // Time.timeScale persists across scene loads and btn_pause sets it to 0, so a scene
        // entered from the pause panel would otherwise start frozen.
        Time.timeScale = 1;
        AudioListener.pause = false;
        pnPleaseWait.SetActive(false);
        if (!levelManager)
        {
            levelManager = FindObjectOfType<LevelManager>();
        }
        // The flag is static and survives scene loads, so it must be cleared here or GameOver and
        // LevelComplete would stay blocked in the next level.
        non_reapeatLC = false;
    }
    public void tyreonoff()
    {
        for(int i=0; i<Tyre.Length; i++)
        {
            // Each Tyre entry needs a DOTweenAnimation component, or GetComponent returns null and
            // this call throws.
            Tyre[i].GetComponent<DOTweenAnimation>().DOTogglePause();
        }
    }
    public void RCCbtnOnOff(bool value)
    {
        for (int i = 0; i < RCCBtn.Length; i++)
        {
            RCCBtn[i].GetComponent<Image>().enabled = value;
        }
    }
    public void RCCbtnOnOff(bool value, int limit)
    {
        // Only the first limit buttons change, e.g. limit 3 touches indices 0 to 2, and limit must
        // not exceed RCCBtn.Length.
        for (int i = 0; i < limit; i++)
        {
            RCCBtn[i].GetComponent<Image>().enabled = value;
        }
    }

    public void towercranebtnOnOff(bool value)
    {
        for (int i=0; i<towercranebtn.Length; i++)
        {
            towercranebtn[i].SetActive(value);
        }
    }
    public void btn_Next()
    {
        // With 10 levels, level 9 advances to 10 but level 10 stays 10, so the loading scene
        // reloads the last level.
        if (Preferences.Instance.Level < levelManager.Levels.Length)
        {
            Preferences.Instance.Level++;
        }

        Application.LoadLevel("LoadingScene");
    }

    public void btn_MainMenu()
    {
        Time.timeScale = 1f;
        StartCoroutine(lateMenuGo());
    }
    IEnumerator lateMenuGo()
    {
        // WaitForSeconds uses scaled time, which is why btn_MainMenu restores timeScale to 1
        // first; at 0 this wait would never end.
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("MainMenu");
    }
    public void btn_Replay()
    {
        // Level is left unchanged, so the loading scene brings back the same level.
        Application.LoadLevel("LoadingScene");
    }


    public void btn_pause()
    {
        pnGamePlay.SetActive(false);
        pnPause.SetActive(true);
        rccCanvas.GetComponent<Canvas>().enabled = false;
        // Outside level 2 only HUD rendering is switched off; in level 2 with level2scene2 active
        // the whole BIM object is disabled instead.
        if (Preferences.Instance.Level != 2)
        {
            if (bl_HudManager.instance != null)
            {
                bl_HudManager.instance.render = false;
            }
            
        }
        if (Preferences.Instance.Level == 2)
        {
            if (level2scene2.activeSelf)
            {
                BIM.gameObject.SetActive(false);
            }
            else
            {
                if (bl_HudManager.instance != null)
                {
                    bl_HudManager.instance.render = false;
                }
            }
        }
        
        for (int i = 0; i < trainsSounds.Length; i++)
        {
            trainsSounds[i].Stop();
        }
        Invoke("LateAdds", 0f);
        // Set last, after the panels and sounds, and undone only by btn_resume or by the next
        // scene's Start.
        Time.timeScale = 0;
    }



    public void btn_resume()
    {
        pnGamePlay.SetActive(true);
        pnPause.SetActive(false);
        rccCanvas.SetActive(true);
        rccCanvas.GetComponent<Canvas>().enabled = true;
        for (int i = 0; i < trainsSounds.Length; i++)
        {
            trainsSounds[i].Play();
        }
        // Mirrors the branches in btn_pause so whatever pause hid is shown again.
        if (Preferences.Instance.Level != 2)
        {
            if (bl_HudManager.instance != null)
            {
                bl_HudManager.instance.render = true;
            }
            
        }
        if (Preferences.Instance.Level == 2)
        {
            if (level2scene2.activeSelf)
            {
                BIM.gameObject.SetActive(true);
            }
            else
            {
                if (bl_HudManager.instance != null)
                {
                    bl_HudManager.instance.render = true;
                }
            }
        }
        Time.timeScale = 1f;
        // Hides the banner that LateAdds showed when the game was paused.
        SabloSdk.Instance.HideBanner();
		
    }


    public void btn_moreFun()
    {
    }
    

    public void GameOver()
    {
        if (!isOver && !non_reapeatLC)
        {
            isOver = true;
            pnGamePlay.SetActive(false);
            pnPause.SetActive(false);
            rccCanvas.GetComponent<Canvas>().enabled = false;
            pnGameOver.SetActive(true);
            Invoke("LateAdds", 0f);
            if (bl_HudManager.instance != null)
            {
                bl_HudManager.instance.render = false;
            }
        }
    }

    void LateAdds()
    {
        SabloSdk.Instance.ShowBanner();
        SabloSdk.Instance.ShowSequence(1);
    }

    public void LevelComplete()
    {
        if (!non_reapeatLC && !isOver)
        {
            // Unlocking advances only when the current level is the highest unlocked one, capped
            // at 10: Level 3 with LevelUnlock 3 gives 4, while replaying level 2 with LevelUnlock
            // 4 changes nothing.
            if (Preferences.Instance.Level == Preferences.Instance.LevelUnlock)
            {
                if (Preferences.Instance.LevelUnlock < 10)
                {
                    Preferences.Instance.LevelUnlock += 1;
                }
            }
            Debug.Log("Level Complete Fun");
            rccCanvas.GetComponent<Canvas>().enabled = false;
            pnLevelComplete.SetActive(true);
            non_reapeatLC = true;
            // On level 10 there is no next level, so the replay button takes the next button's
            // place.
            if (Preferences.Instance.Level == 10)
            {
                nextButton.SetActive(false);
                replybtn.transform.localPosition = nextButton.transform.localPosition;
            }

            Invoke("LateAdds", 0f);
            if (bl_HudManager.instance != null)
            {
                bl_HudManager.instance.render = false;
            }
            // The star fill is snapped to 0, then animated to full over 6 seconds at constant
            // speed; timeScale is 1 here, so the tween runs.
            levelcompletestar.DOFillAmount(0f, 0);
            levelcompletestar.DOFillAmount(1f, 6f).SetEase(Ease.Linear);

            WinSound();
        }

    }

    public void WinSound()
    {
    }


    /// <summary>
    /// Static, so it is shared by every GameManager and outlives the scene until Start clears it.
    /// </summary>
    private static bool non_reapeatLC=false;
}
