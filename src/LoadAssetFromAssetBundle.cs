/*
 * Empty MonoBehaviour that holds one static, process-wide Unity object reference.
 */
using UnityEngine;
using UnityEngine.UI ;


class LoadAssetFromAssetBundle : MonoBehaviour {

	/// <summary>
	/// Static, so all instances share one value; it starts null.
	/// </summary>
	public static UnityEngine.Object Obj;

	
	
}
