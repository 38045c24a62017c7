// The ends of a level, pause, the menu buttons and the control toggles.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameManagerTests : World
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every fact starts from a fresh level 1 that has
    /// already had one step.
    /// </summary>
    public GameManagerTests()
    {
        Level(1);
        Player.Step();
    }

    [Fact]
    public void LevelCompleteShowsThePanelFillsTheStarAndUnlocksTheNextLevel()
    {
        gm.LevelComplete();
        Player.Step();

        Assert.True(gm.pnLevelComplete.activeSelf);
        Assert.False(gm.rccCanvas.GetComponent<Canvas>().enabled);
        Assert.False(bl_HudManager.instance.render);
        Assert.True(SabloSdk.Instance.bannerShown);
        Assert.Equal(2, Preferences.Instance.LevelUnlock);
        // The star is checked half full after 3 s, within Near's tolerance, and exactly full after
        // 6.1 s; the Next button is checked only once the fill has ended.
        Player.Run(3);
        Near(0.5f, gm.levelcompletestar.fillAmount);
        Player.Run(3.1f);
        Assert.Equal(1, gm.levelcompletestar.fillAmount);
        Assert.True(gm.nextButton.activeSelf);
    }

    [Theory]
    [InlineData(2, 3, 3)]
    [InlineData(10, 10, 10)]
    public void LevelUnlockRisesOnlyFromTheHighestLevelAndStopsAtTen(int level, int unlocked, int expected)
    {
        // In (2, 3, 3), finishing level 2 while level 3 is already open leaves LevelUnlock alone;
        // in (10, 10, 10), the last level has nothing above it to unlock.
        Preferences.Instance.Level = level;
        Preferences.Instance.LevelUnlock = unlocked;
        gm.LevelComplete();
        // The second call checks that a repeated LevelComplete raises nothing further.
        gm.LevelComplete();

        Assert.Equal(expected, Preferences.Instance.LevelUnlock);
        // On level 10 Replay takes the place of Next.
        Assert.Equal(level != 10, gm.nextButton.activeSelf);
        Assert.Equal(level == 10 ? 100 : 0, gm.replybtn.transform.localPosition.x);
    }

    [Fact]
    public void WaterEndsTheGameForAPlayer()
    {
        Make<water>("Water").gameObject.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
        // The pause panel is opened first so that the test can show the water closes it too.
        gm.pnPause.SetActive(true);
        BoxCollider car = Box("Player", new Vector3(0, 5, 0));
        Player.Step();
        // The car begins 5 units above the water and moves in on a later step, so the water gets a
        // box arriving rather than one already inside at the start.
        car.transform.position = Vector3.zero;
        Player.Step();

        Assert.True(gm.pnGameOver.activeSelf);
        Assert.False(gm.pnGamePlay.activeSelf);
        Assert.False(gm.pnPause.activeSelf);
    }

    [Fact]
    public void LevelCompleteAndGameOverLockEachOtherOut()
    {
        gm.GameOver();
        gm.LevelComplete();
        Assert.False(gm.pnLevelComplete.activeSelf);
        Assert.Equal(1, Preferences.Instance.LevelUnlock);

        // Reset and Level(1) give the reverse order a level that has not ended yet.
        Player.Reset();
        Level(1);
        Player.Step();
        gm.LevelComplete();
        gm.GameOver();
        Assert.False(gm.pnGameOver.activeSelf);
    }

    [Fact]
    public void PauseSwapsPanelsAndStopsTimeSoundAndHudUntilResume()
    {
        gm.trainsSounds[0].Play();
        // A one-second fill toward 0 starts just before the pause; it still reads 1 after two
        // paused seconds and reads 0 after 1.1 s of play, so tweens are expected to halt with
        // timeScale.
        gm.levelcompletestar.DOFillAmount(0, 1);
        gm.btn_pause();
        Player.Run(2);

        Assert.True(gm.pnPause.activeSelf);
        Assert.False(gm.pnGamePlay.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(gm.trainsSounds[0].isPlaying);
        Assert.False(bl_HudManager.instance.render);
        Assert.Equal(1, gm.levelcompletestar.fillAmount);

        gm.btn_resume();
        Player.Run(1.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(gm.pnGamePlay.activeSelf);
        Assert.True(gm.rccCanvas.GetComponent<Canvas>().enabled);
        Assert.True(gm.trainsSounds[0].isPlaying);
        Assert.True(bl_HudManager.instance.render);
        Assert.Equal(0, gm.levelcompletestar.fillAmount);
    }

    [Fact]
    public void PauseInLevelTwosSecondSceneSwitchesTheHudObject()
    {
        Preferences.Instance.Level = 2;
        // With level 2's second scene on, pause is expected to hide the BIM object and to leave
        // the HUD manager rendering.
        gm.level2scene2.SetActive(true);
        gm.btn_pause();
        Assert.False(gm.BIM.gameObject.activeSelf);
        Assert.True(bl_HudManager.instance.render);
        gm.btn_resume();
        Assert.True(gm.BIM.gameObject.activeSelf);
    }

    [Fact]
    public void NextReplayAndMainMenuLoadTheirScenes()
    {
        int loads = 0;
        // Player.Scenes maps a scene name to what runs when that scene loads; the counter shows
        // how many times LoadingScene came up.
        Player.Scenes["LoadingScene"] = () => loads++;
        Player.Scenes["MainMenu"] = () => { };
        gm.btn_Next();
        Player.Step();
        Assert.Equal(2, Preferences.Instance.Level);
        Assert.Equal(1, loads);

        Level(2);
        Player.Step();
        gm.btn_Replay();
        Player.Step();
        Assert.Equal(2, loads);

        Level(2);
        Player.Step();
        Time.timeScale = 0;
        gm.btn_MainMenu();
        Assert.Equal(1, Time.timeScale);
        // btn_MainMenu puts timeScale back to 1 at once, then goes through LoadingScene, which is
        // in by 0.46 s, and reaches MainMenu between 0.46 and 0.52 s.
        Player.Run(0.46f);
        Assert.Equal("LoadingScene", Player.LoadedScene);
        Player.Run(0.06f);
        Assert.Equal("MainMenu", Player.LoadedScene);
    }

    [Fact]
    public void NextStopsAtTheLastLevel()
    {
        Player.Scenes["LoadingScene"] = () => { };
        Preferences.Instance.Level = 10;
        gm.btn_Next();
        Assert.Equal(10, Preferences.Instance.Level);
    }

    [Fact]
    public void ControlTogglesSwitchButtonsAndTyres()
    {
        gm.RCCbtnOnOff(false);
        // After all buttons are off, RCCbtnOnOff(true, 2) is expected to enable the first two
        // images and leave the one at index 2 off.
        gm.RCCbtnOnOff(true, 2);
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(gm.RCCBtn, b => b.GetComponent<Image>().enabled));
        gm.towercranebtnOnOff(true);
        Assert.True(gm.towercranebtn[0].activeSelf);

        DOTweenAnimation spin = Make<DOTweenAnimation>("Tyre");
        spin.endValueV3 = new Vector3(0, 90, 0);
        // With loops at -1 the 90° spin repeats without end, so the angle would keep changing if
        // tyreonoff did not hold it.
        spin.loops = -1;
        gm.Tyre = new[] { spin.gameObject };
        Player.Run(0.5f);
        gm.tyreonoff();
        // The angle read right after the first toggle must stay the same over 0.3 s; a second
        // toggle sets it turning again within 0.1 s.
        float held = spin.transform.localEulerAngles.y;
        Player.Run(0.3f);
        Assert.Equal(held, spin.transform.localEulerAngles.y);
        gm.tyreonoff();
        Player.Run(0.1f);
        Assert.NotEqual(held, spin.transform.localEulerAngles.y);
    }
}
