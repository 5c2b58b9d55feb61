/*
 * Plays Idle, Walk or Run on the Animator of the Robot entry picked by the saved "SelectedPlayer"
 * value (1 selects index 0). It is driven by static EasyJoystick events that it subscribes to
 * while enabled.
 */
using UnityEngine;

public class JoystickEvent : MonoBehaviour {
    public EasyJoystick playerJoyStick;

 
    public Transform[] Robot;
	// Use this for initialization
	void Start () {
		Robot [PlayerPrefs.GetInt("SelectedPlayer") - 1].GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
     public void OnEnable()
    {
        EasyJoystick.On_JoystickMove += On_JoystickMove;

        EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
    }
    public void OnDisable()
    {
        // Also repeated in OnDestroy; removing a handler that is not subscribed has no effect, so
        // the second removal changes nothing.
        EasyJoystick.On_JoystickMove -= On_JoystickMove;

        EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
    }
    void OnDestroy()
    {
        EasyJoystick.On_JoystickMove -= On_JoystickMove;

        EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
    }
    public void On_JoystickMoveEnd(MovingJoystick move)
    {
        // Both branches play Idle, so ending any joystick's movement returns the robot to Idle.
        if (move.joystickName == "Move_Turn_JoyStick")
        {
            Robot[PlayerPrefs.GetInt("SelectedPlayer") - 1].GetComponent<Animator>().Play("Idle");
        }
        else
        {
            Robot[PlayerPrefs.GetInt("SelectedPlayer") - 1].GetComponent<Animator>().Play("Idle");

        }
    }
    void On_JoystickMove(MovingJoystick move)
    {
        if (move.joystickName == "Move_Turn_JoyStick")
        {
            // Only the y axis counts: |y| of 0.3 plays Walk, 0.5 or more plays Run, and exactly 0
            // plays nothing, so horizontal-only movement leaves the current animation running.
            if (Mathf.Abs(move.joystickAxis.y) > 0f && Mathf.Abs(move.joystickAxis.y) < 0.5)
            {
			Robot[PlayerPrefs.GetInt("SelectedPlayer") - 1].GetComponent<Animator>().Play("Walk");
            }
                        else if (Mathf.Abs(move.joystickAxis.y) >= 0.5)
            {
                    Robot[PlayerPrefs.GetInt("SelectedPlayer") - 1].GetComponent<Animator>().Play("Run");
            }
        }
    }
}
