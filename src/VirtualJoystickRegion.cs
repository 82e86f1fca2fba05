// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using UnityEngine;

public class VirtualJoystickRegion : MonoBehaviour
{
    public float x;
    public float y;
}
