/*
 * Sets this object's tk2dSprite to the named sprite once, on Start.
 */
using UnityEngine;

public class SetSpriteImage : MonoBehaviour 
{
	public string spriteName;
	void Start () 
	{
		GetComponent<tk2dSprite> ().SetSprite (spriteName);
	}
	
	void Update () 
	{
	
	}
}
