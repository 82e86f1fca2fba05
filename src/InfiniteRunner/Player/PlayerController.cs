using System.Collections.Generic;
using UnityEngine;
using InfiniteRunner.Game;
using InfiniteRunner.InfiniteGenerator;
using InfiniteRunner.InfiniteObjects;

namespace InfiniteRunner.Player
{
	public enum SlotPosition { Left, Center, Right }

	/// <summary>
	/// The rider: while running it goes speed units a second along the track's move direction, and a
	/// horizontal swipe (not while paused) moves it one lane (4.6 units) left or right, except inside a
	/// block-turn zone. Its weapon (the power-up it owns: the laser, else the rocket's missile) fires
	/// once a second at the nearest enemy ahead while one is in range.
	/// </summary>
	public class PlayerController : MonoBehaviour
	{
		const float laneWidth = 4.6f;
		const float swipeLength = 40f;
		const float fireInterval = 1f;
		const float fireRange = 50f;
		const float shotSpeed = 40f;
		const float hitDistance = 2f;
		// A spider digger arm's 0.99 health takes three hits from a level 1 weapon.
		const float armHitPower = 0.33f;

		// A shot in flight and what it flies at: an enemy, or the spider digger's arm by lane.
		class Shot
		{
			public MonoBehaviour bullet;
			public ObstacleObject enemy;
			public int arm;
			public int power;
		}

		public static PlayerController instance;
		public float speed = 20f;
		[HideInInspector]
		public float distance;
		[HideInInspector]
		public bool running;
		public laserBulletScript laserPrefab;
		public missileBulletScript missilePrefab;

		private int lane;
		private bool turnBlocked;
		private float touchStartX;
		private Vector3 startPosition;
		private float fireTimer;
		private List<Shot> shots = new List<Shot>();

		/// <summary>
		/// The first rider keeps the instance; copies made of the character prefab (the outro's) do not
		/// take it over.
		/// </summary>
		public void Awake()
		{
			if (instance == null) instance = this;
			startPosition = transform.position;
		}

