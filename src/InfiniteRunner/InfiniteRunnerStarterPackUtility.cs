using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace InfiniteRunner {
	/// <summary>
	/// Various utility functions
	/// </summary>
	public class InfiniteRunnerStarterPackUtility
	{
		/// <summary>
		/// Recursively deactivate a transform hierarchy
		/// </summary>
		public static void ActiveRecursively(Transform obj, bool active) {
			for (int i = 0; i < obj.childCount; i++) {
				Transform child = obj.GetChild(i);
				ActiveRecursively(child, active);

			}
			obj.gameObject.SetActive(active);
		}
		
		public static Vector3 CalculateBezierPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t) {
			float r = 1 - t;
			return r * r * p0 + 2 * t * r * p1 + t * t * p2;
		}
	}
}
