// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using UnityEngine;

namespace InfiniteRunner.Player
{
    public enum SlotPosition { Left, Center, Middle, Right }

    public class PlayerController : MonoBehaviour
    {
        public static PlayerController instance;
        public void InBlockTurnTrigger(bool inTrigger) { }
        public float getPlayerSpeed() { throw null; }
        public SlotPosition GetCurrentSlotPosition() { throw null; }
        public SlotPosition getCurrentSlotPosition() { throw null; }
    }

    public class PlayerAnimation : MonoBehaviour { }

    public class CameraController : MonoBehaviour
    {
        public static CameraController instance;
        public void StartIntroAnim(bool value) { }
    }
}