		public void Update()
		{
			if (!running || Time.timeScale == 0) return;
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began) touchStartX = touch.position.x;
				else if (touch.phase == TouchPhase.Ended && !turnBlocked && Mathf.Abs(touch.position.x - touchStartX) > swipeLength)
					lane = Mathf.Clamp(lane + (touch.position.x > touchStartX ? 1 : -1), -1, 1);
			}
			distance += speed * Time.deltaTime;
			Vector3 moveDirection = InfiniteObjectGenerator.instance.GetMoveDirection();
			transform.position = startPosition + moveDirection * distance + Vector3.Cross(moveDirection, Vector3.down) * (lane * laneWidth);
			UpdateWeapon(moveDirection);
		}

		/// <summary>
		/// Fires, and follows the shots: one that reaches its target attacks it and is destroyed; one
		/// whose target has gone (deactivated, killed, arm down) flies at the next target, or on.
		/// </summary>
		void UpdateWeapon(Vector3 moveDirection)
		{
			int power = DataManager.instance.GetCurrenCharacterPowerUpLevel(PowerUpTypes.Laser);
			bool laser = power > 0;
			if (!laser) power = DataManager.instance.GetCurrenCharacterPowerUpLevel(PowerUpTypes.Rocket);
			fireTimer -= Time.deltaTime;
			Shot shot = new Shot { power = power };
			if (power > 0 && fireTimer <= 0 && FindTarget(shot))
			{
				fireTimer = fireInterval;
				if (laser)
				{
					laserBulletScript bullet = Instantiate(laserPrefab, transform.position, transform.rotation);
					bullet.direction = moveDirection;
					bullet.speed = shotSpeed;
					shot.bullet = bullet;
				}
				else
				{
					missileBulletScript bullet = Instantiate(missilePrefab, transform.position, transform.rotation);
					bullet.direction = moveDirection;
					bullet.speed = shotSpeed;
					shot.bullet = bullet;
				}
				AudioManagerInGame.instance.PlaySoundEffect(laser ? SoundEffects.laserShot : SoundEffects.RocketLaunch);
				ReTarget(shot);
				shots.Add(shot);
			}
			foreach (Shot s in shots.ToArray())
			{
				if (s.bullet == null)
				{
					shots.Remove(s);
				}
				else if (!IsLive(s.enemy, s.arm))
				{
					FindTarget(s);
					ReTarget(s);
				}
				else if (Vector3.Distance(s.bullet.transform.position, Aim(s.enemy, s.arm).position) < hitDistance)
				{
					SpiderDiggerObstacleObject spider = s.enemy as SpiderDiggerObstacleObject;
					if (spider != null) spider.armHit(s.arm, armHitPower * s.power);
					else s.enemy.ObstacleAttacked(s.power);
					Destroy(s.bullet.gameObject);
					shots.Remove(s);
				}
			}
		}

		/// <summary>
		/// Sets the shot on the nearest live enemy ahead within range (none: null); for the spider
		/// digger, the arm facing the player's lane, else the first one standing.
		/// </summary>
		bool FindTarget(Shot shot)
		{
			float nearest = fireRange;
			shot.enemy = null;
			foreach (ObstacleObject enemy in FindObjectsOfType<ObstacleObject>())
			{
				float ahead = Vector3.Dot(enemy.transform.position - transform.position, InfiniteObjectGenerator.instance.GetMoveDirection());
				if (ahead <= 0 || ahead >= nearest) continue;
				foreach (int arm in new[] { lane, -1, 0, 1 })
				{
					if (!IsLive(enemy, arm)) continue;
					shot.enemy = enemy;
					shot.arm = arm;
					nearest = ahead;
					break;
				}
			}
			return shot.enemy != null;
		}

		// Goons and the boss turn their collider off when killed.
		static bool IsLive(ObstacleObject enemy, int arm)
		{
			SpiderDiggerObstacleObject spider = enemy as SpiderDiggerObstacleObject;
			return enemy != null && enemy.gameObject.activeInHierarchy && (spider != null ? spider.isArmTargettable(arm) : enemy.GetComponent<Collider>().enabled);
		}

		static Transform Aim(ObstacleObject enemy, int arm)
		{
			SpiderDiggerObstacleObject spider = enemy as SpiderDiggerObstacleObject;
			return spider != null ? spider.getArmTarget(arm) : enemy.transform;
		}

		static void ReTarget(Shot shot)
		{
			Transform target = shot.enemy == null ? null : Aim(shot.enemy, shot.arm);
			laserBulletScript laser = shot.bullet as laserBulletScript;
			if (laser != null) laser.reTarget(target);
			else ((missileBulletScript)shot.bullet).reTarget(target);
		}

		public void InBlockTurnTrigger(bool inTrigger)
		{
			turnBlocked = inTrigger;
		}

		public float getPlayerSpeed()
		{
			return running ? speed : 0;
		}

		public SlotPosition GetCurrentSlotPosition()
		{
			return (SlotPosition)(lane + 1);
		}
	}

	/// <summary>
	/// The rider's animation: the run clip while the rider runs, idle otherwise.
	/// </summary>
	public class PlayerAnimation : MonoBehaviour
	{
		public string runAnimationName = "Run";
		public string idleAnimationName = "Idle";
		private Animation thisAnimation;
		private PlayerController player;

		public void Start()
		{
			thisAnimation = GetComponent<Animation>();
			player = GetComponent<PlayerController>();
		}

		public void Update()
		{
			string clip = player.running ? runAnimationName : idleAnimationName;
			if (!thisAnimation.IsPlaying(clip)) thisAnimation.CrossFade(clip);
		}
	}

	/// <summary>
	/// The game camera: after the intro it follows the player at a fixed offset, easing into place
	/// when the intro animation is asked for, or at once.
	/// </summary>
	public class CameraController : MonoBehaviour
	{
		public static CameraController instance;
		public Vector3 offset = new Vector3(0, 6, -12);
		private bool following;
		private bool easing;

		public void Awake()
		{
			instance = this;
		}

		public void StartIntroAnim(bool animate)
		{
			following = true;
			easing = animate;
		}

		public void Update()
		{
			if (!following) return;
			Vector3 target = PlayerController.instance.transform.position + offset;
			transform.position = easing ? Vector3.Lerp(transform.position, target, Time.deltaTime * 4) : target;
		}
	}
}
