/*
 * Drives a boss that stays a set distance ahead of the player, swings the arm facing the player's
 * lane on a timer, and loses that arm when hits drain its health. Start caches the four Animation
 * components and keeps the component disabled until PlayerController supplies a transform, either
 * at once or through OnPlayerSpawn. Update fires attacks and starts movement once the player comes
 * close enough, while FixedUpdate adjusts speed to hold the gap and accrues attack time. When all
 * three arms are destroyed the boss jumps, turns round and runs at twice the player's speed,
 * counting as defeated once more than 100 units ahead.
 */
using UnityEngine;
using InfiniteRunner.InteractionScripts;
using InfiniteRunner.Helpers;
using InfiniteRunner.Player;
using InfiniteRunner.Game;
using InfiniteRunner.Audio;
using InfiniteRunner.Game.Scoring;
using InfiniteRunner.InfiniteGenerator;

namespace InfiniteRunner.InfiniteObjects
{
    /// <summary>
    /// Boss obstacle with three destructible arms that attacks the lane the player is in
    /// </summary>

    public class SpiderDiggerObstacleObject : ObstacleObject
    {
        public string walkForwardAnimationName = "walk";
        public string walkBackwardJumpAnimationName = "walk";
        public string attackAnimationName = "attack";
        public string jumpAnimationName = "jump";
        /// <summary>
        /// Scales movement speed to walk playback; SetRunSpeed uses the negated product, so 0.1 at
        /// speed 20 plays the walk at −2.
        /// </summary>
        public float convertSpeedToWalkAnim = 0.1f;
       
        /// <summary>
        /// Compared against a squared distance; 0 makes Orient start the boss moving at once, and
        /// 400 would start it within 20 units.
        /// </summary>
        public float startMoveSquaredDistance;
        public float forwardSpeed;
        public float turnSpeed = 200f;


        // Spider arms

        // left arm
        public GameObject leftArm;
        public GameObject leftArmDestroyed;
        public ParticleSystem leftArmSmoke;
        public Transform leftArmTarget;
        public Transform[] leftArmExplosionPoints;
        /// <summary>
        /// Each arm starts just under 1 and loses attackPower per hit; at 0.5 per hit its health
        /// goes 0.99, 0.49, −0.01, so the second hit destroys it.
        /// </summary>
        [HideInInspector]
		public float leftArmHealth = 0.99f;
        private Animation leftArmAnimation;
        
        // middle arm
        public GameObject middleArm;
        public GameObject middleArmDestroyed;
        public ParticleSystem middleArmSmoke;
        public Transform middleArmTarget;
        public Transform[] middleArmExplosionPoints;
        [HideInInspector]
		public float middleArmHealth = 0.99f;
        private Animation middleArmAnimation;

        // right arm
        public GameObject rightArm;
        public GameObject rightArmDestroyed;
        public ParticleSystem rightArmSmoke;
        public Transform rightArmTarget;
        public Transform[] rightArmExplosionPoints;
        [HideInInspector]
		public float rightArmHealth = 0.99f;
        private Animation rightArmAnimation;
        
        // spider base
        public GameObject baseObject;
        private Animation baseAnimation;
        
        // Misc
        public GameObject explosionArms;
        [HideInInspector]
		public bool IsDefeated;
        [HideInInspector]
		public bool IsAboutToBeDefeated;
        /// <summary>
        /// Accrued only in FixedUpdate while the boss is not too far ahead, and reset to 0 by each
        /// attack and by explodeArm.
        /// </summary>
        private float timeSinceAttack;
        private bool moving = false;
		private bool paused = false;
        private float yAngle;
        private float lastSquareMagnitude = float.PositiveInfinity;
        private Rigidbody thisRigidbody = null;
        private Transform playerTransform;
        private Vector3 startingPosition;
        /// <summary>
        /// Target lead in world Z that FixedUpdate tries to keep, with a tolerance of 5 units
        /// either side.
        /// </summary>
        public float distanceToPlayer = 25f;
        public float timeBetweenAttacks = 3f;
        /// <summary>
        /// Set in Start, so it refers to the most recently started boss.
        /// </summary>
        public static SpiderDiggerObstacleObject instance;
        float timeMoving = 0f;
        /// <summary>
        /// turn is set once all arms are gone and the jump starts; run is set once the turn has
        /// swung far enough. Neither is cleared again.
        /// </summary>
        bool turn = false;
        bool run = false;

