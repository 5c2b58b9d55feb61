/*
 * Load stores the slot, then builds the camera, the UI with its car and robot control groups, and
 * the game controller inside Engine.Load, filling every field of CharacterSelectionController and
 * JoystickEvent. Engine sends no messages while the build runs. Afterwards it refreshes each root,
 * so Awake and OnEnable arrive with all fields set, and Frame then sends Start.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The gameplay scene, built in code and wired as the scene wires it. The example program and the
/// tests both start the game through Load.
/// </summary>
public static class GameplayScene {
    // Saves the slot as the selection screen does, loads the scene and runs its first frame.
    public static CharacterSelectionController Load(int slot)
    {
        // Stored before the build, so the behaviours already find it when their first messages
        // arrive; slot 0 leaves every car inactive and the camera without a target.
        PlayerPrefs.SetInt("SelectedPlayer", slot);
        CharacterSelectionController controller = null;
        Engine.Load(() => {
            GameObject camera = New("Main Camera", null, true);
            camera.tag = "MainCamera";
            camera.AddComponent<VehicleCamera>();
            GameObject ui = New("GamePlayUI", null, true);
            ui.tag = "GameControllerUI";
            GamePlayUIController controls = ui.AddComponent<GamePlayUIController>();
            // The car controls start shown and the robot controls hidden.
            controls.CarControls = New("CarControls", ui, true);
            controls.RobotControls = New("RobotControls", ui, false);

            GameObject game = New("GameController", null, true);
            controller = game.AddComponent<CharacterSelectionController>();
            // Because the stick sits under the robot controls, it is inactive in the hierarchy
            // until they are shown, and Drag and Release return early until then.
            controller.joystick = New("Move_Turn_JoyStick", controls.RobotControls, true).AddComponent<EasyJoystick>();
            controller.Cp = Panels("Cp", controls.CarControls);
            controller.pp = Panels("pp", controls.RobotControls);
            controller.Car1 = New("Car1", null, false);
            controller.Car2 = New("Car2", null, false);
            // Car3 gets a child because the camera follows Car3's first child, not Car3 itself.
            controller.Car3 = WithFirstChild("Car3");
            GameObject[] robots = Animated("Player");
            GameObject[] transformations = Animated("Transformation");
            controller.Player1 = robots[0];
            controller.Player2 = robots[1];
            controller.Player3 = robots[2];
            controller.Transformation1 = transformations[0];
            controller.Transformation2 = transformations[1];
            controller.Transformation3 = transformations[2];

            JoystickEvent joystickEvent = game.AddComponent<JoystickEvent>();
            joystickEvent.playerJoyStick = controller.joystick;
            // The order matches Player1 to Player3, so index SelectedPlayer - 1 is the saved
            // robot.
            joystickEvent.Robot = robots.Select(r => r.transform).ToArray();
        });
        Engine.Frame();
        return controller;
    }

    static GameObject New(string name, GameObject parent, bool active)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Names are suffixed 1 to 3, as in "Cp1", "Cp2", "Cp3", and all start inactive.
    /// </summary>
    static GameObject[] Panels(string name, GameObject parent) =>
        Enumerable.Range(1, 3).Select(i => New(name + i, parent, false)).ToArray();

    // Inactive, with the first child that the camera follows.
    static GameObject WithFirstChild(string name)
    {
        GameObject go = New(name, null, false);
        New(name + "Body", go, true);
        return go;
    }

    /// <summary>
    /// "Player2", for example, gets the active child "Player2Body" and an Animator on the root.
    /// </summary>
    static GameObject[] Animated(string name) => Enumerable.Range(1, 3).Select(i => {
        GameObject go = WithFirstChild(name + i);
        go.AddComponent<Animator>();
        return go;
    }).ToArray();
}
