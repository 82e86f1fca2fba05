/*
 * Configures the legacy Animation clips on a spawned character for the outro cutscene and exposes
 * one method per clip for OutroSequenceControl to call. Start starts any exhaust particles and
 * sets wrap modes, layers and speeds; after that each Play method calls Animation.Play with its
 * clip name.
 */
using UnityEngine;
using InfiniteRunner.Player;

public class OutroSequencePlayerControl : MonoBehaviour 
{
    public Animation thisAnimation;

    public ParticleSystem leftExhaustParticleSystem;
    public ParticleSystem rightExhaustParticleSystem;

    //Animation Names - Note that some may be in LEGACY
    public string idleAnimationName = "drive";
    public string runAnimationName = "drive";
    public string runRightStrafeAnimationName = "bendright";
    public string runLeftStrafeAnimationName = "bendleft";
    public string runJumpAnimationName = "jump";
    public string runSlideAnimationName = "dodgeunder";
    public string forwardDeathAnimationName = "crashfrontal";
    public string turnAndStopAnimationName = "stopturnandlook";
    public string slippingAnimationName = "slipping";
    public string turnAndShakeAnimationName = "turnAndShake";
    public string turnAndShrugAnimationName = "turnAndShrug";
    public string attackAnimationName = "shoot";
    
    void Start() 
	{
        if(leftExhaustParticleSystem != null) leftExhaustParticleSystem.Play();
        if(rightExhaustParticleSystem != null) rightExhaustParticleSystem.Play();

        // thisAnimation is replaced by the component found on this object, whatever was assigned
        // before.
        thisAnimation = GetComponent<Animation>();
        // The run and idle clips are configured without an empty-name check, so those two names
        // must match clips; the others are skipped when their name is empty.
        thisAnimation[runAnimationName].wrapMode = WrapMode.Loop;
        // Layers order the clips: looping motion on 0, strafe and jump on 1, and the crash, stop,
        // shake, shrug and slip poses on 2, which take priority when blended.
        thisAnimation[runAnimationName].layer = 0;
        // Run plays at double speed and the strafes at triple.
        thisAnimation[runAnimationName].speed = 2;

        if(!string.IsNullOrEmpty(runRightStrafeAnimationName))
		{
            thisAnimation[runRightStrafeAnimationName].wrapMode = WrapMode.Once;
            thisAnimation[runRightStrafeAnimationName].layer = 1;
            thisAnimation[runRightStrafeAnimationName].speed = 3;
        }

        if(!string.IsNullOrEmpty(runLeftStrafeAnimationName))
		{
            thisAnimation[runLeftStrafeAnimationName].wrapMode = WrapMode.Once;
            thisAnimation[runLeftStrafeAnimationName].layer = 1;
            thisAnimation[runLeftStrafeAnimationName].speed = 3;
        }

        if(!string.IsNullOrEmpty(runJumpAnimationName))
		{
            // ClampForever holds the last frame after the clip ends instead of stopping, so
            // one-shot poses stay in place.
            thisAnimation[runJumpAnimationName].wrapMode = WrapMode.ClampForever;
            thisAnimation[runJumpAnimationName].layer = 1;
        }

        if(!string.IsNullOrEmpty(forwardDeathAnimationName))
		{
            thisAnimation[forwardDeathAnimationName].wrapMode = WrapMode.ClampForever;
            thisAnimation[forwardDeathAnimationName].layer = 2;
        }

        if(!string.IsNullOrEmpty(turnAndStopAnimationName))
		{
            thisAnimation[turnAndStopAnimationName].wrapMode = WrapMode.ClampForever;
            thisAnimation[turnAndStopAnimationName].layer = 2;
        }

        if(!string.IsNullOrEmpty(turnAndShakeAnimationName)) {
            thisAnimation[turnAndShakeAnimationName].wrapMode = WrapMode.ClampForever;
            thisAnimation[turnAndShakeAnimationName].layer = 2;
        }

        if(!string.IsNullOrEmpty(turnAndShrugAnimationName)) {
            thisAnimation[turnAndShrugAnimationName].wrapMode = WrapMode.ClampForever;
            thisAnimation[turnAndShrugAnimationName].layer = 2;
        }

        if(!string.IsNullOrEmpty(slippingAnimationName)) {
            thisAnimation[slippingAnimationName].wrapMode = WrapMode.ClampForever;
            thisAnimation[slippingAnimationName].layer = 2;
        }

        // Idle and run both default to drive; idle is set last, so when the names match its loop
        // and layer 0 are the final settings, the same as run's, and run's speed of 2 still
        // applies.
        thisAnimation[idleAnimationName].wrapMode = WrapMode.Loop;
        thisAnimation[idleAnimationName].layer = 0;
    }
    
    void Update() 
	{
        
    }

    /// <summary>
    /// Play without a mode stops the other clips on the same layer.
    /// </summary>
    public void PlayIdle() {
        thisAnimation.Play(idleAnimationName);
    }

    public void PlayRun() {
        thisAnimation.Play(runAnimationName);
    }

    public void PlayTurnAndStop() {
        thisAnimation.Play(turnAndStopAnimationName);
    }

    public void PlayTurnAndShake() {
        thisAnimation.Play(turnAndShakeAnimationName);
    }

    public void PlayTurnAndShrug() {
        thisAnimation.Play(turnAndShrugAnimationName);
    }

    public void PlaySlipping() {
        thisAnimation.Play(slippingAnimationName);
    }
}
