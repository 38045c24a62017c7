// The train's speed, bridge parts, cranes, rods, the roller, level 4's stops and
// the camera and vehicle switches.
using System.Linq;
using Battlehub.SplineEditor;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MachineTests : World
{
    TrainSpeedController Speed()
    {
        TrainSpeedController speed = Make<TrainSpeedController>("Train Speed");
        speed.trainSpeed = Make<Slider>("Slider");
        speed.audiosrc = Make<AudioSource>("Sound");
        speed.sp = new[] { Make<SplineFollow>("Train") };
        Player.Run(0.6f);
        return speed;
    }

    [Fact]
    public void TrainSpeedEasesToTheSliderAndMovesTheTrain()
    {
        TrainSpeedController speed = Speed();
        // The value 5 sticks only if maxValue was raised during setup, because the stub Slider
        // clamps value to maxValue, which starts at 1.
        speed.trainSpeed.value = 5;
        Player.Run(5);
        // Speed is near 4 after 5 s and exactly 5 by 7 s; a speed rising evenly from 0 to 4 over 5
        // s covers 4 × 5 / 2 = 10 units, the z that the test expects.
        Near(4, speed.sp[0].Speed);
        Near(10, speed.sp[0].transform.position.z, 0.3f);
        Near(0.4f, speed.audiosrc.volume);
        Player.Run(2);
        Assert.Equal(5, speed.sp[0].Speed);
        Near(1, speed.audiosrc.pitch);
        speed.MuteVolume();
        Player.Step();
        Assert.Equal(0, speed.audiosrc.volume);
    }

    [Fact]
    public void CameraChangeIgnoresPressesDuringTheMoveAndWraps()
    {
        TrainSpeedController speed = Speed();
        speed.camera = Obj("Camera").transform;
        speed.camPos = new[] { Obj("Seat 0").transform, Obj("Seat 1").transform };
        speed.camPos[1].position = new Vector3(10, 0, 0);
        speed.camPos[1].eulerAngles = new Vector3(0, 90, 0);
        speed.ChangeCamPos();
        // The second press comes while the first move is still running and is expected to be
        // ignored; had it counted, two presses over two seats would end back at seat 0.
        speed.ChangeCamPos();
        Player.Run(1.1f);
        Assert.Equal(new Vector3(10, 0, 0), speed.camera.position);
        Assert.Equal(90, speed.camera.eulerAngles.y);
        speed.ChangeCamPos();
        // With two seats, the third press wraps back to seat 0 at the origin.
        Player.Run(1.1f);
        Assert.Equal(Vector3.zero, speed.camera.position);
    }

    [Fact]
    public void PlacingBodyDropsOntoTheBridgePart()
    {
        Level(1);
        BridgeAI part = Make<BridgeAI>("Hung Part");
        Box("Untagged", new Vector3(0, 0, 10), part);
        // The part is turned to yaw 90 so that the test can check the body takes the part's
        // rotation as well as its position.
        part.transform.eulerAngles = new Vector3(0, 90, 0);
        GameObject body = Box("PlacingBody", Vector3.zero).gameObject;
        Player.Run(2.1f);
        // The body is placed half a unit short of the part's centre, so the later 2.1 s check
        // shows that it is moved onto the part's exact position and yaw.
        body.transform.position = new Vector3(0, 0, 9.5f);
        Player.Step();

        Assert.True(gm.DropBtn.activeSelf);
        Assert.Equal("Un", body.tag);
        Assert.Null(part.GetComponent<BoxCollider>());
        Assert.Null(body.GetComponent<BoxCollider>());
        Assert.Equal(new[] { false, true }, missions.missions.Select(m => m.activeSelf));
        Player.Run(2.1f);
        Near(new Vector3(0, 0, 10), body.transform.position);
        Near(90, body.transform.eulerAngles.y);
        Assert.False(gm.DropBtn.activeSelf);
    }

    [Fact]
    public void InLevelTwoTheDropsGoUnderPartNineAndTheSecondCompletesTheLevel()
    {
        Level(2);
        // The two drops share the picks and placing arrays, but they differ in pickCount (1 and 2)
        // and in z (10 and 20).
        BridgeAI[] drops = { Make<BridgeAI>("Pick 0"), Make<BridgeAI>("Pick 1") };
        GameObject[] placing = { Obj("Placing 0"), Obj("Placing 1") };
        foreach (GameObject part in placing)
        {
            part.AddComponent<bl_Hud>();
            for (int i = 0; i < 3; i++) Obj("Child " + i, part.transform);
        }
        for (int i = 0; i < 2; i++)
        {
            drops[i].gameObject.AddComponent<bl_Hud>();
            drops[i].pickCount = i + 1;
            drops[i].picks = drops.Select(d => d.gameObject).ToArray();
            drops[i].placing = placing;
            Box("Untagged", new Vector3(0, 0, 10 * (i + 1)), drops[i]);
            Box(i == 0 ? "PlacingBody" : "Untagged", new Vector3(5, 0, 0), placing[i].transform);
        }
        // At the start only the first drop's box is enabled and only the first piece is tagged
        // PlacingBody; after the first placement the second piece is expected to carry that tag.
        drops[1].GetComponent<BoxCollider>().enabled = false;
        Player.Run(2.1f);

        placing[0].transform.position = new Vector3(0, 0, 10);
        Player.Run(1.1f);
        Assert.Same(sv.VehiclesParts[9].transform, placing[0].transform.parent);
        Near(new Vector3(0, 0, 10), placing[0].transform.localPosition);
        Assert.Equal("PlacingBody", placing[1].tag);
        Assert.False(gm.pnLevelComplete.activeSelf);

        placing[1].transform.position = new Vector3(0, 0, 20);
        // The second placement is given 3.2 s, against 1.1 s for the first, before the level is
        // expected to be complete.
        Player.Run(3.2f);
        Assert.Same(sv.VehiclesParts[9].transform, placing[1].transform.parent);
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    BridgeAI Parts()
    {
        Level(1);
        BridgeAI bridge = Make<BridgeAI>("Bridge");
        // There are three picks at x 5, 10 and 15 and three placing parts at the origin; the 2.1 s
        // run comes before any animation is started.
        bridge.picks = Enumerable.Range(0, 3).Select(i => Obj("Pick " + i)).ToArray();
        bridge.placing = Enumerable.Range(0, 3).Select(i => Obj("Placing " + i)).ToArray();
        for (int i = 0; i < 3; i++) bridge.picks[i].transform.position = new Vector3(5 * i + 5, 0, 0);
        Player.Run(2.1f);
        return bridge;
    }

    [Fact]
    public void PlaceAnimationMovesThePartsOneAfterAnotherUpToTheLimit()
    {
        BridgeAI bridge = Parts();
        // With limit 2 only the first two parts move: at 0.3 s part 0 has left the origin while
        // part 1 has not, and by 1.6 s both sit on their picks while part 2 is untouched.
        bridge.limit = 2;
        bridge.placeAnimation(0);
        Player.Run(0.3f);
        Assert.NotEqual(Vector3.zero, bridge.placing[0].transform.position);
        Assert.Equal(Vector3.zero, bridge.placing[1].transform.position);
        Player.Run(1.3f);
        Assert.Equal(new Vector3(5, 0, 0), bridge.placing[0].transform.position);
        Assert.Equal(new Vector3(10, 0, 0), bridge.placing[1].transform.position);
        Assert.Equal(Vector3.zero, bridge.placing[2].transform.position);
    }

    [Fact]
    public void StyleAndThreadFormsPlaceEveryPart()
    {
        BridgeAI bridge = Parts();
        bridge.placeAnimationspeedStyle(0, 1);
        // In the style form, part 0 is on its pick by 1.05 s; part 2 is not there yet at 1.05 s
        // but is by 1.35 s.
        Player.Run(1.05f);
        Assert.Equal(new Vector3(5, 0, 0), bridge.placing[0].transform.localPosition);
        Assert.NotEqual(new Vector3(15, 0, 0), bridge.placing[2].transform.localPosition);
        Player.Run(0.3f);
        Assert.Equal(new Vector3(15, 0, 0), bridge.placing[2].transform.localPosition);

        bridge.Prefab = Obj("Prefab", null, false);
        // After this call the test expects two clones from Prefab, the first two children of the
        // level's part 0, each active, tagged Un and lying on picks 0 and 1.
        bridge.threadAnimationwithlengthwithoutplace(0, 1, 0, 2);
        Player.Run(1.2f);
        for (int i = 0; i < 2; i++)
        {
            GameObject clone = sv.VehiclesParts[0].transform.GetChild(i).gameObject;
            Assert.True(clone.activeSelf);
            Assert.Equal("Un", clone.tag);
            Near(bridge.picks[i].transform.position, clone.transform.position);
        }
    }

    CranController Crane()
    {
        CranController crane = Make<CranController>("Crane");
        crane.rotatPart = Obj("Top").transform;
        crane.scrollPart = Obj("Trolley", crane.rotatPart).transform;
        crane.scrollPart.localEulerAngles = new Vector3(0, 90, 0);
        crane.hookPosition = Obj("Hook Position", crane.scrollPart).transform;
        crane.hook = Obj("Hook");
        crane.rope = Obj("Rope");
        crane.minRotatePart = -2;
        crane.maxRotatePart = 2;
        crane.maxScroll = 1;
        return crane;
    }

    [Fact]
    public void TowerCraneTurnsRunsItsTrolleyAndWindsItsRope()
    {
        CranController crane = Crane();
        CF2Input.SetAxis("ELR", -1);
        CF2Input.SetAxis("Exlbow", 0);
        Player.Run(0.1f);
        // 358 is -2° read back in the 0..360 range of localEulerAngles, which is also the value of
        // minRotatePart.
        Near(358, crane.rotatPart.localEulerAngles.y, 0.01f);
        CF2Input.SetAxis("ELR", 0);
        CF2Input.SetAxis("Exlbow", 1);
        Player.Run(0.1f);
        Near(0.5f, crane.scrollPart.localPosition.z, 0.01f);
        CF2Input.SetAxis("Exlbow", 0);
        crane.UpPointerDown();
        Player.Run(0.2f);
        crane.UpPointerUp();
        // Down takes the rope from 1.1 to 1.05 in 0.1 s, a rate of 0.5 per second; at that rate,
        // 0.2 s of Up from a scale of 1 gives the 1.1 checked here.
        Near(1.1f, crane.rope.transform.localScale.y, 0.001f);
        crane.DownPointerDown();
        Player.Run(0.1f);
        Near(1.05f, crane.rope.transform.localScale.y, 0.001f);
        Near(crane.hookPosition.position, crane.hook.transform.position, 0.001f);
    }

    [Fact]
    public void TowerCraneStopsAtItsLimitsAndTheRopeAtTwoFifteenAndZero()
    {
        CranController crane = Crane();
        CF2Input.SetAxis("ELR", 1);
        CF2Input.SetAxis("Exlbow", 1);
        Player.Run(3);
        CF2Input.SetAxis("ELR", 0);
        CF2Input.SetAxis("Exlbow", 0);
        crane.UpPointerDown();
        Player.Run(3);
        // The range 2 to 2.4 lets the turn pass maxRotatePart (2) by up to 0.4° before it is held.
        Assert.InRange(crane.rotatPart.localEulerAngles.y, 2, 2.4f);
        Near(1, crane.scrollPart.localPosition.z, 0.1f);
        // Three seconds of Up at 0.5 per second from a scale of 1 would reach 2.5, so the rope is
        // expected to stop near 2.15; five seconds of Down then take it to exactly 0.
        Assert.InRange(crane.rope.transform.localScale.y, 2.14f, 2.15f);
        crane.UpPointerUp();
        crane.DownPointerDown();
        Player.Run(5);
        Assert.Equal(0, crane.rope.transform.localScale.y);
    }

    [Fact]
    public void RodDraggedOntoItsPlaceSnapsAndTheRestFollow()
    {
        PlacingBricks bricks = Rods();
        // Released at x 5.5, half a unit from the first place at (6, 0, 0), the rod snaps there
        // within 1.1 s.
        Drag(new Vector3(5.5f, 0, 0));
        Player.Run(1.1f);
        Assert.Equal(new Vector3(6, 0, 0), bricks.placingbricks[0].position);
        Player.Run(1.3f);
        // By 2.4 s the third rod is at its place (6, 2, 0), and by 8.2 s part 14 is back on and
        // part 9 has moved to its set position.
        Assert.Equal(new Vector3(6, 2, 0), bricks.placingbricks[2].position);
        Assert.False(sv.VehiclesParts[14].activeSelf);
        Player.Run(5.8f);
        Assert.True(sv.VehiclesParts[14].activeSelf);
        Assert.Equal(new Vector3(265.9f, 187.4f, -176.6f), sv.VehiclesParts[9].transform.localPosition);
    }

    [Fact]
    public void RodDroppedTooFarGoesBack()
    {
        PlacingBricks bricks = Rods();
        Drag(new Vector3(20, 0, 0));
        // At x 20 the drop is too far from every place; the hand is hidden while the rod returns
        // to the origin and shown again by 1.1 s.
        Assert.False(bricks.Hand1.activeSelf);
        Player.Run(1.1f);
        Near(Vector3.zero, bricks.placingbricks[0].position);
        Assert.True(bricks.Hand1.activeSelf);
    }

    PlacingBricks Rods()
    {
        Level(3);
        sv.VehiclesParts[14].SetActive(false);
        Camera camera = Make<Camera>("Camera");
        // In the stub, Camera.main finds only an enabled camera tagged MainCamera, so without the
        // tag it would return null.
        camera.tag = "MainCamera";
        // At z -10 with no rotation, facing +z, screen (0, 0) casts from (0, 0, -10) along +z onto
        // the Rod box at the origin, where the drag begins.
        camera.transform.position = new Vector3(0, 0, -10);
        PlacingBricks bricks = Make<PlacingBricks>("Rods");
        bricks.name = "Rod";
        bricks.brickStack = Box("Rod", Vector3.zero).gameObject;
        bricks.Hand1 = Obj("Hand");
        bricks.parent = Obj("Parent");
        bricks.brick = Obj("Brick");
        bricks.placingbricks = Enumerable.Range(0, 3).Select(i => Obj("Rod " + i).transform).ToArray();
        bricks.fakebricks = Enumerable.Range(0, 3).Select(i => Obj("Slot " + i).transform).ToArray();
        bricks.placingPositions = Enumerable.Range(0, 3).Select(i => Obj("Place " + i).transform).ToArray();
        // The places stand one above another at x 6: (6, 0, 0), (6, 1, 0) and (6, 2, 0).
        for (int i = 0; i < 3; i++) bricks.placingPositions[i].position = new Vector3(6, i, 0);
        Player.Step();
        return bricks;
    }

    static void Drag(Vector3 to)
    {
        // Each SetTouch is seen on the step after it, so the drag spans three frames: Began at the
        // origin, Moved to the target and Ended there.
        Input.SetTouch(TouchPhase.Began, Vector3.zero);
        Player.Step();
        Input.SetTouch(TouchPhase.Moved, to);
        Player.Step();
        Input.SetTouch(TouchPhase.Ended, to);
        Player.Step();
    }

    [Fact]
    public void Level6CraneCarriesTwoPiecesAndCompletesWithId7()
    {
        Level(6);
        level6crane crane = Make<level6crane>("Crane Trigger");
        // The trigger's Tag is Crane, and a box tagged Crane is later placed on the trigger's own
        // box at the origin.
        crane.Tag = "Crane";
        crane.id = 7;
        Box("Untagged", Vector3.zero, crane);
        crane.body = Obj("Body");
        crane.rope = Obj("Rope");
        crane.hook = Obj("Hook");
        crane.hookposition = Obj("Hook Position");
        crane.parent = Obj("Parent");
        crane.place = Enumerable.Range(0, 9).Select(i => Obj("Piece " + i)).ToArray();
        foreach (GameObject piece in crane.place) Obj("Marker", piece.transform);
        crane.pick = Enumerable.Range(0, 9).Select(i => Obj("Slot " + i)).ToArray();
        // Only slots 6 and 7 get their own positions, so the check can tell where each of the two
        // carried pieces ended up.
        crane.pick[6].transform.localPosition = new Vector3(1, 0, 5);
        crane.pick[7].transform.localPosition = new Vector3(2, 0, 5);
        crane.vehicle = Make<Rigidbody>("Vehicle").gameObject;
        Box("Crane", Vector3.zero);
        Player.Run(0.1f);

        // 0.1 s after the crane box arrives, the vehicle is frozen and the first control image is
        // off; both are undone by the end.
        Assert.Equal(RigidbodyConstraints.FreezeAll, crane.vehicle.GetComponent<Rigidbody>().constraints);
        Assert.False(gm.RCCBtn[0].GetComponent<Image>().enabled);
        // The carry gets 24.5 s more, 24.6 s from the arrival, before the pieces, the vehicle and
        // the level are checked.
        Player.Run(24.5f);
        Assert.Same(crane.parent.transform, crane.place[7].transform.parent);
        Assert.Equal(new Vector3(1, 0, 5), crane.place[6].transform.localPosition);
        Assert.Equal(new Vector3(2, 0, 5), crane.place[7].transform.localPosition);
        Assert.Equal(RigidbodyConstraints.None, crane.vehicle.GetComponent<Rigidbody>().constraints);
        Assert.True(gm.RCCBtn[1].GetComponent<Image>().enabled);
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    [Fact]
    public void RollerPressesEachItemOnceAndCompletesAtTheTotal()
    {
        Level(5);
        roller press = Make<roller>("Roller");
        press.Tag = "Road";
        press.total = 2;
        press.length = -0.5f;
        // The roller starts at z -5, away from both Road items at z 0 and z 3.
        Box("Untagged", new Vector3(0, 0, -5), press);
        BoxCollider[] items = { Box("Road", Vector3.zero), Box("Road", new Vector3(0, 0, 3)) };
        Player.Step();
        // Moving onto item 0, off to z -5 and back gives that item two arrivals; the level is
        // still not complete after 3 s, so the second arrival did not count toward the total of 2.
        foreach (float z in new[] { 0f, -5f, 0f })
        {
            press.transform.position = new Vector3(0, 0, z);
            Player.Step();
        }
        Player.Run(3);
        // The pressed item is lowered by length (-0.5) and retagged Un.
        Assert.Equal(-0.5f, items[0].transform.localPosition.y);
        Assert.Equal("Un", items[0].tag);
        Assert.False(gm.pnLevelComplete.activeSelf);

        press.transform.position = new Vector3(0, 0, 3);
        // The second item brings the count to the total of 2, and the level completes within 2.6
        // s.
        Player.Run(2.6f);
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    [Fact]
    public void Level4StopsShowTheirTaskButtonsAndId50MovesTheRail()
    {
        trainmachinecontrol machine = Make<trainmachinecontrol>("Machine");
        machine.backbtn = Obj("Back");
        machine.farwaordbtn = Obj("Forward");
        machine.bodybackbtn = Obj("Body Back");
        machine.bodyfarwardbtn = Obj("Body Forward");
        machine.railbtn = Obj("Rail", null, false);
        machine.frontjeckbtn = Obj("Jack", null, false);
        machine.railling = Obj("Railling").transform;
        Obj("Rail Child", machine.railling).transform.localPosition = new Vector3(0, 0, 3);
        level4concretecontrol drive = Make<level4concretecontrol>("Drive");
        drive.body = Box("Player", Vector3.zero).transform;
        drive.speed = 5;
        // Stops with ids 1, 2, 16 and 50 stand at z 3, 6, 9 and 12, each one ahead of the last
        // along the body's path.
        level4positiontrigger[] stops = new[] { 1, 2, 16, 50 }.Select((id, i) =>
        {
            level4positiontrigger stop = Make<level4positiontrigger>("Stop " + id);
            stop.id = id;
            stop.trainmachine = machine;
            stop.controls = drive;
            stop.controls2 = Make<level4concretecontrol>("Drive 2");
            Box("Untagged", new Vector3(0, 0, 3 * (i + 1)), stop);
            return stop;
        }).ToArray();

        drive.forwardon();
        Player.Run(1);
        // From the origin at speed 5 the body halts just past z 2, short of stop 1 at z 3; the
        // 0.11 margin above 2 allows a short overshoot.
        Assert.InRange(drive.body.position.z, 2, 2.11f);
        Assert.True(machine.railbtn.activeSelf);
        Assert.False(machine.farwaordbtn.activeSelf || machine.bodyfarwardbtn.activeSelf);
        Assert.False(stops[0].gameObject.activeSelf);
        drive.forwardon();
        Player.Run(1);
        // Stop 2 shows the jack button and sets raillingposition to -8.76; stop 16 then shows both
        // body buttons.
        Assert.True(machine.frontjeckbtn.activeSelf);
        Assert.Equal(-8.76f, machine.raillingposition);
        drive.forwardon();
        Player.Run(1);
        Assert.True(machine.bodyfarwardbtn.activeSelf && machine.bodybackbtn.activeSelf);
        drive.forwardon();
        Player.Run(2.8f);
        // At stop 50 the rail is moved to z -8.76 within 2.8 s, while its child, which began at
        // local z 3, ends at local z 0.
        Assert.Equal(-8.76f, machine.railling.localPosition.z);
        Assert.Equal(0, machine.railling.GetChild(0).localPosition.z);
        Assert.True(machine.farwaordbtn.activeSelf && machine.backbtn.activeSelf);

        drive.backwordon();
        Player.Run(0.04f);
        // After a 0.04 s step back and a new forward, the forward button is expected to be hidden
        // again while stop 50 stays active, unlike stop 1, which turned itself off.
        drive.backwordoff();
        drive.forwardon();
        Player.Run(0.1f);
        Assert.False(machine.farwaordbtn.activeSelf);
        Assert.True(stops[3].gameObject.activeSelf);
    }

    [Fact]
    public void CameraSwitchShowsOnlyTheNextCameraAndWraps()
    {
        cameraswitch cameras = Make<cameraswitch>("Cameras");
        cameras.cameras = new[] { Obj("Camera 0"), Obj("Camera 1"), Obj("Camera 2") };
        Player.Step();
        // Each switchcamera call shows only the next camera, so three calls over three cameras
        // come back to the first.
        cameras.switchcamera();
        Assert.Equal(new[] { false, true, false }, cameras.cameras.Select(c => c.activeSelf));
        cameras.switchcamera();
        cameras.switchcamera();
        Assert.Equal(new[] { true, false, false }, cameras.cameras.Select(c => c.activeSelf));
    }

    [Fact]
    public void VehicleFocusSwitchesCamerasForItsTag()
    {
        vehiclefocus focus = Make<vehiclefocus>("Focus");
        focus.tag = "Car";
        focus.CC = Obj("Camera");
        focus.CC2 = Obj("Focus Camera", null, false);
        int fired = 0;
        focus.managerevent.AddListener(() => fired++);
        // The focus box is at the origin and the Car box starts 5 units away, moving in on a later
        // step; the event is expected to fire once.
        Box("Untagged", Vector3.zero, focus);
        BoxCollider car = Box("Car", new Vector3(0, 0, 5));
        Player.Step();
        car.transform.position = Vector3.zero;
        Player.Step();

        Assert.True(focus.CC2.activeSelf);
        Assert.False(focus.CC.activeSelf);
        Assert.Equal(1, fired);
    }
}
