using System;
using UnityEngine;

namespace InfiniteRunner.Game
{
	/// <summary>
	/// Where a completed mission is announced; SocialManager records the expert ones as achievements.
	/// </summary>
	public class MissionManager : MonoBehaviour
	{
		public static MissionManager instance;
		public event Action<MissionType> OnMissionComplete;

		public void Awake()
		{
			instance = this;
		}
	}
}
