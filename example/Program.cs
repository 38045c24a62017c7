// The start: does Unity's part for a play of level 1 on the engine stand-in. It builds the two scenes
// in code with the objects and fields the scripts read, loads the loading screen and plays frames.
using Battlehub.SplineEditor;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static GameManager gm;
    static Slider slider;
    static SplineFollow train;
    static Text dialog;

    /// <summary>
    /// Makes a named object under parent with the given active state and returns its T; for
    /// Transform that is the component every object is made with, so nothing is added.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.SetActive(active);
        return obj.GetComponent<T>() ?? obj.AddComponent<T>();
    }

    static GameObject Panel(string name, bool active = true) => Make<Transform>(name, null, active).gameObject;

    static void LoadingScreen()
    {
        LoadingScene loading = Make<LoadingScene>("Loading");
        loading.Image = Make<Image>("Progress");
        loading.fill = Make<Image>("Bar");
        loading.blackImage = Make<Image>("Black", null, false);
        loading.train = Panel("Train");
        loading.position1 = Panel("Position 1");
        loading.position2 = Panel("Position 2");
        // Position 1 stays at the origin, so the two markers are 10 units apart along x.
        loading.position2.transform.localPosition = new Vector3(10, 0, 0);
        // Matches the key that Main registers the Gameplay builder under in Player.Scenes.
        loading.level = "Gameplay";
    }

    static void Gameplay()
    {
        gm = Make<GameManager>("GameManager");
        gm.pnLevelComplete = Panel("Level Complete", false);
        gm.nextButton = Make<Transform>("Next", gm.pnLevelComplete.transform).gameObject;
        gm.replybtn = Make<Transform>("Replay", gm.pnLevelComplete.transform).gameObject;
        gm.pnGamePlay = Panel("Gameplay");
        gm.pnGameOver = Panel("Game Over", false);
        gm.pnPause = Panel("Pause", false);
        gm.pnPleaseWait = Panel("Please Wait");
        gm.rccCanvas = Make<Canvas>("RCC Canvas").gameObject;
        gm.blackscreen = Make<Image>("Black Screen", null, false);
        gm.levelcompletestar = Make<Image>("Star");
        // Entries 0 and 1 are empty, so only the lines at 2 and 3 can pass Main's index check.
        gm.DText = new[] { new GameManager.Dialogs { DialogsText = new[] { "", "", "Welcome aboard, the bridge is ahead.", "Well done, the tour goes on." } } };
        Make<bl_HudManager>("HUD");
        Make<MissionUI>("Missions");

        GameObject level1 = Panel("Level 1");
        SwitchVehicle sv = Make<SwitchVehicle>("Vehicles", level1.transform);
        sv.switchControlls = Make<SwitchControl>("Switch Control", level1.transform);
        sv.VehiclesParts = new GameObject[18];
        for (int i = 0; i < sv.VehiclesParts.Length; i++)
        {
            // Parts 13 and 15 start inactive; the rest start active.
            sv.VehiclesParts[i] = Make<Transform>("Part " + i, level1.transform, i != 13 && i != 15).gameObject;
        }
        dialog = sv.VehiclesParts[14].AddComponent<Text>();
        sv.VehiclesParts[16].AddComponent<Animation>();
        sv.VehiclesParts[17].AddComponent<Animation>();
        LevelManager lm = Make<LevelManager>("Level Manager");
        // LevelManager keeps Levels[0] active because Main sets Preferences.Level to 1; if it were
        // inactive, the train and vehicles under it would get no messages.
        lm.Levels = new[] { level1 };
        lm.sv = new[] { sv };

        TrainSpeedController speed = Make<TrainSpeedController>("Train Speed");
        slider = speed.trainSpeed = Make<Slider>("Speed Slider");
        speed.audiosrc = Make<AudioSource>("Train Sound");
        gm.trainsSounds = new[] { speed.audiosrc };
        train = Make<SplineFollow>("Train", level1.transform);
        train.tag = "Train";
        train.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 6);
        speed.sp = new[] { train };

        bridgetrriger bridge = Make<bridgetrriger>("Bridge Trigger", level1.transform);
        // With no rotation the train's forward is +z, so SplineFollow carries it along z towards
        // this trigger 20 units away.
        bridge.transform.position = new Vector3(0, 0, 20);
        bridge.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        // This is the slider that the speed controller reads and that Main pushes.
        bridge.trainSpeed = slider;
    }

    static int Main()
    {
        Player.Scenes["LoadingScene"] = LoadingScreen;
        Player.Scenes["Gameplay"] = Gameplay;
        Preferences.Instance.Level = 1;
        // Only sets the scene to load; it is built at the end of the first Step.
        Application.LoadLevel("LoadingScene");
        float playing = 0;
        string scene = null, said = "";
        bool pushed = false, stopped = false;
        float topSpeed = 0;
        // At most 6000 frames (120 / 0.02), ending early once the level-complete panel is active;
        // gm is null until Gameplay is built, and its bool conversion gives false then.
        for (float time = 0; time < 120 && !(gm && gm.pnLevelComplete.activeSelf); time += Player.FrameTime)
        {
            Player.Step();
            // time is frames times 0.02 s and ignores Time.timeScale, so it can differ from game
            // time.
            string at = "Host, " + time.ToString("F2") + " s: ";
            if (Player.LoadedScene != scene)
            {
                scene = Player.LoadedScene;
                Debug.Log(at + "scene " + scene + " is up");
            }
            if (scene != "Gameplay")
            {
                continue;
            }
            if ((playing += Player.FrameTime) >= 1 && !pushed)
            {
                // A second into the level the player pushes the speed slider to its end.
                pushed = true;
                slider.value = slider.maxValue;
                Debug.Log(at + "speed slider pushed to " + slider.value);
            }
            topSpeed = System.Math.Max(topSpeed, train.Speed);
            // Logs once, the first time the train is at rest after having moved; at the start
            // topSpeed is 0, so standing still does not count.
            if (topSpeed > 0 && train.Speed == 0 && !stopped)
            {
                stopped = true;
                Debug.Log(at + "the train stopped at z " + train.transform.position.z.ToString("F1") + " from a top speed of " + topSpeed.ToString("F1") + ", slider maximum " + slider.maxValue);
            }
            // IndexOf gives -1 for partly typed or unknown text and 0 for empty text, so only the
            // full lines at 2 and 3 are logged, once per change.
            if (dialog.text != said && System.Array.IndexOf(gm.DText[0].DialogsText, dialog.text) > 1)
            {
                said = dialog.text;
                Debug.Log(at + "dialog: " + said);
            }
        }
        bool completed = gm && gm.pnLevelComplete.activeSelf;
        Debug.Log("Host: Level " + Preferences.Instance.Level + ", LevelUnlock " + Preferences.Instance.LevelUnlock + ", completed: " + completed);
        // Exit code 0 only when the level-complete panel was reached.
        return completed ? 0 : 1;
    }
}
