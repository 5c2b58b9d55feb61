// A small stand-in for the EasyJoystick touch-joystick asset, written from the scripts' calls: not
// the asset. Drag and Release stand for the player's touch on the on-screen stick.
using System;
using UnityEngine;

public class MovingJoystick {
    public string joystickName;
    public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour {
    public static event Action<MovingJoystick> On_JoystickMove;
    public static event Action<MovingJoystick> On_JoystickMoveEnd;
    public Transform XAxisTransform;
    public Transform YAxisTransform;

    // The stick, dragged to axis, moves the axis transforms (x along x, y along z) and reports the
    // move. A hidden joystick takes no touch.
    public void Drag(Vector2 axis)
    {
        if (!gameObject.activeInHierarchy) return;
        if (XAxisTransform != null) XAxisTransform.position += new Vector3(axis.x, 0, 0);
        if (YAxisTransform != null) YAxisTransform.position += new Vector3(0, 0, axis.y);
        On_JoystickMove?.Invoke(new MovingJoystick { joystickName = name, joystickAxis = axis });
    }

    public void Release()
    {
        if (!gameObject.activeInHierarchy) return;
        On_JoystickMoveEnd?.Invoke(new MovingJoystick { joystickName = name });
    }
}
