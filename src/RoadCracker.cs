/*
 * Leaves a crack object behind each time the vertical motion reverses between frames, at most once
 * per 0.2 seconds.
 */
using UnityEngine;

public class RoadCracker : MonoBehaviour {
	float lastY;
	float lastDy;
	public GameObject crack;
	public GameObject topLevel;
	float lastTime;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		float dy = transform.position.y - lastY;
		if(lastDy > 0.0f && dy < 0.0f || lastDy < 0.0f && dy > 0.0f)
		{
			if( Time.time - lastTime > 0.2f )
			{
			GameObject newC = Instantiate(crack);
			// Placing it under this object at zero offset puts it here; the reparent then keeps
			// that world position.
			newC.transform.parent = transform;
			newC.transform.localPosition = Vector3.zero;
			newC.transform.parent = topLevel.transform.parent;
			lastTime = Time.time;
			}
		}
		lastDy = dy;
		lastY = transform.position.y;
	}
}
