/*
 * A boss enemy that drives ahead of the player along the track and attacks on timers set by its
 * behaviour mode: dropping oil, spawning bots or firing a laser backwards. Update makes the
 * per-frame decisions: the defeat countdown, attack timers, motor sound and finding the platform
 * below by a downward raycast. Over a turn platform, Update rotates the move direction and
 * reparents the boss to the newly spawned platform. FixedUpdate turns the state into velocity and
 * rotation and moves the transform. When health reaches zero, a flip-off phase starts, and
 * CollidableDeactivation2 ends it once the boss is 120 units from the player along world z.
 */
#region Using Statements
using UnityEngine;
using InfiniteRunner.InfiniteGenerator;
using InfiniteRunner.Game;
using InfiniteRunner.Player;
#endregion

namespace InfiniteRunner.InfiniteObjects
{
    /// <summary>
    /// Obstacle class that chases the player and damages player on collision
    /// </summary>
    public class EnemyObstacleObjectBossRunner : ObstacleObject
    {
        /// <summary>
        /// Squared distance that starts the chase; zero makes Orient set moving at once, otherwise
        /// Update waits until the player is within it.
        /// </summary>
        public float startMoveSquaredDistance;
        public float forwardSpeed;
        public float horizontalSpeed;
        public bool moveTowardsPlayer;
        public bool lookAtPlayer;
        public Animation thisAnimation;
        public Animator thisAnimator;
        public bool useMecanim = false;

        public GameObject laserPrefab;
        public Vector3 laserPosition;
        public GameObject laserSourceFlare;
        /// <summary>
        /// Countdown set to 3 when a laser or bot fires and reduced by 3 per second, so the flare
        /// stays lit for about one second before Update hides it.
        /// </summary>
        private float laserSourceFlarebrightness;
        /// <summary>
        /// Guards the warm-up action in the second before each attack (starting oil particles or
        /// the Attack animation) so it runs once; it is cleared when the attack fires.
        /// </summary>
        bool hasShot;
        /// <summary>
        /// In shootOil mode the oil cycle only advances while the squared distance to the player is
        /// below this value.
        /// </summary>
        public float lastSquareMagnitudeShoot;
        /// <summary>
        /// Score threshold: attack timers only advance above it, and ObstacleAttacked ignores hits
        /// while the score is more than 100 below it.
        /// </summary>
        public float minDistToShoot;

        public GameObject explosion;

        public string runAnimationName = "Run";
        public string runJumpAnimationName = "RunJump";
        public string runSlideAnimationName = "RunSlide";
        public string runRightStrafeAnimationName = "RunRightStrafe";
        public string runLeftStrafeAnimationName = "RunLeftStrafe";
        public string attackAnimationName = "Attack";
        public string backwardDeathAnimationName = "BackwardDeath";
        public string forwardDeathAnimationName = "ForwardDeath";
        public string idleAnimationName = "Idle";
        public float slowRunSpeed = 1.0f;
        public float fastRunSpeed = 1.0f;
        public float runTransitionTime = 1.0f;

        public GameObject oilPrefab;

        /// <summary>
        /// Chooses the attack branch in Update; justDrive is also the only mode that keeps moving
        /// after a pause when driveOffAfterEnd is set.
        /// </summary>
        public BossBehaviour behaviour = BossBehaviour.justDrive;

        public GameObject[] botPrefab;
        private bool moving;
        private bool paused;
        private float yAngle;
        private float lastSquareMagnitude;
        private Rigidbody thisRigidbody;
        private Transform playerTransform;
        private Vector3 startingPosition;
        private AudioSource motorSound;
        private Vector3 velocity;
        public ParticleSystem oilParticleSys;
        public ParticleSystem smokeParticleEffect;
        /// <summary>
        /// Seconds spent moving after the score passed minDistToShoot; each attack compares against
        /// it and resets it to 0.
        /// </summary>
        float timeMoving;
        /// <summary>
        /// Set by the first instance whose Start runs; later instances leave it unchanged.
        /// </summary>
        public static EnemyObstacleObjectBossRunner instance;
        /// <summary>
        /// The most recently spawned bot, destroyed before the next spawn, so this boss keeps at
        /// most one tracked bot alive.
        /// </summary>
        private EnemyObstacleObject roboChild;
        /// <summary>
        /// Set when the disappear countdown ends, whereas IsAboutToBeDefeated is set the moment
        /// health reaches zero.
        /// </summary>
        public bool isDeafeated;
        public bool IsAboutToBeDefeated;
        /// <summary>
        /// True from defeat until the boss is 120 units away along z; during it FixedUpdate pushes
        /// the boss at 1.6 times player speed.
        /// </summary>
        private bool playFlipDestroy;
        /// <summary>
        /// The Start vectors hold the reference values whose x and z signs ObstacleAttacked mirrors
        /// into the working copies.
        /// </summary>
        private Vector3 destroyedDirectionStart = new Vector3(10, 6, 40);
        private Vector3 destroyedDirection = new Vector3(10, 6, 40);
        private Vector3 destroyedRotationStart = new Vector3(200, 30, 80);
        private Vector3 destroyedRotation = new Vector3(200, 30, 80);
        /// <summary>
        /// A 0.2 second delay between leaving range after the flip-off and the final deactivation.
        /// </summary>
        private float disappearTimer;
        SlotPosition currentSlotPosition;

