/*
 * Spins its object about the local y axis at turnSpeed degrees per second, scaled by frame time.
 */
using UnityEngine;

public class DishTurn : MonoBehaviour {

    public float turnSpeed = 10f;

	void Start () {
	
	}

	void Update () {
        Vector3 newRotation = transform.localRotation.eulerAngles;
        newRotation.y += turnSpeed*Time.deltaTime;
        transform.localRotation = Quaternion.Euler(newRotation);
	}
}
