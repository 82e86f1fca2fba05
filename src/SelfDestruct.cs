using UnityEngine;

/// <summary>
/// Destroys its object once timeToLive seconds have passed since it started.
/// </summary>
public class SelfDestruct : MonoBehaviour {

	float timeSinceStart = 0;
	public float timeToLive = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timeSinceStart += Time.deltaTime;

		if(timeSinceStart > timeToLive)
		{
			Destroy(gameObject);
		}
	}
}
