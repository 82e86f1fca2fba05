/*
 * Runs the end-of-level cutscene. Start spawns copies of the selected character and, optionally,
 * the two other characters onto three placeholder objects; startOutro later begins a timer that
 * plays the scene animation after startDelay and stops it after length more seconds. When the
 * animation starts it asks IntroManager for a success or failure outro, with endless mode counted
 * as success. The Play methods let other code drive each spawned character's outro animations by
 * index.
 */
using UnityEngine;
using InfiniteRunner.Game;

public class OutroSequenceControl : MonoBehaviour {

    public Animation animation;
    public Camera camera;

    public float startDelay = 0.0f;
    
    /// <summary>
    /// Seconds since startOutro; only advances while started is set.
    /// </summary>
    float timer;

	bool playing;
	bool started;
    
    public float length = 1f;
    
    public bool isSuccess = true;
    
    public GameObject playerObject;
    public GameObject biker1Object;
    public GameObject biker2Object;

    GameObject playerObjectC;
    GameObject biker1ObjectC;
    GameObject biker2ObjectC;

    public bool userOtherPlayer1 = true;
    public bool userOtherPlayer2 = true;

	void Start () {
        timer = 0;

        // The two companions are the other two of characters 0 to 2; e.g. selecting 1 gives
        // companions 0 and 2. Any other selection leaves both at 0.
        int playerCharacter = DataManager.instance.GetSelectedCharacter();
        int player1Character = 0;
        int player2Character = 0;

        if(playerCharacter == 0) { player1Character = 1; player2Character = 2; }
        if(playerCharacter == 1) { player1Character = 0; player2Character = 2; }
        if(playerCharacter == 2) { player1Character = 1; player2Character = 0; }

        // Placeholder meshes are hidden so only the spawned characters are seen.
        playerObject.GetComponent<MeshRenderer>().enabled = false;
        biker1Object.GetComponent<MeshRenderer>().enabled = false;
        biker2Object.GetComponent<MeshRenderer>().enabled = false;

        GameObject playerCharacterPrefab = StaticData.instance.GetCharacterPrefab(playerCharacter);
        // Gameplay scripts are switched off on the shared prefab just for the Instantiate call, so
        // the copy comes out in outro mode, then switched back so the prefab stays usable for
        // play.
        playerCharacterPrefab.GetComponent<InfiniteRunner.Player.PlayerController>().enabled = false;
        playerCharacterPrefab.GetComponent<InfiniteRunner.Player.PlayerAnimation>().enabled = false;
        playerCharacterPrefab.GetComponent<OutroSequencePlayerControl>().enabled = true;
        playerObjectC = Instantiate(playerCharacterPrefab);
        playerCharacterPrefab.GetComponent<InfiniteRunner.Player.PlayerController>().enabled = true;
        playerCharacterPrefab.GetComponent<InfiniteRunner.Player.PlayerAnimation>().enabled = true;
        playerCharacterPrefab.GetComponent<OutroSequencePlayerControl>().enabled = false;

        if(userOtherPlayer1) {
            GameObject replicaPlayer1Prefab = StaticData.instance.GetCharacterPrefab(player1Character);
            replicaPlayer1Prefab.GetComponent<InfiniteRunner.Player.PlayerController>().enabled = false;
            replicaPlayer1Prefab.GetComponent<InfiniteRunner.Player.PlayerAnimation>().enabled = false;
            replicaPlayer1Prefab.GetComponent<OutroSequencePlayerControl>().enabled = true;
            biker1ObjectC = Instantiate(replicaPlayer1Prefab);
            replicaPlayer1Prefab.GetComponent<InfiniteRunner.Player.PlayerController>().enabled = true;
            replicaPlayer1Prefab.GetComponent<InfiniteRunner.Player.PlayerAnimation>().enabled = true;
            replicaPlayer1Prefab.GetComponent<OutroSequencePlayerControl>().enabled = false;
            // Each copy is parented to its placeholder with zeroed local position and rotation so
            // it takes the placeholder's pose.
            biker1ObjectC.transform.parent = biker1Object.transform;
            biker1ObjectC.transform.localPosition = Vector3.zero;
            biker1ObjectC.transform.localRotation = Quaternion.identity;
        }

        if(userOtherPlayer2) {
            GameObject replicaPlayer2Prefab = StaticData.instance.GetCharacterPrefab(player2Character);
            replicaPlayer2Prefab.GetComponent<InfiniteRunner.Player.PlayerController>().enabled = false;
            replicaPlayer2Prefab.GetComponent<InfiniteRunner.Player.PlayerAnimation>().enabled = false;
            replicaPlayer2Prefab.GetComponent<OutroSequencePlayerControl>().enabled = true;
            biker2ObjectC = Instantiate(replicaPlayer2Prefab);
            replicaPlayer2Prefab.GetComponent<InfiniteRunner.Player.PlayerController>().enabled = true;
            replicaPlayer2Prefab.GetComponent<InfiniteRunner.Player.PlayerAnimation>().enabled = true;
            replicaPlayer2Prefab.GetComponent<OutroSequencePlayerControl>().enabled = false;
            biker2ObjectC.transform.parent = biker2Object.transform;
            biker2ObjectC.transform.localPosition = Vector3.zero;
            biker2ObjectC.transform.localRotation = Quaternion.identity;
        }

        playerObjectC.transform.parent = playerObject.transform;
        playerObjectC.transform.localPosition = Vector3.zero;
        playerObjectC.transform.localRotation = Quaternion.identity;
	}
	
