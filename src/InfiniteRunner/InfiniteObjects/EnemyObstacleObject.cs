/*
 * An enemy goon that waits at its spot until the player comes within a set squared distance, then
 * drives along world z, can slide sideways toward the player, and fires one laser shot when close
 * enough. When attacks bring its health to zero it adds to the score, disables its collider and
 * flies off spinning, then explodes once it is more than 9 units from the player's lane on world
 * x. After 0.2 seconds it is deactivated and its state is reset for reuse. The animation methods
 * drive either legacy Animation clips or a Mecanim Animator, chosen by useMecanim. The GameManager
 * pause event stops both the movement logic and the animation speed.
 */
using UnityEngine;
using System;
using InfiniteRunner.Game;
using InfiniteRunner.InfiniteGenerator;
using InfiniteRunner.Player;
namespace InfiniteRunner.InfiniteObjects
{
	public class EnemyObstacleObject : ObstacleObject
	{
		/// <summary>
		/// The motor sound starts only while the goon is less than this many units from the world
		/// origin, not from the player.
		/// </summary>
		private const float soundK = 60f;
		public string runAnimationName = "Run";
		public string runJumpAnimationName = "RunJump";
		public string runSlideAnimationName = "RunSlide";
		public string runRightStrafeAnimationName = "RunRightStrafe";
		public string runLeftStrafeAnimationName = "RunLeftStrafe";
		public string attackAnimationName = "Attack";
		public string backwardDeathAnimationName = "BackwardDeath";
		public string forwardDeathAnimationName = "ForwardDeath";
		public string idleAnimationName = "Idle";
		/// <summary>
		/// SetRunSpeed lerps between slowRunSpeed and fastRunSpeed; runTransitionTime is the
		/// crossfade time used by Run.
		/// </summary>
		public float slowRunSpeed = 1f;
		public float fastRunSpeed = 1f;
		public float runTransitionTime = 1f;
		public GoonType goonType;
		/// <summary>
		/// This is squared, so 400 means the goon starts moving when the player is within 20 units;
		/// a value of 0 makes Orient start it moving at once.
		/// </summary>
		public float startMoveSquaredDistance;
		public float forwardSpeed;
		public float horizontalSpeed;
		public bool moveTowardsPlayer;
		public bool lookAtPlayer;
		public Animation thisAnimation;
		public Animator thisAnimator;
		public ParticleSystem shotParticles;
		public bool useMecanim;
		public GameObject laserPrefab;
		public GameObject laserSourceFlare;
		private float laserSourceFlarebrightness;
		public GoonBehaviour behaviour;
		/// <summary>
		/// This is a squared-distance threshold: the single shot fires on the first moving frame
		/// where the squared distance to the player is below it.
		/// </summary>
		public float lastSquareMagnitudeShoot;
		public GameObject dropGameObject;
		public bool flipOnDestruction = true;
		private bool hasShot;
		private bool moving;
		private bool paused;
		private float yAngle;
		/// <summary>
		/// Holds the previous frame's squared distance to the player. Orient sets it to infinity so
		/// the first comparison can never count as moving away.
		/// </summary>
		private float lastSquareMagnitude;
		private Rigidbody thisRigidbody;
		private Transform playerTransform;
		private Vector3 startingPosition;
		private AudioSource motorSound;
		private float maxMotorVolume;
		private Vector3 velocity;
		private bool playFlipDestroy;
		/// <summary>
		/// The *Start vectors keep the base launch velocity and spin; the working copies get their
		/// x or z sign flipped for each kill.
		/// </summary>
		private Vector3 destroyedDirectionStart = new Vector3 (10f, 6f, 40f);
		private Vector3 destroyedDirection = new Vector3 (10f, 6f, 40f);
		private Vector3 destroyedRotationStart = new Vector3 (200f, 30f, 80f);
		private Vector3 destroyedRotation = new Vector3 (200f, 30f, 80f);
		private SlotPosition currentSlotPosition;
		private float timeMoving;
		/// <summary>
		/// While this is positive, Update only counts it down, and then calls
		/// CollidableDeactivation when it reaches zero.
		/// </summary>
		private float disappearTimer;

