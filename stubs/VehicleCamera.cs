// A small stand-in for the vehicle camera asset: not the asset, only the target it follows. There
// is no renderer here, so nothing is drawn.
using UnityEngine;

public class VehicleCamera : MonoBehaviour {
    public Transform target;
}
