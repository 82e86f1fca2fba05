using UnityEngine;
using InfiniteRunner.InteractionScripts;
using InfiniteRunner.Helpers;
using InfiniteRunner.Player;
using InfiniteRunner.Game;
using InfiniteRunner.Audio;
using InfiniteRunner.Game.Scoring;

namespace InfiniteRunner.InfiniteObjects {
	/// <summary>
	/// Platform object that remembers the local positions of its children and can restore them
	/// </summary>

	public class oldScenarioObject : PlatformObject
	{
        private Vector3[] objectPositions;

        // Called once when this object is spawned, and we have a reference to it
        public override void Init()
        {
            base.Init();

            // Positions are stored by child index, so children must keep their order and count for
            // resetScenario to restore them.
            objectPositions = new Vector3[transform.childCount];

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                objectPositions[i] = child.localPosition;
            }
        }

        public void resetScenario()
        {
            // Captures the current layout if Init has not run, so the first reset leaves children
            // where they are.
            if (objectPositions == null)
            {
                objectPositions = new Vector3[transform.childCount];

                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform child = transform.GetChild(i);
                    objectPositions[i] = child.localPosition;
                }
            }
            // If children were added since capture, this indexes past the stored array and throws.
            for(int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                child.localPosition = objectPositions[i];
            }
        }
	}
} 
