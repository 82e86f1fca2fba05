using System;
using UnityEngine;
using InfiniteRunner.InfiniteObjects;

namespace InfiniteRunner.InfiniteGenerator
{
	public enum ObjectLocation { Center, Left, Right }

	/// <summary>
	/// The track's generator: the run goes along this object's forward direction.
	/// </summary>
	public class InfiniteObjectGenerator : MonoBehaviour
	{
		public static InfiniteObjectGenerator instance;

		public void Awake()
		{
			instance = this;
		}

		public Vector3 GetMoveDirection()
		{
			return transform.forward;
		}
	}

	/// <summary>
	/// The objects spawned so far, oldest first: the children of this object's child named after each
	/// location ("Center", "Left", "Right"), platforms and scene objects alike.
	/// </summary>
	public class InfiniteObjectHistory : MonoBehaviour
	{
		public static InfiniteObjectHistory instance;

		public void Awake()
		{
			instance = this;
		}

		InfiniteObject[] GetSpawned(ObjectLocation location)
		{
			return transform.FindChild(location.ToString()).gameObject.GetComponentsInChildren<InfiniteObject>();
		}

		/// <summary>
		/// The newest platform (or, with isSceneObject, the newest scene object) at the location.
		/// </summary>
		public InfiniteObject GetTopInfiniteObject(ObjectLocation location, bool isSceneObject)
		{
			InfiniteObject top = null;
			foreach (InfiniteObject infiniteObject in GetSpawned(location))
			{
				if ((infiniteObject is PlatformObject) != isSceneObject) top = infiniteObject;
			}
			return top;
		}

		public PlatformObject GetBottomPlatformObjectSpawned(ObjectLocation location)
		{
			foreach (InfiniteObject infiniteObject in GetSpawned(location))
			{
				if (infiniteObject is PlatformObject) return (PlatformObject)infiniteObject;
			}
			return null;
		}
	}

	/// <summary>
	/// A value that changes with the distance run: points (x = distance, y = value) joined by
	/// straight lines; before the first point and after the last the end value holds.
	/// </summary>
	[Serializable]
	public class DistanceValueList
	{
		public Vector2[] points = new Vector2[0];

		public void Init()
		{
			Array.Sort(points, (a, b) => a.x.CompareTo(b.x));
		}

		public float GetValue(float distance)
		{
			for (int i = 0; i < points.Length; i++)
			{
				if (points[i].x > distance)
				{
					if (i == 0) return points[0].y;
					return points[i - 1].y + (points[i].y - points[i - 1].y) * (distance - points[i - 1].x) / (points[i].x - points[i - 1].x);
				}
			}
			return points.Length > 0 ? points[points.Length - 1].y : 0;
		}
	}
}