        public int health = 1;

        public Transform childTransform;

        public bool driveOffAfterEnd = false;
        bool lastTurnLeft;

        /// <summary>
        /// The lead kept ahead of the player along moveDirection; it is also added to the score to
        /// pick the lateral target.
        /// </summary>
        public float distToPlayer = 20;
        public InfiniteGenerator.DistanceValueList bossZPositionByDistance;
        /// <summary>
        /// Each entry's z is a distance key and its x is a lateral local position; when the array
        /// is empty, getYTarget falls back to bossZPositionByDistance.
        /// </summary>
        public Vector3[] BetterBossZPositionByDistance;
        
        /// <summary>
        /// Interval before the next bot spawn; after each spawn it is rerolled with the integer
        /// Random.Range(5, 7), which gives 5 or 6.
        /// </summary>
        float timeMovingToBot = 6;
        /// <summary>
        /// Lets the PlatformObject lookup run only when the raycast hit's hash changes.
        /// </summary>
        private int prevHitHashCode;
        /// <summary>
        /// World heading of travel, starting along +z and rotated 90 degrees at each turn.
        /// </summary>
        private Vector3 moveDirection = new Vector3(0, 0, 1);
        private PlatformObject platformObject;
        /// <summary>
        /// Score at the last turn; a new turn, or a reparent in CollidableDeactivation, needs the
        /// score to be more than 70 past it.
        /// </summary>
        private float lastTurnScore;

        /// <summary>
        /// The motor sound only starts while the boss is within this distance of the world origin.
        /// </summary>
        const float soundK = 400;

        /// <summary>
        /// Sets up legacy animation layers: run and idle loop on layer 0, strafes, jump, slide and
        /// attack overlay on layer 1, and the clamped deaths sit on layer 2. Empty names skip their
        /// clip, but run and idle are always looked up when thisAnimation is assigned. It also
        /// stops both particle effects and hides the laser flare.
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (oilParticleSys != null)
            {
                oilParticleSys.Stop();
            }
            if (smokeParticleEffect != null)
            {
                smokeParticleEffect.Stop();
            }
            if (thisAnimation != null)
            {
                thisAnimation[runAnimationName].wrapMode = WrapMode.Loop;
                thisAnimation[runAnimationName].layer = 0;
                thisAnimation[runAnimationName].speed = 2;
                if (!string.IsNullOrEmpty(runRightStrafeAnimationName))
                {
                    thisAnimation[runRightStrafeAnimationName].wrapMode = WrapMode.Default;
                    thisAnimation[runRightStrafeAnimationName].layer = 1;
                    thisAnimation[runRightStrafeAnimationName].speed = 2;
                }
                if (!string.IsNullOrEmpty(runLeftStrafeAnimationName))
                {
                    thisAnimation[runLeftStrafeAnimationName].wrapMode = WrapMode.Default;
                    thisAnimation[runLeftStrafeAnimationName].layer = 1;
                    thisAnimation[runLeftStrafeAnimationName].speed = 2;
                }
                if (!string.IsNullOrEmpty(runJumpAnimationName))
                {
                    thisAnimation[runJumpAnimationName].wrapMode = WrapMode.ClampForever;
                    thisAnimation[runJumpAnimationName].layer = 1;
                }
                if (!string.IsNullOrEmpty(runSlideAnimationName))
                {
                    thisAnimation[runSlideAnimationName].wrapMode = WrapMode.ClampForever;
                    thisAnimation[runSlideAnimationName].layer = 1;
                }
                if (!string.IsNullOrEmpty(attackAnimationName))
                {
                    thisAnimation[attackAnimationName].wrapMode = WrapMode.Default;
                    thisAnimation[attackAnimationName].layer = 1;
                }
                if (!string.IsNullOrEmpty(backwardDeathAnimationName))
                {
                    thisAnimation[backwardDeathAnimationName].wrapMode = WrapMode.ClampForever;
                    thisAnimation[backwardDeathAnimationName].layer = 2;
                }
                if (!string.IsNullOrEmpty(forwardDeathAnimationName))
                {
                    thisAnimation[forwardDeathAnimationName].wrapMode = WrapMode.ClampForever;
                    thisAnimation[forwardDeathAnimationName].layer = 2;
                }
                thisAnimation[idleAnimationName].wrapMode = WrapMode.Loop;
                thisAnimation[idleAnimationName].layer = 0;
            }
            hasShot = false;
            if (laserSourceFlare != null)
            {
                if (laserSourceFlare.gameObject != null)
                {
                    laserSourceFlare.gameObject.SetActive(false);
                }
            }
        }
  