        /// <summary>
        /// Record which smoke systems GamePaused paused, so unpausing restarts only those.
        /// </summary>
        private bool leftArmSmokePaused = false;
        private bool middleArmSmokePaused = false;
        private bool rightArmSmokePaused = false;


        public override void Init()
        {
            base.Init();

            leftArmHealth = 0.99f;
            rightArmHealth = 0.99f;
            middleArmHealth = 0.99f;
        }

        /// <summary>
        /// Maps a lane position to an arm: 0 is the middle arm, −1 the right arm, 1 the left arm;
        /// any other value, or an arm at or below zero health, returns false.
        /// </summary>
        public bool isArmTargettable(int pos)
        {
            if (pos == 0 && middleArmHealth > 0)
            {
                return true;
            }
            if (pos == -1 && rightArmHealth > 0)
            {
                return true;
            }
            if (pos == 1 && leftArmHealth > 0)
            {
                return true;
            }

            return false;
        }

        public Transform getArmTarget(int pos)
        {
            if (pos == 0)
            {
                return middleArmTarget;
            }
            if (pos == -1)
            {
                return rightArmTarget;
            }
            if (pos == 1)
            {
                return leftArmTarget;
            }
            return null;
        }

        /// <summary>
        /// Uses the same lane mapping as isArmTargettable (-1 the right arm); explodeArm names the
        /// arms the other way round.
        /// </summary>
        public void armHit(int pos, float attackPower)
        {
            if (pos == 0)
            {
                middleArmHealth -= attackPower;
                // An attack less than 70% through is reversed at double speed so the arm retracts;
                // with a 1 s clip, a hit at 0.5 s reverses it and one at 0.8 s does not.
                if(middleArmAnimation.IsPlaying(attackAnimationName) && middleArmAnimation[attackAnimationName].time < 0.7f * middleArmAnimation[attackAnimationName].length)
                {
                    middleArmAnimation[attackAnimationName].speed = -2;
                }
            }
            if (pos == -1)
            {
                rightArmHealth -= attackPower;
                if (rightArmAnimation.IsPlaying(attackAnimationName) && rightArmAnimation[attackAnimationName].time < 0.7f * rightArmAnimation[attackAnimationName].length)
                {
                    rightArmAnimation[attackAnimationName].speed = -2;
                }
            }
            if (pos == 1)
            {
                leftArmHealth -= attackPower;
                if (leftArmAnimation.IsPlaying(attackAnimationName) && leftArmAnimation[attackAnimationName].time < 0.7f * leftArmAnimation[attackAnimationName].length)
                {
                    leftArmAnimation[attackAnimationName].speed = -2;
                }
            }

            // Health is clamped at 0 for the display only; the stored value can go negative.
            GUIManagerInGame.instance.updateBossGUI(Mathf.Max(rightArmHealth, 0), Mathf.Max(middleArmHealth, 0), Mathf.Max(leftArmHealth, 0));

            // Once an arm is at or below zero, every further hit on its lane runs explodeArm
            // again; isArmTargettable returns false for that lane.
            if (pos == 0 && middleArmHealth <= 0)
            {
                explodeArm(0);
            }
            if (pos == 1 && leftArmHealth <= 0)
            {
                explodeArm(-1);
            }
            if (pos == -1 && rightArmHealth <= 0)
            {
                explodeArm(1);
            }
        }

        public void explodeArm(int pos)
        {
            // Resetting the timer gives the player a full timeBetweenAttacks before the next
            // attack, and also delays the defeat jump, which Update checks only after the timer
            // expires.
            timeSinceAttack = 0;

            if (pos == 0)
            {
                middleArm.SetActive(false);
                middleArmDestroyed.SetActive(true);
                middleArmSmoke.Play();

                foreach (Transform t in middleArmExplosionPoints)
                {
                    GameObject.Instantiate(explosionArms, t.position, Quaternion.identity);
                }
            }
            if (pos == -1)
            {
                leftArm.SetActive(false);
                leftArmDestroyed.SetActive(true);
                leftArmSmoke.Play();

                foreach (Transform t in leftArmExplosionPoints)
                {
                    GameObject.Instantiate(explosionArms, t.position, Quaternion.identity);
                }
            }
            if (pos == 1)
            {
                rightArm.SetActive(false);
                rightArmDestroyed.SetActive(true);
                rightArmSmoke.Play();

                foreach (Transform t in rightArmExplosionPoints)
                {
                    GameObject.Instantiate(explosionArms, t.position, Quaternion.identity);
                }
            }
        }

