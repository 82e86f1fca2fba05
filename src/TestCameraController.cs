/*
 * Flies this object with two virtual joysticks: the right stick moves it along its own forward and
 * right axes, and the left stick yaws and pitches it. Pitch is held near straight up and down, and
 * a NaN result is skipped rather than applied. OnGUI writes the current position and rotation to a
 * GUIText.
 */
using UnityEngine;

public class TestCameraController : MonoBehaviour
{
    bool moveForward,moveBackward,moveUp,moveDown;

    Camera mainCamera;
    public float movementSpeed;
	public GameObject leftJoyStick;
	private VirtualJoystickRegion leftJoyStickRegion;
	public GameObject rightJoyStick;
	private VirtualJoystickRegion rightJoyStickRegion;
	public GameObject positionText;
	// Use this for initialization
	void Start ()
	{
	    mainCamera = Camera.main;
	    leftJoyStickRegion = leftJoyStick.GetComponent<VirtualJoystickRegion>();
	    rightJoyStickRegion = rightJoyStick.GetComponent<VirtualJoystickRegion>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    Vector3 newPos = transform.position;
	    Vector3 euler = transform.eulerAngles;

        // 5 is a fixed speed in units per second at full stick deflection.
        newPos += transform.forward * Time.deltaTime * rightJoyStickRegion.y * 5f;
	    newPos += transform.right*Time.deltaTime*rightJoyStickRegion.x * 5f;


	    // Yaw turns at up to 50 degrees per second; the minus sign makes a positive x value turn
	    // left.
	    euler.y += Time.deltaTime * leftJoyStickRegion.x * -50;


	    euler.x += Time.deltaTime * leftJoyStickRegion.y * 50;

	    // Euler x runs 0 to 360, so 270 to 280 is close to looking straight up and 80 to 90 close
	    // to straight down; 275 becomes 280 and 85 becomes 80, keeping pitch within 80 degrees of
	    // level.
	    if (euler.x > 270.0f && euler.x < 280.0f)
	    {
	        euler.x = 280f;
	    }
	    if (euler.x > 80.0f && euler.x < 90f)
	    {
	        euler.x = 80f;
	    }

        if (!float.IsNaN(newPos.magnitude))
        {
            transform.position = newPos;
        }
	    Quaternion tempQuat = new Quaternion();
        if (!float.IsNaN(euler.magnitude))
        {
            tempQuat.eulerAngles = euler;
            transform.rotation = tempQuat;
        }

	}
    void OnGUI()
    {
        positionText.GetComponent<GUIText>().text = "POS: " + transform.position.ToString() + " ; ROT: " + transform.rotation.eulerAngles.ToString();
    }

    public void moveUpStart()
    {
        moveUp = true;
    }
       public void moveUpStop()
    {
        moveUp = false;
    }
    public void moveDownStart()
    {
    moveDown = true;
    }
    public void moveDownStop()
    {
        moveDown = false;
    }
    public void moveForwardStart()
    {
        moveForward = true;
    }
    public void moveForwardStop()
    {
        moveForward = false;
    }
    public void moveBackwardStart()
    {
        moveBackward = true;
    }
    public void moveBackwardStop()
    {
        moveBackward = false;
    }
}
