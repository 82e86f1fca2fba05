using UnityEngine;
 
 // This script is for 3d items that are overlayed on the 2d Screen
 // the text hovering above each character is a good example
 // this makes them always face the camera.
 
public class CameraFacingBillboardTurning : MonoBehaviour 
{
    /// <summary>
    /// Faces the camera position upside down and spins up to two child objects about their local Z
    /// axis.
    /// </summary>
    public Camera m_Camera;
    public float turnSpeed = 0;
    public GameObject rotObject;

    public GameObject rotObject2;
    
    void Start()
    {
        if(m_Camera == null) // if camera isnt set use main
        {
            m_Camera = Camera.main;
        }
    }
    
    void Update () 
    {
        // Passing -Vector3.up as the up hint flips the object relative to a normal look-at.
        transform.LookAt(m_Camera.transform.position,
             -Vector3.up);
        
        if(rotObject != null) {
            Vector3 newRotation = rotObject.transform.localRotation.eulerAngles;
            newRotation.z += turnSpeed*Time.deltaTime;
            // Rebuilding from Euler angles each frame works because Unity wraps the Z value;
            // turnSpeed is in degrees per second.
            Quaternion rotation = new Quaternion();
            rotation.eulerAngles = newRotation;
            rotObject.transform.localRotation = rotation;
        }

        if(rotObject2 != null) {
            Vector3 newRotation = rotObject2.transform.localRotation.eulerAngles;
            newRotation.z += turnSpeed*Time.deltaTime;
            Quaternion rotation = new Quaternion();
            rotation.eulerAngles = newRotation;
            rotObject2.transform.localRotation = rotation;
        }
    }
}