        // Called once when this object is spawned, and we have a reference to it
        public override void Start()
        {
            instance = this;

            baseAnimation = baseObject.GetComponent<Animation>();
            middleArmAnimation = middleArm.GetComponent<Animation>();
            rightArmAnimation = rightArm.GetComponent<Animation>();
            leftArmAnimation = leftArm.GetComponent<Animation>();

            middleArmDestroyed.SetActive(false);
            leftArmDestroyed.SetActive(false);
            rightArmDestroyed.SetActive(false);

            leftArmSmoke.Stop();
            middleArmSmoke.Stop();
            rightArmSmoke.Stop();


            // ClampForever holds the jump and attack clips on their last frame after playing, and
            // the initial speed 2 doubles playback until Jump, an attack or GamePaused sets it
            // again.
            baseAnimation[jumpAnimationName].wrapMode = WrapMode.ClampForever;
            baseAnimation[jumpAnimationName].layer = 0;
            baseAnimation[jumpAnimationName].speed = 2f;

            baseAnimation[walkForwardAnimationName].wrapMode = WrapMode.Loop;
            baseAnimation[walkForwardAnimationName].layer = 0;
            baseAnimation[walkForwardAnimationName].speed = 2f;

            middleArmAnimation[attackAnimationName].wrapMode = WrapMode.ClampForever;
            middleArmAnimation[attackAnimationName].layer = 0;
            middleArmAnimation[attackAnimationName].speed = 2f;

            rightArmAnimation[attackAnimationName].wrapMode = WrapMode.ClampForever;
            rightArmAnimation[attackAnimationName].layer = 0;
            rightArmAnimation[attackAnimationName].speed = 2f;

            leftArmAnimation[attackAnimationName].wrapMode = WrapMode.ClampForever;
            leftArmAnimation[attackAnimationName].layer = 0;
            leftArmAnimation[attackAnimationName].speed = 2f;

            base.Start();
            startingPosition = transform.localPosition;
            thisRigidbody = GetComponent<Rigidbody>();

            // Disable physics simulation until the player is found
            enabled = false;

            // If the player already exists it is found now, which re-enables the component;
            // otherwise the OnPlayerSpawn subscription does it later. Update and FixedUpdate rely
            // on playerTransform being set before they run.
            if(PlayerController.instance != null)
            {
                UpdatePlayerTransform();
            }

            GameManager.instance.OnPlayerSpawn += UpdatePlayerTransform;
        }

        /// <summary>
        /// Subscribe to the OnPauseGame event so animations and effects pause with the game.
        /// </summary>
        public override void Activate()
        {
            base.Activate();

            // Subscribed once however often it is activated; GamePaused sets and restores its own
            // flags, so pausing works whether or not the arms are smoking.
            GameManager.instance.OnPauseGame -= GamePaused;
            GameManager.instance.OnPauseGame += GamePaused;
        }

        private void UpdatePlayerTransform()
        {
            playerTransform = PlayerController.instance.transform;

            // The player has been found, so simulate physics for this object
            enabled = true;
        }

        /// <summary>
        /// Runs on every re-enable, including the one from UpdatePlayerTransform, so each player
        /// spawn stops the boss and clears moving until Update's distance trigger sets it again.
        /// </summary>
        private void OnEnable()
        {
            // Stop any previous movement
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            if (moving) moving = false;
        }

        public override void Orient(PlatformObject parent, Vector3 position, Quaternion rotation)
        {
            base.Orient(parent, position, rotation);

            collideWithPlayer = true;

            // If no distance from player has been specifed, start out already moving
            moving = (startMoveSquaredDistance == 0f);

            // Reset the distance to player floating-point cache
            lastSquareMagnitude = float.PositiveInfinity;

            yAngle = thisTransform.eulerAngles.y;
        }

		// Used to simulate physics

