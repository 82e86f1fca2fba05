// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using System;
using UnityEngine;

namespace InfiniteRunner.InfiniteObjects
{
    public enum PlatformSlope { None }
    public enum GoonType { blueSlim, YellowFat, tank, newsVan, billboard }
    public enum GoonBehaviour { driveStraight, driveStraightAndShoot, trackPlayerAndShoot }
    public enum BossBehaviour { justDrive, shootOil, spawnBots, shootbackAfterDistance }

    public class InfiniteObject : MonoBehaviour { }

    public class PlatformObject : InfiniteObject
    {
        public bool rightTurn;
        public bool leftTurn;
        public PlatformSlope slope;
        public event Action OnPlatformDeactivation;
        public virtual void Init() { }
    }

    public class ObstacleObject : InfiniteObject
    {
        protected Transform thisTransform;
        protected bool collideWithPlayer;
        protected int playerLayer;
        protected int platformLayer;
        protected GameObject explosion;
        public virtual void Init() { }
        public virtual void Start() { }
        public virtual void Activate() { }
        public virtual void Orient(PlatformObject parent, Vector3 position, Quaternion rotation) { }
        public virtual void ObstacleAttacked(int attackPower) { }
        public virtual void OnTriggerEnter(Collider other) { }
        public virtual void CollidableDeactivation() { }
        public void Update() { }
    }
}