        public override void Start()
        {
            if (instance == null)
            {
                instance = this;
            }
            
            base.Start();

            startingPosition = transform.localPosition;
            thisRigidbody = GetComponent<Rigidbody>();
            // Update and FixedUpdate stay off until UpdatePlayerTransform re-enables the
            // component, so playerTransform is set before either reads it.
            enabled = false;
            

            if (PlayerController.instance != null)
            {
                UpdatePlayerTransform();
            }

            // A player spawned later also sets playerTransform and re-enables the component.
            GameManager.instance.OnPlayerSpawn += UpdatePlayerTransform;

            bossZPositionByDistance.Init();
            if (oilParticleSys != null)
            {
                oilParticleSys.Stop();
            }
            if (smokeParticleEffect != null)
            {
                smokeParticleEffect.Stop();
            }
        }

        /// <summary>
        /// Subscribes to pause events (CollidableDeactivation2 removes the handler), resets the
        /// shot and flip state, and sets the raycast mask.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            hasShot = false;
            GameManager.instance.OnPauseGame += this.GamePaused;
            if (laserSourceFlare != null)
            {
                laserSourceFlare.gameObject.SetActive(false);
            }
            playFlipDestroy = false;
            thisTransform = transform;
            // ORs one bit per layer so the ground raycast hits either platform layer.
            platformLayer = 1 << LayerMask.NameToLayer("Platform") | 1 << LayerMask.NameToLayer("PlatformElevatedTrain"); 
            if (oilParticleSys != null)
            {

                oilParticleSys.Stop();
            }
            if (smokeParticleEffect != null)
            {
                smokeParticleEffect.Stop();
            }
        }

        void UpdatePlayerTransform()
        {
            playerTransform = PlayerController.instance.transform;
            enabled = true;
        }

        /// <summary>
        /// Re-enabling clears velocity and stops the chase, so movement restarts only through
        /// Orient or the distance check in Update.
        /// </summary>
        void OnEnable()
        {
            velocity = Vector3.zero;

            if (moving)
            {
                moving = false;
            }
        }

        public override void Orient(PlatformObject parent, Vector3 position, Quaternion rotation)
        {


            base.Orient(parent, position, rotation);
            collideWithPlayer = true;
            // A zero threshold starts the chase immediately; any other value leaves the start to
            // Update's distance check.
            moving = startMoveSquaredDistance == 0;
            // Infinity makes the first lookAtPlayer comparison never count as moving away.
            lastSquareMagnitude = Mathf.Infinity;
            yAngle = thisTransform.eulerAngles.y;
        }

        public override void ObstacleAttacked(int power)
        {
            // For example, with minDistToShoot 500, hits before score 400 do nothing.
            if (DataManager.instance.GetScore() < minDistToShoot - 100)
            {
                return;
            }
            health -= power;
            if (health <= 0)
            {
                IsAboutToBeDefeated = true;
                // Turning the collider off stops further hits and collisions during the flip-off.
                GetComponent<Collider>().enabled = false;
                playFlipDestroy = true;
                GameObject expl = Instantiate(explosion, transform.position, Quaternion.identity);
                expl.transform.parent = transform.parent;
                smokeParticleEffect.Play();
                // Cross of the move direction with down gives the horizontal perpendicular; for a
                // move direction of (0,0,1) this gives (1,0,0).
                Vector3 right = Vector3.Cross(InfiniteObjectGenerator.instance.GetMoveDirection(), Vector3.down);
                // The reference point is the player position, moved +4.6 along right when the slot
                // is Left and -4.6 along right when it is Right.
                Vector3 activeSlotPosition = (PlayerController.instance.GetCurrentSlotPosition() == SlotPosition.Center) ? PlayerController.instance.gameObject.transform.position :
                (PlayerController.instance.GetCurrentSlotPosition() == SlotPosition.Left) ? PlayerController.instance.gameObject.transform.position + 4.6f * right : PlayerController.instance.gameObject.transform.position - 4.6f * right;
                Vector3 slotOffset = transform.position - activeSlotPosition;
                // Lateral offset from that point: below -2 the flip is always mirrored, from -2 to
                // 2 it is mirrored half the time (Random.Range(0, 2) returns 0 or 1), and above 2
                // the start sign is kept.
                float proj = Vector3.Dot(slotOffset, right);
                if (proj < -2)
                {
                    destroyedDirection.x = -destroyedDirectionStart.x;
                    destroyedRotation.z = -destroyedRotationStart.z;
                }
                else if (proj < 2)
                {
                    if (UnityEngine.Random.Range(0, 2) > 0)
                    {
                        destroyedDirection.x = -destroyedDirectionStart.x;
                        destroyedRotation.z = -destroyedRotationStart.z;
                    }
                }
            }
        }

        public void Update()
        {
            if (!paused)
            {
                // The countdown outranks every other state; when it runs out, the boss is marked
                // defeated and fully deactivated.
                if (disappearTimer > 0)
                {
                    disappearTimer -= Time.deltaTime;
                    if (disappearTimer <= 0)
                    {
                        isDeafeated = true;
                        CollidableDeactivation2();
                    }
                }
                else if (playFlipDestroy)
                {
                    Vector3 right = Vector3.Cross(InfiniteObjectGenerator.instance.GetMoveDirection(), Vector3.down);
                    Vector3 activeSlotPosition = (PlayerController.instance.GetCurrentSlotPosition() == SlotPosition.Center) ? PlayerController.instance.gameObject.transform.position : 
                        (PlayerController.instance.GetCurrentSlotPosition() == SlotPosition.Left) ? PlayerController.instance.gameObject.transform.position + 4.6f * right : PlayerController.instance.gameObject.transform.position - 4.6f * right;
                    Vector3 slotOffset = transform.position - activeSlotPosition;
                    // Only the world z difference is checked, whatever the current moveDirection
                    // is.
                    if (slotOffset.z > 120 || slotOffset.z < -120)
                    {
                        playFlipDestroy = false;
                        disappearTimer = 0.2f;
                    }
                }
                else if (moving)
                {
                    // Measured from the world origin, not from the player.
                    float distanceFromOrigin = transform.position.magnitude;
                    if (distanceFromOrigin < soundK)
                    {
                        // Restarts the motor clip whenever the previous one has stopped playing.
                        if (motorSound == null || !motorSound.isPlaying)
                        {
                            motorSound = AudioManagerInGame.instance.PlaySoundEffect(SoundEffects.GoonDriving);
                        }
                    }

                    if (moveTowardsPlayer == true)
                    {
                        Vector3 newPosition = thisTransform.position;
                        // A y angle that is a multiple of 180 means the boss faces along z, so it
                        // steps along x, otherwise along z; horizontalSpeed is a per-frame step,
                        // not scaled by deltaTime.
                        if (yAngle % 180 < 0.01f)
                        {
                            newPosition.x = Mathf.MoveTowards(thisTransform.position.x, playerTransform.position.x, horizontalSpeed);
                        }
                        else
                        {
                            newPosition.z = Mathf.MoveTowards(thisTransform.position.z, playerTransform.position.z, horizontalSpeed);
                        }
                        thisTransform.position = newPosition;
                    }

                    float squareMagnitude;
                    squareMagnitude = Vector3.SqrMagnitude(thisTransform.position - playerTransform.position);
                    if (lookAtPlayer == true)
                    {
                        // Once the distance starts to grow, the boss has passed the player, so it
                        // stops and no longer collides.
                        if (squareMagnitude > lastSquareMagnitude)
                        {
                            moving = false;
                            collideWithPlayer = false;
                        }
                        lastSquareMagnitude = squareMagnitude;
                        thisTransform.LookAt(playerTransform);
                    }
                    if (DataManager.instance.GetScore() > minDistToShoot)
                    {
                        timeMoving += Time.deltaTime;
                    }
                    if (behaviour == BossBehaviour.shootOil)
                    {
                        // Oil cycle: at 4 seconds the particles start once; at 5 seconds they
                        // stop, and an oilPrefab is placed at the boss's local x and z, keeping
                        // the prefab's own y, under the same parent.
                        if (squareMagnitude < lastSquareMagnitudeShoot)
                        {
                            if (timeMoving > 5)
                            {
                                oilParticleSys.Stop();
                                timeMoving = 0;
                                hasShot = false;
                                GameObject newObject = Instantiate(oilPrefab);
                                Vector3 objectPosition = newObject.transform.localPosition;
                                objectPosition.x = transform.localPosition.x;
                                objectPosition.z = transform.localPosition.z;
                                newObject.transform.parent = transform.parent;
                                newObject.transform.localPosition = objectPosition;
                            }
                            else if (timeMoving > 4)
                            {
                                if (!hasShot)
                                {
                                    oilParticleSys.Play();
                                    hasShot = true;
                                }
                            }
                        }

                        // Hides the flare once its brightness countdown is used up.
                        if (laserSourceFlarebrightness > 0)
                        {
                            laserSourceFlarebrightness -= Time.deltaTime * 3;
                        }
                        else
                        {
                            laserSourceFlare.gameObject.SetActive(false);
                        }
                    }
                    else if (behaviour == BossBehaviour.spawnBots)
                    {
                        // Bot cycle: one second before the interval the Attack animation plays
                        // once. At the interval the flare lights, the previous bot is destroyed,
                        // and a random prefab spawns at the boss's x and z and is activated.
                        if (DataManager.instance.GetScore() > minDistToShoot)
                        {
                            if (timeMoving > timeMovingToBot)
                            {

                                hasShot = false;
                                timeMoving = 0;
                                timeMovingToBot = UnityEngine.Random.Range(5, 7);

                                if (laserSourceFlare != null)
                                {
                                    laserSourceFlare.gameObject.SetActive(true);
                                    laserSourceFlarebrightness = 3;
                                }
                                if (roboChild != null)
                                {
                                    Destroy(roboChild.gameObject);
                                }
                                // The float Random.Range is inclusive, so with 3 prefabs the value
                                // in [0, 1.9999] rounds to 0, 1 or 2 with weights of about 25%,
                                // 50% and 25%.
                                GameObject newObject = Instantiate(botPrefab[Mathf.RoundToInt(UnityEngine.Random.Range(0, botPrefab.Length - 1.0001f))]);

                                Vector3 objectPosition = newObject.transform.localPosition;
                                objectPosition.x = transform.localPosition.x;
                                objectPosition.z = transform.localPosition.z;
                                newObject.transform.SetParent(transform.parent);
                                newObject.transform.localPosition = objectPosition;
                                roboChild = newObject.GetComponent<EnemyObstacleObject>();
                                roboChild.Activate();

                            }
                            else if (timeMoving > timeMovingToBot - 1)
                            {
                                if (!hasShot)
                                {
                                    hasShot = true;
                                    Attack();
                                }
                            }
                        }

                    }
                    else if (behaviour == BossBehaviour.shootbackAfterDistance)
                    {
                        // Laser cycle: the Attack animation plays at 4 seconds; at 5 seconds the
                        // flare lights and a laser bullet spawns with a slightly tilted direction
                        // and a laser sound.
                        if (DataManager.instance.GetScore() > minDistToShoot)
                        {
                            if (timeMoving > 5)
                            {
                                hasShot = false;
                                timeMoving = 0;

                                if (laserSourceFlare != null)
                                {
                                    laserSourceFlare.gameObject.SetActive(true);
                                    laserSourceFlarebrightness = 3;
                                }

                                GameObject newObject = Instantiate(laserPrefab);
                                Vector3 objectRotation = newObject.transform.localRotation.eulerAngles;
                                newObject.transform.parent = transform.parent;
                                newObject.transform.localRotation = Quaternion.Euler(objectRotation);
                                // The bullet starts 4.5 units behind the flare along the move
                                // direction.
                                newObject.transform.position = laserSourceFlare.gameObject.transform.position + InfiniteObjectGenerator.instance.GetMoveDirection() * -4.5f;
                                newObject.GetComponent<laserBulletScript>().direction = InfiniteObjectGenerator.instance.GetMoveDirection() + new Vector3(-0.05f, 0.1f, 0);
                                newObject.GetComponent<laserBulletScript>().speed = -30;
                                AudioManagerInGame.instance.PlaySoundEffect(SoundEffects.laserShot);

                            }
                            else if (timeMoving > 4)
                            {
                                if (!hasShot)
                                {
                                    hasShot = true;
                                    Attack();
                                }
                            }
                        }
                        if (laserSourceFlarebrightness > 0)
                        {
                            laserSourceFlarebrightness -= Time.deltaTime * 3;
                        }
                        else
                        {
                            laserSourceFlare.gameObject.SetActive(false);
                        }

                    }
                    else
                    {
                        if (laserSourceFlare != null)
                        {
                            laserSourceFlare.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    // Idle: the boss stays still until the player comes within
                    // startMoveSquaredDistance, and only while it can still collide.
                    velocity = Vector3.zero;

                    if (collideWithPlayer)
                    {
                        if (Vector3.SqrMagnitude(thisTransform.position - playerTransform.position) < startMoveSquaredDistance)
                        {
                            moving = true;
                        }
                    }
                }

                if (thisTransform != null)
                {
                    RaycastHit hit;
                    // Casts straight down from 10 units above the boss to find the platform
                    // beneath it.
                    if (Physics.Raycast(thisTransform.position + thisTransform.up * 10, -thisTransform.up, out hit, Mathf.Infinity, platformLayer))
                    {

                        PlatformObject platformObject = null;
                        if (prevHitHashCode != hit.GetHashCode())
                        {
                            prevHitHashCode = hit.GetHashCode();

                            // Looks on the hit object and then on its parent; this local shadows
                            // the field, which is only updated when a different platform is found.
                            if ((platformObject = hit.transform.GetComponent<PlatformObject>()) != null || 
                                (platformObject = hit.transform.parent.GetComponent<PlatformObject>()) != null)
                            {
                                if (platformObject != this.platformObject)
                                {
                                    this.platformObject = platformObject;
                                }
                            }
                        }

                    }
                }
                // This platformObject is the field, and AbovePlatform(true) guarantees it is a
                // left or right turn.
                if (AbovePlatform(true) && DataManager.instance.GetScore() > (lastTurnScore + 70))
                    {
                        lastTurnScore = DataManager.instance.GetScore();
                        if (platformObject.rightTurn)
                        {
                            lastTurnLeft = false;
                            // A right turn maps (0,0,1) to (1,0,0); the boss is reparented to the
                            // newest right-side platform and follows its deactivation.
                            moveDirection = Vector3.Cross(moveDirection,-Vector3.up);
                        transform.parent=InfiniteObjectHistory.instance.GetBottomPlatformObjectSpawned(ObjectLocation.Right).transform;

                        transform.parent.gameObject.GetComponent<PlatformObject>().OnPlatformDeactivation += CollidableDeactivation;
}
                    else if(platformObject.leftTurn)
                        {
                            lastTurnLeft = true;
                        // A left turn maps (0,0,1) to (-1,0,0).
                        moveDirection = Vector3.Cross(moveDirection, Vector3.up);
                        transform.parent = InfiniteObjectHistory.instance.GetBottomPlatformObjectSpawned(ObjectLocation.Left).transform;
                        transform.parent.gameObject.GetComponent<PlatformObject>().OnPlatformDeactivation += CollidableDeactivation;
                    }
                }

            }
            base.Update();
        }

        /// <summary>
        /// With aboveTurn set it reports a turn platform, otherwise a sloped one; it returns false
        /// until a platform has been detected.
        /// </summary>
        public bool AbovePlatform( bool aboveTurn)
        {
            if (platformObject != null)
            {
                if (aboveTurn)
                {
                    return (platformObject.rightTurn || platformObject.leftTurn);
                }
                else
                {
                    return (platformObject.slope != PlatformSlope.None);
                }
            }
            return false;
        }
        public void FixedUpdate()
        {
            if (!paused)
            {
                Quaternion nextRotation = new Quaternion();
                if (playFlipDestroy)
                {
                    // Translate uses Space.Self below, so this velocity is applied on local axes.
                    velocity = moveDirection * PlayerController.instance.getPlayerSpeed() * 1.6f;
                }
                else if (moving)
                {
                    // The lateral target is looked up at the score plus the lead distance.
                    float zTarget = DataManager.instance.GetScore() + distToPlayer;
                    // The rotation aligning forward with moveDirection, applied gradually below at
                    // four times its wrapped Euler angles per second.
                    nextRotation = Quaternion.FromToRotation(transform.forward, moveDirection);
                    
                    float yTarget = getYTarget(zTarget);
                    // Smooths toward the target by averaging the old velocity with four times the
                    // error; for example, target 2, local x 0 and old velocity 0 give 0 + 0.5 × 2
                    // × 4 = 4.
                    velocity.x = 0.5f * velocity.x + 0.5f * (yTarget - transform.localPosition.x) * 4;
                    velocity.y = 0;

                    // Player speed plus the gap error: with speed 20, lead 20 and the boss 15
                    // ahead, 20 + 20 − 15 = 25, so it catches up until it is exactly 20 ahead.
                    velocity.z = PlayerController.instance.getPlayerSpeed() + distToPlayer - Vector3.Dot(transform.position - PlayerController.instance.gameObject.transform.position, moveDirection);

                }
                else
                {
                    velocity = Vector3.zero;
                }


                // Wraps each angle into the range −180 to 180 so the turn takes the short way; 270
                // becomes −90.
                Vector3 rot = nextRotation.eulerAngles;
                if (rot.x > 180) { rot.x -= 360; }
                if (rot.x < -180) { rot.x += 360; }
                if (rot.y > 180) { rot.y -= 360; }
                if (rot.y < -180) { rot.y += 360; }
                if (rot.z > 180) { rot.z -= 360; }
                if (rot.z < -180) { rot.z += 360; }
                if (!AbovePlatform(true))
                {
                    // The child leans by 2.14 degrees per unit of lateral speed, easing at eight
                    // times the wrapped error per second; on turn platforms the lean is reset.
                    float targetZRotateAngle = velocity.x * 2.14f;
                    Vector3 currentZRotation = new Vector3();
                    currentZRotation.y = targetZRotateAngle - childTransform.localRotation.eulerAngles.y;
                    if (currentZRotation.y > 180) { currentZRotation.y -= 360; }
                    if (currentZRotation.y < -180) { currentZRotation.y += 360; }
                    childTransform.Rotate(Time.deltaTime * 8 * currentZRotation, Space.Self);
                }
                else
                {
                    childTransform.localRotation=Quaternion.identity;
                }
                    transform.Rotate(Time.deltaTime * 4 * rot, Space.Self);

                    transform.Translate(Time.deltaTime * velocity, Space.Self);
            }
            else if (behaviour == BossBehaviour.justDrive && driveOffAfterEnd)
            {

                // After a successful game over, a paused justDrive boss with driveOffAfterEnd
                // moves ahead until it leads by 200; the clamp floors the speed at 0 so it never
                // reverses.
                if (GameManager.instance.GameOverSuccess == true)
                {
                    float zTarget = 200;
                    velocity.z = zTarget - Vector3.Dot(transform.position - PlayerController.instance.gameObject.transform.position, moveDirection);
                    velocity.z = Mathf.Clamp(velocity.z, 0, velocity.z);
                    transform.Translate(Time.deltaTime * velocity, Space.Self);
                }
            }
        }

        /// <summary>
        /// Piecewise-linear lookup: before the first point it returns that point's x, and after the
        /// last it returns the last x. With points at z 0 (x 0) and z 100 (x 4), a z of 25 gives 1.
        /// </summary>
        float getYTarget(float z)
        {
            if (BetterBossZPositionByDistance.Length > 0)
            {

                for (int i = 0; i < BetterBossZPositionByDistance.Length; i++)
                {
                    if (BetterBossZPositionByDistance[i].z > z)
                    {
                        if (i == 0)
                        {
                            return (BetterBossZPositionByDistance[i].x);
                        }
                        else
                        {
                            // Reaching this point means entry i−1 has z ≤ z and entry i has z > z,
                            // so the divisor below is always positive.
                            float progressinPos = z - BetterBossZPositionByDistance[i - 1].z;
                            float totalDistinPos = BetterBossZPositionByDistance[i].z - BetterBossZPositionByDistance[i - 1].z;
                            float totalXDiff = BetterBossZPositionByDistance[i].x - BetterBossZPositionByDistance[i - 1].x;
                            totalXDiff = BetterBossZPositionByDistance[i - 1].x + totalXDiff * progressinPos / totalDistinPos;

                            return (totalXDiff);
                        }
                    }
                }
                return (BetterBossZPositionByDistance[BetterBossZPositionByDistance.Length - 1].x);
            }
            else
            {
                return (bossZPositionByDistance.GetValue(z));
            }
        }

        /// <summary>
        /// Check if object collides with player
        /// </summary>
        /// <param name="other">The collider object</param>
        public override void OnTriggerEnter(Collider other)
        {
            base.OnTriggerEnter(other);

            // In moveTowardsPlayer mode, touching the player halts the boss for good by clearing
            // moving and collision.
            if (other.gameObject.layer == playerLayer)
            {
                if (moveTowardsPlayer)
                {
                    moving = false;
                    collideWithPlayer = false;
                    velocity = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// When the parent platform deactivates, the boss moves onto the top centre object and
        /// subscribes to its deactivation instead of deactivating; within 70 score of a turn it
        /// does nothing.
        /// </summary>
        override public void CollidableDeactivation()
        {
            if (DataManager.instance.GetScore() > (lastTurnScore + 70))
            {
                transform.parent = InfiniteObjectHistory.instance.GetTopInfiniteObject(ObjectLocation.Center, false).transform;
                transform.parent.gameObject.GetComponent<PlatformObject>().OnPlatformDeactivation += CollidableDeactivation;
            }
        }
        /// <summary>
        /// The real teardown: base deactivation, halt, removal of the pause handler and stopping
        /// the motor sound.
        /// </summary>
        public void CollidableDeactivation2()
        {
            base.CollidableDeactivation();
            moving = false;
            velocity = Vector3.zero;
            GameManager.instance.OnPauseGame -= this.GamePaused;
            if (motorSound != null)
            {
                motorSound.Stop();
            }
        }

        public void Run()
        {
            if (!useMecanim)
            {
                thisAnimation.CrossFade(runAnimationName, runTransitionTime, PlayMode.StopAll);
            }
        }

        /// <summary>
        /// With t = 0.5, slow speed 1 and fast speed 2, the legacy run speed becomes 1.5; Mecanim
        /// gets the raw speed instead.
        /// </summary>
        public void SetRunSpeed(float speed, float t)
        {
            if (useMecanim)
            {
                thisAnimator.SetFloat("Speed", speed);
            }
            else
            {
                thisAnimation[runAnimationName].speed = Mathf.Lerp(slowRunSpeed, fastRunSpeed, t);
            }
        }

        /// <summary>
        /// In Mecanim mode the animation names double as Animator bool parameter names, and
        /// ResetValues clears those bools.
        /// </summary>
        public void Strafe(bool right)
        {
            if (useMecanim)
            {
                if (right)
                {
                    thisAnimator.SetBool(runRightStrafeAnimationName, true);
                }
                else
                {
                    thisAnimator.SetBool(runLeftStrafeAnimationName, true);
                }
            }
            else
            {
                if (right)
                {
                    thisAnimation.CrossFade(runRightStrafeAnimationName, 0.05f);
                }
                else
                {
                    thisAnimation.CrossFade(runLeftStrafeAnimationName, 0.05f);
                }
            }
        }

        public void Jump()
        {
            if (useMecanim)
            {
                thisAnimator.SetBool(runJumpAnimationName, true);
            }
            else
            {
                thisAnimation.CrossFade(runJumpAnimationName, 0.1f);
            }
        }

        public void Slide()
        {
            if (useMecanim)
            {
                thisAnimator.SetBool(runSlideAnimationName, true);
            }
            else
            {
                thisAnimation.CrossFade(runSlideAnimationName);
            }
        }

        public void Attack()
        {
            if (useMecanim)
            {
                thisAnimator.SetBool(attackAnimationName, true);
            }
            else
            {
                thisAnimation.CrossFade(attackAnimationName, 0.1f);
            }
        }

        public void Idle()
        {
            if (!useMecanim)
            {
                // Looks up Animation on demand when it is not assigned and makes idle loop.
                if (thisAnimation == null)
                {
                    thisAnimation = GetComponent<Animation>();
                    thisAnimation[idleAnimationName].wrapMode = WrapMode.Loop;
                }
                thisAnimation.Play(idleAnimationName);
            }
        }

        /// <summary>
        /// Only the forward death clip is used.
        /// </summary>
        public void Die()
        {
            if (!useMecanim)
            {
                thisAnimation.Stop(runAnimationName);
            }

            if (useMecanim)
            {
                thisAnimator.SetBool(forwardDeathAnimationName, true);
            }
            else
            {
                thisAnimation.Play(forwardDeathAnimationName);
            }
        }

        public void ResetValues()
        {
            if (useMecanim)
            {
                thisAnimator.SetFloat("Speed", 0.0f);
                thisAnimator.SetBool(runJumpAnimationName, false);
                thisAnimator.SetBool(runSlideAnimationName, false);
                thisAnimator.SetBool(attackAnimationName, false);
                thisAnimator.SetBool(runRightStrafeAnimationName, false);
                thisAnimator.SetBool(runLeftStrafeAnimationName, false);
            }
            else
            {
                thisAnimation.Play(idleAnimationName);
            }
        }

        public void GamePaused(bool ispaused)
        {
            // Resuming sets every legacy state's speed to 1, replacing speeds set by Init or
            // SetRunSpeed; the paused flag stops the main logic of Update and FixedUpdate.
            float animationSpeed = ispaused ? 0 : 1;
            paused = ispaused;

            if (useMecanim)
            {
                thisAnimator.speed = animationSpeed;
            }
            else if (thisAnimation != null)
            {
                foreach (AnimationState state in thisAnimation)
                {
                    state.speed = animationSpeed;
                }
            }
        }
    }
}