		public void Update()
		{

			// While paused, control falls to the else branch, which zeroes velocity; moving stays
			// true, so the boss resumes when unpaused.
			if (moving && !paused)
			{
                timeMoving += Time.deltaTime;

                // Attacks only once the timer has run past timeBetweenAttacks; with 3 s, the boss
                // swings after more than 3 s have accrued. The player's lane picks the arm: Left
                // uses the right arm, Center the middle, Right the left.
                if (timeSinceAttack > timeBetweenAttacks)
                {
                    if (rightArmHealth > 0 && PlayerController.instance.GetCurrentSlotPosition() == SlotPosition.Left)
                    {
                        timeSinceAttack = 0;
                        AttackLeft();
                    }
                    if (middleArmHealth > 0 && PlayerController.instance.GetCurrentSlotPosition() == SlotPosition.Center)
                    {
                        timeSinceAttack = 0;
                        AttackMiddle();
                    }
                    if (leftArmHealth > 0 && PlayerController.instance.GetCurrentSlotPosition() == SlotPosition.Right)
                    {
                        timeSinceAttack = 0;
                        AttackRight();
                    }
                    // The defeat check sits inside the timer gate, so after the last arm explodes
                    // and resets the timer, the jump waits one more full interval; turn makes it
                    // run once.
                    if(leftArmHealth <= 0 && middleArmHealth <= 0 && rightArmHealth <= 0 && !turn)
                    {
                        turn = true;
                        IsAboutToBeDefeated = true;
                        Jump();
                    }
                }

                if(turn && !run)
                {
                    // localRotation.y is the quaternion component, not an angle; either it
                    // reaching zero or the Euler yaw passing 200 marks the turn as finished and
                    // starts the run exactly once.
                    if(transform.localRotation.y <= 0 || transform.localRotation.eulerAngles.y > 200)
                    {
                        run = true;
                        Run();
                    }
                }
			}
			else
			{
				GetComponent<Rigidbody>().velocity = Vector3.zero;

				if (playerTransform != null && collideWithPlayer)
				{
					// Squared distances avoid a square root; the comparison never passes when
					// startMoveSquaredDistance is 0, which Orient handles by starting already
					// moving.
					float dist = Vector3.SqrMagnitude(thisTransform.position - playerTransform.position);
					if (dist < startMoveSquaredDistance)
					{
						moving = true;
					}
				}
			}

			if (moving && !paused)
			{
				Vector3 moveDirection = forwardSpeed * InfiniteObjectGenerator.instance.GetMoveDirection();

                transform.Translate(moveDirection * Time.deltaTime, Space.World);
			}

			base.Update();
		}

		public void FixedUpdate()
		{
            if (!moving || paused)
                return;

            // During the turn, yaw decreases by turnSpeed per second once the jump is past 20% and
            // the yaw lies between 0 and 190; at 200 and a 0.02 s step that is 4° per step.
            // Decreasing past 0 wraps the yaw to near 360, which stops this turn and satisfies
            // Update's check above 200.
            if (turn)
            {
                if (transform.localRotation.eulerAngles.y > 0 )
                {
                    if (transform.localRotation.eulerAngles.y < 190 && getJumpProgress() > 0.2f)
                    {
                        Vector3 rot = transform.localRotation.eulerAngles;
                        rot.y -= turnSpeed * Time.deltaTime;

                        transform.localRotation = Quaternion.Euler(rot);
                    }
                }
            }

            // Positive when the boss is ahead in Z. playerTransform is non-null here, since the
            // component stays disabled until UpdatePlayerTransform sets it.
            float dist = thisTransform.position.z - playerTransform.position.z;

            // Band around distanceToPlayer: with 25, a gap over 30 slows the boss by 0.5 per step,
            // a gap under 20 speeds it up by 0.5 per step, and 20 to 30 matches the player's speed
            // and shows the boss GUI. Attack time accrues only in the last two cases.
            if (dist - 5 > distanceToPlayer)
            {
                forwardSpeed -= 0.5f;
            }
            else if (dist + 5 < distanceToPlayer)
            {
                forwardSpeed += 0.5f;
                timeSinceAttack += Time.deltaTime;
            }
            else
            {
                forwardSpeed = PlayerController.instance.getPlayerSpeed();
                timeSinceAttack += Time.deltaTime;
                GUIManagerInGame.instance.showBossGUI(true, true, true);
            }

            // A lead over 100 units marks the boss defeated and hides its GUI; this repeats every
            // step while the lead lasts.
            if (dist > 100)
            {
                IsDefeated = true;
                GUIManagerInGame.instance.showBossGUI(false, false, false);
            }

            // Running overrides the band result: speed becomes twice the player's and the rotation
            // is forced back to zero every step.
            if(run)
            {
                forwardSpeed = PlayerController.instance.getPlayerSpeed() * 2;
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0));
            }

