/*
 * Each test rebuilds the scene with GameplayScene.Load, then drives the controller's button
 * handlers, the joystick and Engine.Wait. It checks which objects are active, what the camera
 * follows, which controls show and where objects stand. Parallel runs are turned off because
 * Engine, PlayerPrefs and the joystick events are static and shared by every test.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameplayTests {
    /// <summary>
    /// The camera and UI are looked up again on each use, because every Load replaces all objects,
    /// and FindGameObjectWithTag only returns active ones.
    /// </summary>
    static Transform CameraTarget => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<VehicleCamera>().target;
    static GamePlayUIController Ui => GameObject.FindGameObjectWithTag("GameControllerUI").GetComponent<GamePlayUIController>();

    [Fact]
    public void LevelStartsInTheSavedCar()
    {
        // Slot 2 corresponds to index 1 in the Cp and pp arrays.
        CharacterSelectionController c = GameplayScene.Load(2);
        Assert.True(c.Car2.activeSelf && c.Cp[1].activeSelf && c.pp[1].activeSelf);
        Assert.False(c.Car1.activeSelf || c.Car3.activeSelf);
        Assert.Same(c.Car2.transform, CameraTarget);
        c = GameplayScene.Load(3);
        Assert.Same(c.Car3.transform.GetChild(0), CameraTarget);
        c = GameplayScene.Load(0);
        Assert.False(c.Car1.activeSelf || c.Car2.activeSelf || c.Car3.activeSelf);
        Assert.Null(CameraTarget);
    }

    [Fact]
    public void CarTurnsIntoRobotAfterThreeSeconds()
    {
        CharacterSelectionController c = GameplayScene.Load(1);
        c.Car1.transform.position = new Vector3(4, 0, 2);
        // This is a turn about y, with 0.6² + 0.8² = 1, so it is a unit rotation.
        Quaternion turned = new Quaternion(0, 0.6f, 0, 0.8f);
        c.Car1.transform.rotation = turned;
        c.OnCharacterOneDown();
        Assert.False(c.Car1.activeSelf || Ui.CarControls.activeSelf || Ui.RobotControls.activeSelf);
        Assert.True(c.Transformation1.activeSelf);
        Assert.Equal(new Vector3(4, 0, 2), c.Transformation1.transform.position);
        Assert.Equal(turned, c.Transformation1.transform.rotation);
        Assert.Same(c.Transformation1.transform.GetChild(0), CameraTarget);
        // Wait(2.9f) runs 186 frames of 1/64 s, which is 2.90625 s, short of 3 s. The next
        // Wait(0.1f) adds 7 frames, reaching 3.015625 s, so the switch falls between them.
        Engine.Wait(2.9f);
        Assert.False(Ui.RobotControls.activeSelf || c.Player1.activeSelf);
        // The transformation is moved before it ends, and the robot is expected to take over this
        // position.
        c.Transformation1.transform.position = new Vector3(5, 0, 5);
        Engine.Wait(0.1f);
        Assert.False(c.Transformation1.activeSelf || Ui.CarControls.activeSelf);
        Assert.True(c.Player1.activeSelf && Ui.RobotControls.activeSelf);
        Assert.Equal(new Vector3(5, 0, 5), c.Player1.transform.position);
        Assert.Equal(turned, c.Player1.transform.rotation);
        Assert.Same(c.Player1.transform.GetChild(0), CameraTarget);
        // The joystick's axis transforms are the robot itself, so Drag moves it along x and z.
        Assert.Same(c.Player1.transform, c.joystick.XAxisTransform);
        Assert.Same(c.Player1.transform, c.joystick.YAxisTransform);
    }

    [Fact]
    public void RobotTurnsBackIntoCar()
    {
        CharacterSelectionController c = GameplayScene.Load(1);
        c.OnCharacterOneDown();
        // Wait(3) runs exactly 192 frames of 1/64 s.
        Engine.Wait(3);
        c.Player1.transform.position = new Vector3(1, 0, 7);
        c.OnCarOneDown();
        // "Reverse" is checked at once, before any frame runs.
        Assert.Equal("Reverse", c.Transformation1.GetComponent<Animator>().lastState);
        Assert.False(c.Player1.activeSelf || Ui.RobotControls.activeSelf);
        Engine.Wait(3);
        Assert.True(c.Car1.activeSelf && Ui.CarControls.activeSelf);
        Assert.False(c.Transformation1.activeSelf || Ui.RobotControls.activeSelf);
        Assert.Equal(new Vector3(1, 0, 7), c.Car1.transform.position);
        Assert.Same(c.Car1.transform, CameraTarget);
    }

    [Fact]
    public void ThirdCarAndRobotArePosedByTheirFirstChild()
    {
        CharacterSelectionController c = GameplayScene.Load(3);
        // With Car3 at the origin, a child at local (2, 0, 0) stands at world (2, 0, 0).
        c.Car3.transform.GetChild(0).localPosition = new Vector3(2, 0, 0);
        c.OnCharacterThreeDown();
        Assert.Equal(new Vector3(2, 0, 0), c.Transformation3.transform.position);
        Engine.Wait(3);
        c.Player3.transform.GetChild(0).localPosition = new Vector3(0, 0, 1);
        c.OnCarThreeDown();
        // Player3 stands at (2, 0, 0), so its child at local (0, 0, 1) is at (2, 0, 1).
        Assert.Equal(new Vector3(2, 0, 1), c.Transformation3.transform.position);
        Engine.Wait(3);
        Assert.Same(c.Car3.transform.GetChild(0), CameraTarget);
    }

    [Fact]
    public void JoystickPlaysWalkRunAndIdleOnTheSavedRobot()
    {
        CharacterSelectionController c = GameplayScene.Load(2);
        c.OnCharacterTwoDown();
        Engine.Wait(3);
        Animator robot = c.Player2.GetComponent<Animator>();
        // Drag raises On_JoystickMove with the name "Move_Turn_JoyStick", and each check reads
        // Animator.lastState right after it.
        c.joystick.Drag(new Vector2(0, 0.3f));
        Assert.Equal("Walk", robot.lastState);
        c.joystick.Drag(new Vector2(0, -0.5f));
        Assert.Equal("Run", robot.lastState);
        // A move along x alone leaves the state at Run.
        c.joystick.Drag(new Vector2(0.8f, 0));
        Assert.Equal("Run", robot.lastState);
        c.joystick.Release();
        Assert.Equal("Idle", robot.lastState);
    }

    [Fact]
    public void OtherJoysticksAndADisabledScriptPlayNothing()
    {
        CharacterSelectionController c = GameplayScene.Load(2);
        c.OnCharacterTwoDown();
        Engine.Wait(3);
        // This stick is parentless and active, so its Drag does raise On_JoystickMove, but under
        // the name "Fire_JoyStick".
        new GameObject("Fire_JoyStick").AddComponent<EasyJoystick>().Drag(new Vector2(0, 0.8f));
        Assert.Null(c.Player2.GetComponent<Animator>().lastState);
        // Deactivating the controller's object sends OnDisable to its behaviours. The stick sits
        // under the UI, not this object, so it still raises its event.
        c.gameObject.SetActive(false);
        c.joystick.Drag(new Vector2(0, 0.8f));
        Assert.Null(c.Player2.GetComponent<Animator>().lastState);
    }
}
