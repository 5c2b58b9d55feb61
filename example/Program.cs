using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the gameplay scene in the engine's place. The first argument is the saved car slot; each
/// line of standard input is a button handler's name, "move X Y", "release" or "wait S".
/// </summary>
public static class Program {
    public static void Main(string[] args)
    {
        CharacterSelectionController controller = GameplayScene.Load(int.Parse(args[0]));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (word.FirstOrDefault())
                {
                    case "OnCharacterOneDown": controller.OnCharacterOneDown(); break;
                    case "OnCharacterTwoDown": controller.OnCharacterTwoDown(); break;
                    case "OnCharacterThreeDown": controller.OnCharacterThreeDown(); break;
                    case "OnCarOneDown": controller.OnCarOneDown(); break;
                    case "OnCarTwoDown": controller.OnCarTwoDown(); break;
                    case "OnCarThreeDown": controller.OnCarThreeDown(); break;
                    case "move": controller.joystick.Drag(new Vector2(Number(word[1]), Number(word[2]))); break;
                    case "release": controller.joystick.Release(); break;
                    case "wait": Engine.Wait(Number(word[1])); break;
                    default: Console.WriteLine("unknown command: " + line); continue;
                }
                Console.WriteLine(Describe(controller));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    // What the player sees: the active car, robot and transformation, the camera's target, the
    // controls shown, and the saved robot's last played state and position.
    static string Describe(CharacterSelectionController c)
    {
        GamePlayUIController ui = GameObject.FindGameObjectWithTag("GameControllerUI").GetComponent<GamePlayUIController>();
        Transform target = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<VehicleCamera>().target;
        Transform robot = c.GetComponent<JoystickEvent>().Robot.ElementAtOrDefault(PlayerPrefs.GetInt("SelectedPlayer") - 1);
        return "car " + Active(c.Car1, c.Car2, c.Car3) + " | robot " + Active(c.Player1, c.Player2, c.Player3)
            + " | transformation " + Active(c.Transformation1, c.Transformation2, c.Transformation3)
            + " | camera " + (target == null ? "-" : target.name)
            + " | controls " + (ui.CarControls.activeSelf ? "car" : ui.RobotControls.activeSelf ? "robot" : "hidden")
            + " | state " + (robot?.GetComponent<Animator>().lastState ?? "-") + " at " + robot?.position;
    }

    static string Active(params GameObject[] objects) => objects.FirstOrDefault(o => o.activeSelf)?.name ?? "-";
}
