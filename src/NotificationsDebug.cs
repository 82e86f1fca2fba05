using UnityEngine;
using UnityEngine.UI;

public class NotificationsDebug : MonoBehaviour {

	public Text debugText1;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Rewritten every frame that has an entry notification, so the label shows the latest one's title.
		if (NotificationsManager.Instance.EntryNotification != null)
			debugText1.text = NotificationsManager.Instance.EntryNotification.title;
	}
}