		/// <summary>
		/// CollidableDeactivation resets this to 1, or to 2 for YellowFat, so that type takes two
		/// attacks of power 1.
		/// </summary>
		public int health = 1;

		/// <summary>
		/// Sets up legacy clips by layer: run and idle loop on layer 0, the action clips on layer 1
		/// override them, and the death clips on layer 2 override both. Unlike the others, run and
		/// idle are used without an empty-name check.
		/// </summary>
		public override void Init ()
		{
			base.Init ();
			if (thisAnimation != null) {
				thisAnimation [runAnimationName].wrapMode = WrapMode.Loop;
				thisAnimation [runAnimationName].layer = 0;
				thisAnimation [runAnimationName].speed = 2f;
				if (!string.IsNullOrEmpty (runRightStrafeAnimationName)) {
					thisAnimation [runRightStrafeAnimationName].wrapMode = WrapMode.Once;
					thisAnimation [runRightStrafeAnimationName].layer = 1;
					thisAnimation [runRightStrafeAnimationName].speed = 2f;
				}
				if (!string.IsNullOrEmpty (runLeftStrafeAnimationName)) {
					thisAnimation [runLeftStrafeAnimationName].wrapMode = WrapMode.Once;
					thisAnimation [runLeftStrafeAnimationName].layer = 1;
					thisAnimation [runLeftStrafeAnimationName].speed = 2f;
				}
				if (!string.IsNullOrEmpty (runJumpAnimationName)) {
					thisAnimation [runJumpAnimationName].wrapMode = WrapMode.ClampForever;
					thisAnimation [runJumpAnimationName].layer = 1;
				}
				if (!string.IsNullOrEmpty (runSlideAnimationName)) {
					thisAnimation [runSlideAnimationName].wrapMode = WrapMode.ClampForever;
					thisAnimation [runSlideAnimationName].layer = 1;
				}
				if (!string.IsNullOrEmpty (attackAnimationName)) {
					thisAnimation [attackAnimationName].wrapMode = WrapMode.Once;
					thisAnimation [attackAnimationName].layer = 1;
				}
				if (!string.IsNullOrEmpty (backwardDeathAnimationName)) {
					thisAnimation [backwardDeathAnimationName].wrapMode = WrapMode.ClampForever;
					thisAnimation [backwardDeathAnimationName].layer = 2;
				}
				if (!string.IsNullOrEmpty (forwardDeathAnimationName)) {
					thisAnimation [forwardDeathAnimationName].wrapMode = WrapMode.ClampForever;
					thisAnimation [forwardDeathAnimationName].layer = 2;
				}
				thisAnimation [idleAnimationName].wrapMode = WrapMode.Loop;
				thisAnimation [idleAnimationName].layer = 0;
			}
			hasShot = false;
			if (laserSourceFlare != null) {
				laserSourceFlare.SetActive (false);
			}
		}

		/// <summary>
		/// The component starts disabled, so Update and FixedUpdate do not run until
		/// UpdatePlayerTransform has a player transform to use. It is then enabled again on every
		/// player spawn.
		/// </summary>
		public override void Start ()
		{
			base.Start ();
			startingPosition = transform.localPosition;
			thisRigidbody = GetComponent<Rigidbody> ();
			enabled = false;
			if (laserSourceFlare != null) {
				laserSourceFlare.SetActive (false);
			}
			if (PlayerController.instance != null) {
				UpdatePlayerTransform ();
			}
			GameManager.instance.OnPlayerSpawn += UpdatePlayerTransform;
		}

		/// <summary>
		/// The pause subscription added here is removed in CollidableDeactivation, which keeps one
		/// handler per activation.
		/// </summary>
		public override void Activate ()
		{
			base.Activate ();
			hasShot = false;
			GameManager.instance.OnPauseGame += GamePaused;

			if (laserSourceFlare != null) {
				laserSourceFlare.SetActive (false);
			}
			playFlipDestroy = false;
		}

		private void UpdatePlayerTransform ()
		{
			// Update reads playerTransform without a null check, so enabling the component only
			// after this assignment keeps it from running without a player.
			playerTransform = PlayerController.instance.transform;
			enabled = true;
		}

