using UnityEngine;
using UnityEngine.UI;

public class NotificationsDebug : MonoBehaviour {

	public Text debugText1;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Rewritten every frame, so the label always shows the current entry notification's title.
		debugText1.text = NotificationsManager.Instance.EntryNotification.title;
	}
}