	void Update () {
		if(started)
		{
			timer += Time.deltaTime;
			
			if(!playing && timer > startDelay)
			{
				playing = true;
				animation.wrapMode = WrapMode.ClampForever;
				animation.Play();
			
				if(isSuccess) 
				{
					// The outro manager is given half a second less than the animation length,
					// e.g. 4.5 for a length of 5.
					IntroManager.instance.startOutroSuccess(length-0.5f);
				} 
				else if(GameManager.instance.gaimAim == GameAim.Endless) 
				{
					IntroManager.instance.startOutroSuccess(length-0.5f);
				} 
				else 
				{
					IntroManager.instance.startOutroFailure(length-0.5f);
				}
            	
			}
			else 
			{
				// Reached on every started frame except the one that begins playback, so the
				// camera is switched on during the delay and while playing.
				camera.enabled = true;
			}
			
			// Once startDelay plus length has passed, playback stops and started is cleared, so
			// another startOutro call is needed to run it again.
			if(playing && timer > startDelay + length) 
			{
				playing = false;
				started = false;
				animation.Stop();
			}
		}
	}
	
	public void startOutro() 
	{
		started = true;
		timer = 0;
    }

    /// <summary>
    /// Maps 0 to the player copy and 1 and 2 to the two companion copies; other indices return
    /// null.
    /// </summary>
    OutroSequencePlayerControl getAnimationForCharacter(int character) {
        if(character == 0) return playerObjectC.GetComponent<OutroSequencePlayerControl>();
        if(character == 1) return biker1ObjectC.GetComponent<OutroSequencePlayerControl>();
        if(character == 2) return biker2ObjectC.GetComponent<OutroSequencePlayerControl>();
        return null;
    }

	public void PlayIdle(int character) 
	{
        getAnimationForCharacter(character).PlayIdle();
    }

    public void PlayRun(int character) 
	{
        getAnimationForCharacter(character).PlayRun();
    }

    public void PlayTurnAndStop(int character) 
	{
        getAnimationForCharacter(character).PlayTurnAndStop();
    }

    public void PlayTurnAndShake(int character) 
	{
        getAnimationForCharacter(character).PlayTurnAndShake();
    }

    public void PlayTurnAndShrug(int character) 
	{
        getAnimationForCharacter(character).PlayTurnAndShrug();
    }
    
    public void PlaySlipping(int character) 
	{
        getAnimationForCharacter(character).PlaySlipping();
    }
}