		void OnEnable ()
		{
			// Clearing moving makes a re-enabled goon wait for the start distance again instead of
			// carrying over old motion.
			velocity = Vector3.zero;
			if (moving) {
				moving = false;
			}
		}

		public override void Orient (PlatformObject parent, Vector3 position, Quaternion rotation)
		{
			base.Orient (parent, position, rotation);
			collideWithPlayer = true;
			// yAngle is cached here so Update can choose which world axis is sideways for this
			// placement.
			moving = startMoveSquaredDistance == 0f;
			lastSquareMagnitude = float.PositiveInfinity;
			yAngle = thisTransform.eulerAngles.y;
		}

		/// <summary>
		/// Subtracts the attack power, and at zero or below runs the kill sequence once: score,
		/// sound, launch direction, defeat notice and optional drop. Goon types not listed in the
		/// switch score 0.
		/// </summary>
		public override void ObstacleAttacked (int attackPower)
		{
			health -= attackPower;

			if (health <= 0) {
				int scoreValue = 0;

				switch (goonType) {
				case GoonType.blueSlim:
					scoreValue = 1000;
					break;
				case GoonType.YellowFat:
					scoreValue = 2000;
					break;
				case GoonType.tank:
					scoreValue = 3000;
					break;
				case GoonType.newsVan:
					scoreValue = 500;
					break;
				case GoonType.billboard:
					scoreValue = 250;
					break;
				}

				// Any exception from the score popup is ignored, so the score is still added and
				// the kill still finishes.
				try {
					KillScoreGUI.Instance.ShowScore (scoreValue);
				} catch (Exception) {

				}

				DataManager.instance.AddToGoonScore (scoreValue);


				// Range(0f, 1f) above 0.7 gives the hit sound about a 30% chance.
				if (UnityEngine.Random.Range (0f, 1f) > 0.7f) {
					AudioManagerInGame.instance.PlaySoundEffect (SoundEffects.GoonsHitSFX);
				}

				
				// With the collider off the flying wreck can't trigger again, and playFlipDestroy
				// hands its motion over to Update and FixedUpdate.
				GetComponent<Collider> ().enabled = false;
				playFlipDestroy = true;


				// The lateral axis is the cross product of the move direction with down. The
				// player's lane point is its position for Center, plus 4.6 lateral units for Left,
				// and minus 4.6 otherwise. The dot product of the offset measures which side of
				// that lane point the goon is on.
				Vector3 lateralDirection = Vector3.Cross (InfiniteObjectGenerator.instance.GetMoveDirection (), Vector3.down);
				Vector3 playerPosition = PlayerController.instance.GetCurrentSlotPosition () == SlotPosition.Center ? PlayerController.instance.gameObject.transform.position : 
					PlayerController.instance.GetCurrentSlotPosition () == SlotPosition.Left ? PlayerController.instance.gameObject.transform.position + lateralDirection * 4.6f : PlayerController.instance.gameObject.transform.position - lateralDirection * 4.6f;
				Vector3 offsetFromPlayerSlot = transform.position - playerPosition;

				float dotProduct = Vector3.Dot (offsetFromPlayerSlot, lateralDirection);

				// Beyond 2 units on the negative side it always flips the other way. Within ±2
				// units it is a coin toss, because the integer Range(0, 2) returns 0 or 1. Beyond
				// +2 units the start signs are used.
				destroyedDirection.x = destroyedDirectionStart.x;
				// Restoring the start signs first keeps a flip from an earlier kill of this reused
				// object from carrying over.
				destroyedRotation.z = destroyedRotationStart.z;
				if (dotProduct < -2f) {
					destroyedDirection.x = -destroyedDirectionStart.x;
					destroyedRotation.z = -destroyedRotationStart.z;
				} else if (dotProduct < 2f) {
					if (UnityEngine.Random.Range (0, 2) > 0) {
						destroyedDirection.x = -destroyedDirectionStart.x;
						destroyedRotation.z = -destroyedRotationStart.z;
					}
				} 


				GameManager.instance.OpponentDefeated (goonType);


				if (dropGameObject != null) {
					// The drop is parented like the goon so it stays with the same platform.
					GameObject drop = Instantiate (dropGameObject, transform.position, Quaternion.identity);
					drop.transform.parent = transform.parent;
				}
			}
		}

