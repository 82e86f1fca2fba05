/*
 * Marker component with a public ramp flag, true by default; it has no behaviour.
 */
using UnityEngine;

public class RampScript : MonoBehaviour 
{
	public bool isRamp = true;

	void Start () 
	{
	}

	
	void Update () 
	{
	}
}
