/*
 * Flashes two red and two blue lens flares as a police-style strobe driven by accumulated time,
 * and switches all of them off while the object is more than 70 units from the world origin.
 */
using UnityEngine;

public class AmbulanceLightController : MonoBehaviour {

	public LensFlare redLight0;
	public LensFlare redLight1;

	public LensFlare blueLight0;
	public LensFlare blueLight1;

	private float totalTime;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.magnitude > 70){
			redLight0.gameObject.SetActive(false);
			blueLight1.gameObject.SetActive(false);
			redLight1.gameObject.SetActive(false);
			blueLight0.gameObject.SetActive(false);
			return;
		}
		totalTime += Time.deltaTime;
		// The 4-second cycle gives redLight0/blueLight1 the first 2 seconds and
		// redLight1/blueLight0 the rest; within each half the pair swaps every 0.3 s, e.g.
		// totalTime 2.5 gives 2.5 and 0.1, so blueLight0 lights.
		if(totalTime%4 > 2){
			redLight0.gameObject.SetActive(false);
			blueLight1.gameObject.SetActive(false);
			if(totalTime%0.6f > 0.3f){
				redLight1.gameObject.SetActive(true);
				blueLight0.gameObject.SetActive(false);			
			}else{
				redLight1.gameObject.SetActive(false);
				blueLight0.gameObject.SetActive(true);						
			}
		}else{
			redLight1.gameObject.SetActive(false);
			blueLight0.gameObject.SetActive(false);
			if(totalTime%0.6f > 0.3f){
				redLight0.gameObject.SetActive(true);
				blueLight1.gameObject.SetActive(false);			
			}else{
				redLight0.gameObject.SetActive(false);
				blueLight1.gameObject.SetActive(true);						
			}
		}
	}
}
