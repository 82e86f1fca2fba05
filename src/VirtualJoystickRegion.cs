using UnityEngine;

/// <summary>
/// A square screen region that acts as a joystick: x and y are the offset of a touch inside it from
/// its centre, -1 to 1 on each axis, and 0 while nothing touches it.
/// </summary>
public class VirtualJoystickRegion : MonoBehaviour
{
	public Vector2 center;
	public float radius = 100f;
	public float x;
	public float y;

	void Update()
	{
		x = 0;
		y = 0;
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			float dx = (touch.position.x - center.x) / radius;
			float dy = (touch.position.y - center.y) / radius;
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && Mathf.Abs(dx) <= 1 && Mathf.Abs(dy) <= 1)
			{
				x = dx;
				y = dy;
			}
		}
	}
}
