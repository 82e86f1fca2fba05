/*
 * Defines a component whose start and update hooks do nothing.
 */
using UnityEngine;

public class LensFlareMover : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
