using UnityEngine;

/// <summary>
/// Shows the car's or the robot's on-screen controls, and hides both while a car or robot
/// transforms.
/// </summary>
public class GamePlayUIController : MonoBehaviour {
    public static bool isCarSelected;
    public GameObject CarControls;
    public GameObject RobotControls;

    public void HideControls()
    {
        CarControls.SetActive(false);
        RobotControls.SetActive(false);
    }
    public void ShowControls()
    {
        CarControls.SetActive(isCarSelected);
        RobotControls.SetActive(!isCarSelected);
    }
}
