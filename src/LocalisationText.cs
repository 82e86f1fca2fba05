using UnityEngine;
using SmartLocalization;

public class LocalisationText : MonoBehaviour
{
	public string localisationKey;
	/// <summary>
	/// Static, so every instance shares this field and each Start overwrites it.
	/// </summary>
	static tk2dTextMesh textMesh;
	
	// Use this for initialization
	void Start()
	{
		textMesh = gameObject.GetComponent<tk2dTextMesh>();
		// Looked up once at Start, so later language changes don't update the label.
		textMesh.text = LanguageManager.Instance.GetTextValue(localisationKey);
	}
	
	// Update is called once per frame
	void Update()
	{

	}
}
