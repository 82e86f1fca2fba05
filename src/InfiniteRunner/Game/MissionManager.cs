// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using System;
using UnityEngine;

namespace InfiniteRunner.Game
{
    public class MissionManager : MonoBehaviour
    {
        public static MissionManager instance;
        public event Action<MissionType> OnMissionComplete;
    }
}