		/// <summary>
		/// Runs in a fixed order: the disappear countdown, then the death flight, then driving,
		/// then waiting to start. base.Update runs every frame, even while paused.
		/// </summary>
		public void Update ()
		{
			if (!paused) {
				if (disappearTimer > 0f) {
					disappearTimer -= Time.deltaTime;
					if (disappearTimer <= 0f) {
						CollidableDeactivation ();
					}
				} else {
					if (playFlipDestroy) {
						Vector3 lateralDirection = Vector3.Cross (InfiniteObjectGenerator.instance.GetMoveDirection (), Vector3.down);
						Vector3 playerPosition = PlayerController.instance.GetCurrentSlotPosition () == SlotPosition.Center ? PlayerController.instance.gameObject.transform.position : 
							PlayerController.instance.GetCurrentSlotPosition () == SlotPosition.Left ? PlayerController.instance.gameObject.transform.position + lateralDirection * 4.6f : PlayerController.instance.gameObject.transform.position - lateralDirection * 4.6f;
						Vector3 offsetFromPlayerSlot = transform.position - playerPosition;
						// Only world x is tested, so a wreck 10 units to the side explodes. With
						// flipOnDestruction off it explodes on the first frame after the kill.
						if (offsetFromPlayerSlot.x > 9.0f || offsetFromPlayerSlot.x < -9.0f || !flipOnDestruction) {
							playFlipDestroy = false;
							disappearTimer = 0.2f;
							GameObject go = Instantiate (explosion, transform.position, Quaternion.identity);
							go.transform.parent = transform.parent;
							AudioManagerInGame.instance.PlaySoundEffect (SoundEffects.ExplosionGoonsSFX);
						} 
					} 
					else {
						if (moving) {
							float distanceFromOrigin = transform.position.magnitude;
							if (distanceFromOrigin < soundK) {
								if (motorSound == null || !motorSound.isPlaying) {
									// The sound is started again whenever the previous clip has
									// stopped, as long as the goon stays in range.
									motorSound = AudioManagerInGame.instance.PlaySoundEffect (SoundEffects.GoonDriving);
								}
							}
							if (moveTowardsPlayer) {
								Vector3 nextPosition = thisTransform.position;
								// A yaw of 0 or 180 means the goon faces along z, so it steers on
								// x; a yaw of 90 leaves 90, so it steers on z. The step is at most
								// horizontalSpeed per frame and is not scaled by Time.deltaTime.
								if (yAngle % 180 < 0.01f) {
									nextPosition.x = Mathf.MoveTowards (thisTransform.position.x, playerTransform.position.x, horizontalSpeed);
								} else {
									nextPosition.z = Mathf.MoveTowards (thisTransform.position.z, playerTransform.position.z, horizontalSpeed);
								}
								thisTransform.position = nextPosition;
							}
							// This squared distance is used by both the pass-by stop and the shot
							// trigger.
							float squareMagnitude = Vector3.SqrMagnitude (thisTransform.position - playerTransform.position);
							if (lookAtPlayer) {
								// The distance grows once the goon has passed the player. Clearing
								// collideWithPlayer as well stops the waiting branch from starting
								// it again.
								if (squareMagnitude > lastSquareMagnitude) {
									moving = false;
									collideWithPlayer = false;
								}
								lastSquareMagnitude = squareMagnitude;
								thisTransform.LookAt (playerTransform);
							}
						timeMoving += Time.deltaTime;
						if (behaviour == GoonBehaviour.driveStraightAndShoot || behaviour == GoonBehaviour.trackPlayerAndShoot) {

							// hasShot is cleared in Init, Activate and CollidableDeactivation, so
							// this fires at most once per activation.
							if (squareMagnitude < (lastSquareMagnitudeShoot) && timeMoving>0.0f) {

								if (!hasShot) {
									hasShot = true;
									if (laserSourceFlare != null) {
										laserSourceFlare.SetActive (true);
										// The brightness starts at 3 and Update subtracts 6 per
										// second, so the flare is hidden after about half a
										// second.
										laserSourceFlarebrightness = 3.0f;
									}
									
									GameObject laserBullet = Instantiate (laserPrefab);
									//this is here because if not the rotation in the euler angles is affected
									Vector3 tempRotation = laserBullet.transform.localRotation.eulerAngles;
									laserBullet.transform.parent = transform.parent;
									laserBullet.transform.localRotation = Quaternion.Euler (tempRotation);
									// The bullet spawns 9 units from the flare (the goon itself when it has
									// none) against the move direction, or 4 units for the news van.
									Transform laserSource = laserSourceFlare != null ? laserSourceFlare.transform : transform;
									laserBullet.transform.position = laserSource.position + InfiniteObjectGenerator.instance.GetMoveDirection () * (-9f);
									if (goonType == GoonType.newsVan) {
										laserBullet.transform.position = laserSource.position + InfiniteObjectGenerator.instance.GetMoveDirection () * (-4f);
									}
									if (shotParticles != null) {
										shotParticles.Play ();
									}
									// The laser is given the generator's move direction as its
									// direction.
									laserBullet.GetComponent<laserBulletScript> ().direction = InfiniteObjectGenerator.instance.GetMoveDirection ();
									Attack ();

									if (goonType == GoonType.tank) {
										AudioManagerInGame.instance.PlaySoundEffect (SoundEffects.TankShell);
									} else {
										AudioManagerInGame.instance.PlaySoundEffect (SoundEffects.laserShot);
									}
								}
						
							}
							if (laserSourceFlarebrightness > 0) {
								laserSourceFlarebrightness -= Time.deltaTime * 6;
							} else {
								if (laserSourceFlare != null && laserSourceFlare.gameObject.activeSelf) {
									laserSourceFlare.gameObject.SetActive (false);
								}
							}
						
						}

							// Plain drivers never show the flare.
							if (behaviour == GoonBehaviour.driveStraight && laserSourceFlare != null) {
								laserSourceFlare.SetActive (false);
								
							}
						} else {
							// With velocity zeroed, FixedUpdate translates nothing. Only a goon
							// still able to collide starts moving, so one stopped after passing or
							// touching the player stays put.
							velocity = Vector3.zero;
							if (collideWithPlayer && Vector3.SqrMagnitude (thisTransform.position - playerTransform.position) < startMoveSquaredDistance) {
								moving = true;
							}
						}
					}
				}
			}
			base.Update ();
		}
		
