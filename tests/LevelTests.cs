// Loading, the train at the bridge, the scripted scenes, vehicles, missions
// and the start of a level.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : World
{
    [Fact]
    public void LoadingScreenMovesTheTrainFillsTheBarAndActivatesTheScene()
    {
        bool loaded = false;
        Player.Scenes["Next Scene"] = () => loaded = true;
        LoadingScene loading = Make<LoadingScene>("Loading");
        loading.Image = Make<Image>("Progress");
        loading.fill = Make<Image>("Bar");
        loading.blackImage = Make<Image>("Black", null, false);
        loading.train = Obj("Train");
        loading.position1 = Obj("From");
        loading.position2 = Obj("To");
        loading.position2.transform.localPosition = new Vector3(8, 0, 0);
        loading.level = "Next Scene";

        // The times add up: the train is about halfway (x 4 of 8) at 4 s, and by 8.9 s it is at x
        // 8 with the progress image full.
        Player.Run(4);
        Near(4, loading.train.transform.localPosition.x, 0.1f);
        Near(0.44f, loading.fill.fillAmount, 0.02f);
        Player.Run(4.9f);
        Assert.Equal(8, loading.train.transform.localPosition.x);
        Assert.Equal(1, loading.Image.fillAmount);
        Assert.False(loading.blackImage.gameObject.activeSelf);
        // The black screen comes on between 8.9 and 9.1 s and the scene activates between 9.1 and
        // 9.3 s, so activation waits for the black cover.
        Player.Run(0.2f);
        Assert.True(loading.blackImage.gameObject.activeSelf);
        Assert.False(loaded);
        Player.Run(0.2f);
        Assert.True(loaded);
    }

    /// <summary>The train's collider reaches the bridge trigger of the given level.</summary>
    Slider TrainAtTheBridge(int level)
    {
        Level(level);
        Slider slider = Make<Slider>("Speed");
        // maxValue is raised before value is set because Slider clamps value to maxValue, which
        // starts at 1; in the other order value would stay at 1.
        slider.maxValue = 10;
        slider.value = 10;
        bridgetrriger bridge = Make<bridgetrriger>("Bridge");
        bridge.trainSpeed = slider;
        Box("Untagged", new Vector3(0, 0, 10), bridge);
        BoxCollider train = Box("Train", Vector3.zero);
        Player.Run(1.1f);
        // The train spends 1.1 s away from the trigger at z 10 and is then moved onto it, so the
        // bridge sees it arrive on a later step.
        train.transform.position = new Vector3(0, 0, 10);
        Player.Step();
        return slider;
    }

    [Fact]
    public void TrainAtTheBridgeStopsAndLevelOnePlaysItsDialogToTheEnd()
    {
        Slider slider = TrainAtTheBridge(1);
        // Part 13 is switched off after the trigger so that the test can tell when the scene turns
        // it on.
        sv.VehiclesParts[13].SetActive(false);

        Assert.Equal(0, slider.value);
        Assert.False(slider.gameObject.activeSelf);
        Assert.False(sv.VehiclesParts[6].activeSelf);
        // The times add up from the trigger: part 13 is on by 5.2 s, the first line by 11.4 s and
        // the second by 17.4 s, and the level is complete by 21.4 s but not yet at 17.4 s.
        Player.Run(5.2f);
        Assert.True(sv.VehiclesParts[13].activeSelf);
        Assert.False(sv.VehiclesParts[9].activeSelf);
        Player.Run(6.2f);
        Text dialog = sv.VehiclesParts[14].GetComponent<Text>();
        Assert.Equal("Hello there", dialog.text);
        Player.Run(6);
        Assert.Equal("Off we go", dialog.text);
        Assert.False(gm.pnLevelComplete.activeSelf);
        Player.Run(4);
        Assert.True(gm.pnLevelComplete.activeSelf);
        Assert.Equal(2, Preferences.Instance.LevelUnlock);
    }

    [Fact]
    public void TrainAtTheBridgeInLevelTwoOpensTheSecondScene()
    {
        TrainAtTheBridge(2);
        sv.VehiclesParts[19].SetActive(false);
        // 8.2 s after the trigger the second scene is expected to be open, with the briefing on
        // its second page.
        Player.Run(8.2f);

        Assert.True(sv.VehiclesParts[19].activeSelf);
        Assert.False(sv.VehiclesParts[10].activeSelf);
        Assert.False(sv.VehiclesParts[6].GetComponent<bl_Hud>().shown);
        Assert.True(gm.towercranebtn[0].activeSelf);
        Assert.True(gm.MUI.pnBriefing.activeSelf);
        Assert.Equal(new[] { false, true }, gm.MUI.pages.Select(p => p.activeSelf));
    }

    [Fact]
    public void PauseHoldsTheBridgeSceneUntilResume()
    {
        TrainAtTheBridge(1);
        gm.btn_pause();
        // Ten paused seconds bring no black screen, but 4.1 s after resume do, so the scene's
        // waits are expected to count only unpaused time.
        Player.Run(10);
        Assert.False(gm.blackscreen.gameObject.activeSelf);
        gm.btn_resume();
        Player.Run(4.1f);
        Assert.True(gm.blackscreen.gameObject.activeSelf);
    }

    [Fact]
    public void ScriptedScenesRunTheirChainsToTheEnd()
    {
        // Each chain gets a fresh level 6 and a new sceneHandler that has run for 1.1 s, so all
        // five chains start from the same state whatever the previous one left.
        sceneHandler Scenes()
        {
            Player.Reset();
            Level(6);
            sceneHandler scenes = Make<sceneHandler>("Scenes");
            Player.Run(1.1f);
            return scenes;
        }

        Scenes().holefill();
        Player.Run(11.3f);
        Assert.Equal(new Vector3(4, -2.8f, 0), sv.VehiclesParts[16].transform.localPosition);
        Assert.True(gm.pnLevelComplete.activeSelf);

        Scenes().scene2level6();
        Player.Run(3.2f);
        Assert.True(sv.vehicles[1].activeSelf && !sv.vehicles[0].activeSelf);
        Assert.Equal(new[] { true, true, false }, gm.RCCBtn.Select(b => b.GetComponent<Image>().enabled));
        Assert.True(gm.MUI.pages[1].activeSelf && !gm.MUI.pages[0].activeSelf);

        Scenes().craneon();
        sv.VehiclesParts[20].SetActive(false);
        Player.Run(21.3f);
        Assert.True(sv.VehiclesParts[20].activeSelf);

        Scenes().level1scene1();
        Player.Run(7.3f);
        Assert.Equal(22.6f, sv.VehiclesParts[1].transform.localPosition.z);
        // The eight flags are parts 0 to 7 in order.
        Assert.Equal(new[] { false, false, true, false, true, false, true, true }, sv.VehiclesParts.Take(8).Select(p => p.activeSelf));
        Assert.False(gm.blackscreen.gameObject.activeSelf);

        Scenes().level4scenecharacter();
        sv.VehiclesParts[3].SetActive(false);
        Player.Run(3.2f);
        Assert.False(sv.vehicles[0].activeSelf || sv.VehiclesParts[4].activeSelf);
        Assert.True(sv.VehiclesParts[3].activeSelf);
    }

    [Fact]
    public void SwitchVehicleHandsItsVehiclesOnAndTheIndexWraps()
    {
        Level(8);
        Player.Run(0.04f);
        SwitchControl control = sv.switchControlls;
        Assert.Equal(sv.vehicles, control.vehicles);
        control.SwitchVehicle();
        Assert.Equal(0, control.currentVehicle);
        control.SwitchVehicle();
        control.SwitchVehicle();
        // The index is 0 after the first call and again after the third, so two calls bring it
        // back round.
        Assert.Equal(0, control.currentVehicle);

        sv.VehiclesParts[5].transform.localEulerAngles = new Vector3(10, 45, 20);
        sv.level8Camera();
        // level8Camera keeps only the yaw of part 5 and zeroes its x and z angles.
        Assert.Equal(new Vector3(0, 45, 0), sv.VehiclesParts[5].transform.localEulerAngles);
    }

    [Fact]
    public void BriefingShowsItsPageAndMissionsAdvance()
    {
        Level(1);
        Player.Step();
        gm.MUI.currentPage = 2;
        // currentPage 2 shows pages[1], so the page number counts from 1.
        gm.MUI.btnOpenBriefing();
        Assert.True(gm.MUI.pnBriefing.activeSelf);
        Assert.Equal(new[] { false, true }, gm.MUI.pages.Select(p => p.activeSelf));

        missions.missionDone();
        // Each missionDone turns off the current mission's object; after the second call, none is
        // left on.
        Assert.Equal(new[] { false, true }, missions.missions.Select(m => m.activeSelf));
        missions.missionDone();
        Assert.Equal(new[] { false, false }, missions.missions.Select(m => m.activeSelf));
    }

    [Fact]
    public void OnlyTheNamedLevelStartsWithItsSwitchVehicle()
    {
        Preferences.Instance.Level = 2;
        LevelManager levels = Make<LevelManager>("Level Manager");
        levels.Levels = new[] { Obj("Level 1"), Obj("Level 2"), Obj("Level 3") };
        levels.sv = levels.Levels.Select(l => Make<SwitchVehicle>("Vehicles", l.transform)).ToArray();
        foreach (SwitchVehicle vehicles in levels.sv) vehicles.switchControlls = Make<SwitchControl>("Switch Control");
        // Level is set before the step so that LevelManager finds level 2 when it first runs.
        Player.Step();

        Assert.Equal(new[] { false, true, false }, levels.Levels.Select(l => l.activeSelf));
        // Only level 2's object stays active, so FindObjectOfType is expected to return its
        // SwitchVehicle rather than either of the others.
        Assert.Same(levels.sv[1], Object.FindObjectOfType<SwitchVehicle>());
    }
}
