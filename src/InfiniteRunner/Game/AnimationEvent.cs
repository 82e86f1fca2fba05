/*
 * Starts the in-game mission panel's hide coroutine when an animation event fires.
 */
using UnityEngine;

namespace InfiniteRunner.Game
{
    public class AnimationEvent : MonoBehaviour
    {
        public void AnimationComplete()
        {
            StartCoroutine(GUIManagerInGame.instance.InGameMissionPanelHidden());
        }
    }
}
