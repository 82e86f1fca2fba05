using System;
using UnityEngine;
using InfiniteRunner.Game;
using InfiniteRunner.InfiniteGenerator;
using InfiniteRunner.Player;

namespace InfiniteRunner.InfiniteObjects
{
	public enum PlatformSlope { None }
	public enum GoonType { blueSlim, YellowFat, tank, newsVan, billboard }
	public enum GoonBehaviour { driveStraight, driveStraightAndShoot, trackPlayerAndShoot }
	public enum BossBehaviour { justDrive, shootOil, spawnBots, shootbackAfterDistance }

	/// <summary>
	/// Anything placed along the track.
	/// </summary>
	public class InfiniteObject : MonoBehaviour { }

	/// <summary>
	/// A piece of track. Objects standing on it listen to OnPlatformDeactivation, raised once when the
	/// platform is deactivated.
	/// </summary>
	public class PlatformObject : InfiniteObject
	{
		public bool rightTurn;
		public bool leftTurn;
		public PlatformSlope slope;
		public event Action OnPlatformDeactivation;

		public void Awake()
		{
			Init();
		}

		// Called once when this object is spawned
		public virtual void Init() { }

		public void OnDisable()
		{
			Action handlers = OnPlatformDeactivation;
			OnPlatformDeactivation = null;
			if (handlers != null) handlers();
		}
	}

	/// <summary>
	/// An obstacle on a platform: once started it is oriented on its platform and activated; touching
	/// the player while collideWithPlayer crashes the run; it is deactivated with its platform or
	/// when it is left behind the player.
	/// </summary>
	public class ObstacleObject : InfiniteObject
	{
		// How far behind the player an obstacle is left before it is deactivated.
		const float behindPlayerDistance = 30f;

		protected Transform thisTransform;
		protected bool collideWithPlayer;
		protected int playerLayer;
		protected int platformLayer;
		protected GameObject explosion;

		public void Awake()
		{
			Init();
		}

		// Called once when this object is spawned
		public virtual void Init()
		{
			thisTransform = transform;
			playerLayer = LayerMask.NameToLayer("Player");
			platformLayer = 1 << LayerMask.NameToLayer("Platform");
			explosion = (GameObject)Resources.Load("Explosion", typeof(GameObject));
		}

		public virtual void Start()
		{
			Orient(thisTransform.parent == null ? null : thisTransform.parent.GetComponent<PlatformObject>(), thisTransform.position, thisTransform.rotation);
			Activate();
		}

		public virtual void Activate()
		{
			gameObject.SetActive(true);
		}

		public virtual void Orient(PlatformObject parent, Vector3 position, Quaternion rotation)
		{
			if (parent != null)
			{
				thisTransform.parent = parent.transform;
				parent.OnPlatformDeactivation += CollidableDeactivation;
			}
			thisTransform.position = position;
			thisTransform.rotation = rotation;
			collideWithPlayer = true;
		}

		// A plain obstacle takes no damage.
		public virtual void ObstacleAttacked(int attackPower) { }

		public virtual void OnTriggerEnter(Collider other)
		{
			if (collideWithPlayer && other.gameObject.layer == playerLayer)
			{
				collideWithPlayer = false;
				GameManager.instance.PlayerCrashed();
			}
		}

		public virtual void CollidableDeactivation()
		{
			collideWithPlayer = false;
			gameObject.SetActive(false);
		}

		public void Update()
		{
			if (Vector3.Dot(thisTransform.position - PlayerController.instance.transform.position, InfiniteObjectGenerator.instance.GetMoveDirection()) < -behindPlayerDistance)
			{
				CollidableDeactivation();
			}
		}
	}
}
