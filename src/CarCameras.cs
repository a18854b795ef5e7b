using UnityEngine;

/// <summary>
/// The car's camera component. HelicopterHealth turns it off when the helicopter explodes.
/// </summary>
public class CarCameras : MonoBehaviour {
}
