using UnityEngine;
 
 // This script is for 3d items that are overlayed on the 2d Screen
 // the text hovering above each character is a good example
 // this makes them always face the camera.
 
public class CameraFacingBillboard : MonoBehaviour 
{
    public Camera m_Camera;
    
    void Start()
    {
        // A camera set in the inspector takes priority over Camera.main.
        if(m_Camera == null) // if camera isnt set use main
        {
            m_Camera = Camera.main;
        }
    }
    
    void Update () 
    {
        // Copies the camera's rotation so the object stays parallel to the screen, rather than
        // pointing at the camera position.
        transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.back,
             m_Camera.transform.rotation * Vector3.up);
    }
}
