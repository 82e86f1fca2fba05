// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using UnityEngine;
using InfiniteRunner.InfiniteObjects;

namespace InfiniteRunner.InfiniteGenerator
{
    public enum ObjectLocation { Center, Left, Right }

    public class InfiniteObjectGenerator : MonoBehaviour
    {
        public static InfiniteObjectGenerator instance;
        public Vector3 GetMoveDirection() { throw null; }
    }

    public class InfiniteObjectHistory : MonoBehaviour
    {
        public static InfiniteObjectHistory instance;
        public InfiniteObject GetTopInfiniteObject(ObjectLocation location, bool isSceneObject) { throw null; }
        public PlatformObject GetBottomPlatformObjectSpawned(ObjectLocation location) { throw null; }
    }

    public class DistanceValueList
    {
        public void Init() { }
        public float GetValue(float distance) { throw null; }
    }
}