		/// <summary>
		/// While flying off, the first child spins at destroyedRotation degrees per second in world
		/// space and the goon moves at destroyedDirection units per second. While driving, velocity
		/// is world z times forwardSpeed. Otherwise it keeps the last velocity, which Update and
		/// OnTriggerEnter set to zero.
		/// </summary>
		public void FixedUpdate ()
		{
			if (!paused) {
			

			if (playFlipDestroy) {
				transform.GetChild (0).Rotate (Time.deltaTime * destroyedRotation, Space.World);
				velocity = destroyedDirection;
			} else {
				if (moving) {
					velocity.x = 0f;
					velocity.y = 0f;
					velocity.z = forwardSpeed;
				}
			}
			transform.Translate (Time.deltaTime * velocity, Space.World);
			}
		}

		/// <summary>
		/// Only goons that steer toward the player stop on contact with the player layer;
		/// collideWithPlayer false keeps them from starting again.
		/// </summary>
		public override void OnTriggerEnter (Collider other)
		{
			base.OnTriggerEnter (other);
			if (other.gameObject.layer == playerLayer && moveTowardsPlayer) {
				moving = false;
				collideWithPlayer = false;
				velocity = Vector3.zero;
			}
		}

		/// <summary>
		/// Resets everything the kill and the drive changed so the object can be reused. This
		/// includes health, the spun child back to a 180-degree yaw, the collider, the shot flag,
		/// the motor sound and the pause subscription.
		/// </summary>
		public override void CollidableDeactivation ()
		{
			base.CollidableDeactivation ();
			moving = false;
			velocity = Vector3.zero;
			GameManager.instance.OnPauseGame -= GamePaused;

			health = 1;
			if (goonType == GoonType.YellowFat) {
				health = 2;
			}

			transform.GetChild (0).localRotation = Quaternion.Euler (new Vector3 (0, 180f, 0));
			playFlipDestroy = false;
			
			GetComponent<Collider> ().enabled = true;
			hasShot = false;
			if (motorSound != null) {
				motorSound.Stop ();
			}
		}

