/*
 * Tells the PlayerController singleton when a Player-layer collider is inside this trigger volume,
 * turning the flag on at entry and off at exit; colliders on other layers are ignored.
 */
using UnityEngine;

namespace InfiniteRunner.Player
{
    [RequireComponent(typeof (BoxCollider))]
    public class BlockTurnTrigger : MonoBehaviour
    {
        public void Start()
        {
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
            {
                PlayerController.instance.InBlockTurnTrigger(true);
            }
        }

        public void OnTriggerExit(Collider other)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
            {
                PlayerController.instance.InBlockTurnTrigger(false);
            }
        }
    }
}