            SetRunSpeed(forwardSpeed);
		}
		
		public override void OnTriggerEnter(Collider other)
		{
			base.OnTriggerEnter(other);
		}

		public override void CollidableDeactivation()
		{
			// Re-parents to the object GetTopInfiniteObject returns for the center location and
			// subscribes to its deactivation, so each time that parent deactivates the boss moves
			// on to the current top object.
			transform.parent = InfiniteObjectHistory.instance.GetTopInfiniteObject(ObjectLocation.Center, false).transform;
            
			transform.parent.gameObject.GetComponent<PlatformObject>().OnPlatformDeactivation += CollidableDeactivation;
		}

        public void Run()
        {
            baseAnimation.Play(walkForwardAnimationName);
            baseAnimation.CrossFade(walkForwardAnimationName, 0.5f, PlayMode.StopAll);
        }

        public void SetRunSpeed(float speed)
        {
            baseAnimation[walkForwardAnimationName].speed = convertSpeedToWalkAnim * -speed;
        }
        
        public void Jump()
        {
            // Stop and Rewind make the jump start from frame 0 at normal speed, overriding the
            // doubled speed set in Start.
            baseAnimation.Stop();
            baseAnimation[jumpAnimationName].speed = 1f;
            baseAnimation.Rewind(jumpAnimationName);
            baseAnimation.Play(jumpAnimationName);
        }

        public float getJumpProgress()
        {
           // Fraction of the jump played; 0.3 s into a 1.5 s clip gives 0.2, the point where
           // FixedUpdate may start turning.
           return (baseAnimation[jumpAnimationName].time / baseAnimation[jumpAnimationName].length);
            
        }

        /// <summary>
        /// Named for the player's lane: AttackRight swings the left arm. Resetting speed to 2
        /// undoes a reversal from armHit or a pause, and Rewind restarts the swing from its first
        /// frame.
        /// </summary>
        public void AttackRight()
        {
            leftArmAnimation.Stop();
            leftArmAnimation[attackAnimationName].speed = 2f;
            leftArmAnimation.Rewind(attackAnimationName);
            leftArmAnimation.Play(attackAnimationName);
        }

        public void AttackMiddle()
        {
            middleArmAnimation.Stop();
            middleArmAnimation[attackAnimationName].speed = 2f;
            middleArmAnimation.Rewind(attackAnimationName);
            middleArmAnimation.Play(attackAnimationName);
        }

        public void AttackLeft()
        {
            rightArmAnimation.Stop();
            rightArmAnimation[attackAnimationName].speed = 2f;
            rightArmAnimation.Rewind(attackAnimationName);
            rightArmAnimation.Play(attackAnimationName);
        }

        public void Die()
        {

        }

        public void GamePaused(bool ispaused)
        {
            // Resuming sets every state to speed 1 rather than restoring earlier speeds; attacks,
            // Jump and SetRunSpeed assign their own speeds again when next called.
            float playbackSpeed = (ispaused) ? 0 : 1;
            paused = ispaused;

            foreach (AnimationState animState in baseAnimation)
            {
                animState.speed = playbackSpeed;
            }
            foreach (AnimationState animState in leftArmAnimation)
            {
                animState.speed = playbackSpeed;
            }
            foreach (AnimationState animState in rightArmAnimation)
            {
                animState.speed = playbackSpeed;
            }
            foreach (AnimationState animState in middleArmAnimation)
            {
                animState.speed = playbackSpeed;
            }


            // Only systems that were actually playing are paused and flagged, so resuming restarts
            // just those and leaves stopped smoke stopped.
            if(paused)
            {
                if(leftArmSmoke.isPlaying)
                {
                    leftArmSmoke.Pause();
                    leftArmSmokePaused = true;
                }
                if(rightArmSmoke.isPlaying)
                {
                    rightArmSmoke.Pause();
                    rightArmSmokePaused = true;
                }
                if(middleArmSmoke.isPlaying)
                {
                    middleArmSmoke.Pause();
                    middleArmSmokePaused = true;
                }
            }
            else
            {
                if(middleArmSmokePaused)
                {
                    middleArmSmoke.Play();
                    middleArmSmokePaused = false;
                }
                if(rightArmSmokePaused)
                {
                    rightArmSmoke.Play();
                    rightArmSmokePaused = false;
                }
                if(leftArmSmokePaused)
                {
                    leftArmSmoke.Play();
                    leftArmSmokePaused = false;
                }
            }
        }
    }
}