		public void Run ()
		{
			if (!useMecanim) {
				// StopAll fades every other clip out; in Mecanim mode this call does nothing.
				thisAnimation.CrossFade (runAnimationName, runTransitionTime, PlayMode.StopAll);
			}
		}

		/// <summary>
		/// Mecanim gets the raw speed as the "Speed" float, and t is ignored. Legacy mode uses only
		/// t: with slow 1, fast 2 and t 0.5 the run clip plays at 1.5.
		/// </summary>
		public void SetRunSpeed (float speed, float t)
		{
			if (useMecanim) {
				thisAnimator.SetFloat ("Speed", speed);
			} else {
				thisAnimation [runAnimationName].speed = Mathf.Lerp (slowRunSpeed, fastRunSpeed, t);
			}
		}

		/// <summary>
		/// In Mecanim mode the clip names double as bool parameter names. They are only set true
		/// here, and ResetValues clears them.
		/// </summary>
		public void Strafe (bool right)
		{
			if (useMecanim) {
				if (right) {
					thisAnimator.SetBool (runRightStrafeAnimationName, true);
				} else {
					thisAnimator.SetBool (runLeftStrafeAnimationName, true);
				}
			} else {
				if (right) {
					thisAnimation.CrossFade (runRightStrafeAnimationName, 0.05f);
				} else {
					thisAnimation.CrossFade (runLeftStrafeAnimationName, 0.05f);
				}
			}
		}

		public void Jump ()
		{
			if (useMecanim) {
				thisAnimator.SetBool (runJumpAnimationName, true);
			} else {
				thisAnimation.CrossFade (runJumpAnimationName, 0.1f);
			}
		}

		public void Slide ()
		{
			if (useMecanim) {
				thisAnimator.SetBool (runSlideAnimationName, true);
			} else {
				thisAnimation.CrossFade (runSlideAnimationName);
			}
		}

		public void Attack ()
		{
			if (useMecanim) {
				thisAnimator.SetBool (attackAnimationName, true);
			} else if (attackAnimationName != null && attackAnimationName.Length > 0) {
				thisAnimation.CrossFade (attackAnimationName, 0.1f);
			}
		}

		public void Idle ()
		{
			// When no Animation was assigned it is fetched on first use, and the idle clip is set
			// to loop.
			if (!useMecanim) {
				if (thisAnimation == null) {
					thisAnimation = GetComponent<Animation> ();
					thisAnimation [idleAnimationName].wrapMode = WrapMode.Loop;
				}
				thisAnimation.Play (idleAnimationName);
			}
		}

		/// <summary>
		/// The run clip is stopped first so the forward death clip is not blended with it.
		/// </summary>
		public void Die ()
		{
			if (!useMecanim) {
				thisAnimation.Stop (runAnimationName);
			}
			if (useMecanim) {
				thisAnimator.SetBool (forwardDeathAnimationName, true);
			} else {
				thisAnimation.Play (forwardDeathAnimationName);
			}
		}

		public void ResetValues ()
		{
			// Clears every Mecanim action bool and the speed. Legacy mode just plays idle.
			if (useMecanim) {
				thisAnimator.SetFloat ("Speed", 0f);
				thisAnimator.SetBool (runJumpAnimationName, false);
				thisAnimator.SetBool (runSlideAnimationName, false);
				thisAnimator.SetBool (attackAnimationName, false);
				thisAnimator.SetBool (runRightStrafeAnimationName, false);
				thisAnimator.SetBool (runLeftStrafeAnimationName, false);
			} else {
				thisAnimation.Play (idleAnimationName);
			}
		}

		/// <summary>
		/// On resume every legacy clip's speed is set to 1, replacing the speed of 2 from Init and
		/// any value from SetRunSpeed.
		/// </summary>
		public void GamePaused(bool ispaused)
		{
			float speed = ispaused ?  0 :1;
			paused = ispaused;

			if (useMecanim) {
				thisAnimator.speed = speed;
			} else if (thisAnimation != null) {
				foreach (AnimationState state in thisAnimation) {
					state.speed = speed;
				}
			}
		}
		
	}
}
