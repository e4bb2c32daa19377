// Stand-ins for the camera scripts of the car-controller asset, which GamePlay keeps as fields.
// Nothing calls them, so they have no members.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
}

public class RCC_CameraOrbit : MonoBehaviour
{
}
