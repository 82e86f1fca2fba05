/*
 * Copies the configured lightmap index and scale-offset onto the target renderer when this
 * component awakes.
 */
using UnityEngine;


namespace InfiniteRunner.Game
{
    public class LightIndexApplier : MonoBehaviour
    {
        public Renderer target;
        public Vector4 offsetScale;
        public int lightmapIndex;

        void Awake()
        {
            target.lightmapIndex = lightmapIndex;
            target.lightmapScaleOffset = offsetScale;
        }
    }
}
