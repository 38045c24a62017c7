// Each test starts from an empty world and builds in code only the objects its scripts read, joined as a
// scene joins them; the engine stand-in then plays frames of 0.02 s.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base class for tests that need the game's scene objects. The constructor resets shared static
/// state (player data, time scale, and the level and unlock preferences) so no test inherits
/// another's settings. Obj, Make and Box are small factories for objects, components and tagged
/// colliders. Level builds the full scene graph for one level and stores the managers in the
/// protected fields for tests to drive. The Near overloads assert values within a tolerance.
/// </summary>
public abstract class World
{
    protected GameManager gm;
    protected LevelManager lm;
    protected SwitchVehicle sv;
    protected MissionAI missions;

    /// <summary>
    /// xUnit creates a new instance for each test, so these resets run before every test. Level and
    /// LevelUnlock both start at 1.
    /// </summary>
    protected World()
    {
        Player.Reset();
        Time.timeScale = 1;
        Preferences.Instance.Level = 1;
        Preferences.Instance.LevelUnlock = 1;
    }

    protected static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject obj = new GameObject(name);
        // The parent is set before activation, so an inactive object is never placed under its
        // parent while still active. A null parent leaves it at the root.
        obj.transform.SetParent(parent);
        obj.SetActive(active);
        return obj;
    }

    protected static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    protected static BoxCollider Box(string tag, Vector3 position, Component owner = null)
    {
        // With an owner, the collider goes on the owner's own object, so setting the tag and
        // position below retags and moves the owner itself. Without one, a new object named after
        // the tag is made.
        BoxCollider box = (owner ? owner.gameObject : Obj(tag)).AddComponent<BoxCollider>();
        box.tag = tag;
        box.transform.position = position;
        return box;
    }

    /// <summary>
    /// The game scene of the given level: GameManager with its panels, LevelManager with ten level roots,
    /// and in the played one a SwitchVehicle with 21 parts (part 8 holds a chain of six joints).
    /// </summary>
    protected void Level(int level)
    {
        // Setting both values to the level makes it count as unlocked. The level must be 1 to 10,
        // since it indexes the ten roots at level - 1.
        Preferences.Instance.Level = level;
        Preferences.Instance.LevelUnlock = level;
        gm = Make<GameManager>("GameManager");
        gm.pnLevelComplete = Obj("Level Complete", null, false);
        gm.nextButton = Obj("Next", gm.pnLevelComplete.transform);
        gm.nextButton.transform.localPosition = new Vector3(100, 0, 0);
        gm.replybtn = Obj("Replay", gm.pnLevelComplete.transform);
        gm.pnGamePlay = Obj("Gameplay");
        gm.pnGameOver = Obj("Game Over", null, false);
        gm.pnPause = Obj("Pause", null, false);
        gm.pnPleaseWait = Obj("Please Wait");
        gm.rccCanvas = Make<Canvas>("RCC Canvas").gameObject;
        gm.blackscreen = Make<Image>("Black Screen", null, false);
        gm.levelcompletestar = Make<Image>("Star");
        gm.DropBtn = Obj("Drop", null, false);
        gm.DropFilledImage = Make<Image>("Drop Fill");
        gm.trainsSounds = new[] { Make<AudioSource>("Train Sound") };
        gm.BIM = Make<bl_HudManager>("HUD");
        gm.level2scene2 = Obj("Level 2 Scene 2", null, false);
        gm.RCCBtn = Enumerable.Range(0, 3).Select(i => Make<Image>("RCC " + i).gameObject).ToArray();
        gm.towercranebtn = new[] { Obj("Crane Button", null, false) };
        gm.DText = new[] { new GameManager.Dialogs { DialogsText = new[] { "a", "b", "Hello there", "Off we go" } } };
        gm.MUI = Make<MissionUI>("Mission UI");
        gm.MUI.pnBriefing = Obj("Briefing", null, false);
        gm.MUI.pages = new[] { Obj("Page 1"), Obj("Page 2") };
        missions = Make<MissionAI>("Missions");
        missions.missions = new[] { Obj("Mission 1"), Obj("Mission 2", null, false) };

        lm = Make<LevelManager>("Level Manager");
        lm.Levels = Enumerable.Range(1, 10).Select(i => Obj("Level " + i)).ToArray();
        // For example, Level(3) places the vehicles under the "Level 3" root.
        sv = Make<SwitchVehicle>("Vehicles", lm.Levels[level - 1].transform);
        sv.switchControlls = Make<SwitchControl>("Switch Control");
        sv.vehicles = new[] { Obj("Vehicle 0"), Obj("Vehicle 1") };
        sv.VehiclesParts = Enumerable.Range(0, 21).Select(i => Obj("Part " + i, lm.Levels[level - 1].transform)).ToArray();
        // All ten slots hold the same SwitchVehicle, so whichever slot is read resolves to the
        // played level's vehicles.
        lm.sv = Enumerable.Repeat(sv, 10).ToArray();
        sv.VehiclesParts[14].AddComponent<Text>();
        foreach (int i in new[] { 0, 1, 16, 17 }) sv.VehiclesParts[i].AddComponent<Animation>();
        foreach (int i in new[] { 6, 7 }) sv.VehiclesParts[i].AddComponent<bl_Hud>();
        Transform joint = sv.VehiclesParts[8].transform;
        // Each joint is parented to the previous one, giving Part 8 > Joint 0 > … > Joint 5.
        for (int i = 0; i < 6; i++) joint = Obj("Joint " + i, joint).transform;
    }

    /// <summary>
    /// Both bounds are inclusive. With expected 1 and the default tolerance, any value from 0.95 to
    /// 1.05 passes.
    /// </summary>
    protected static void Near(float expected, float actual, float within = 0.05f) =>
        Assert.InRange(actual, expected - within, expected + within);

    /// <summary>
    /// The straight-line distance is compared, so a small error spread over several axes can still
    /// fail.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.05f) =>
        Assert.True(Vector3.Distance(expected, actual) <= within, $"expected {expected}, got {actual}");
}
