/*
 * Moves a missile each frame while the game is not paused, homing on a target given by reTarget or
 * else flying along direction times speed, and destroys it once 4 seconds have passed, when
 * GameManager reports the player's death, or when it is disabled.
 */
using InfiniteRunner.Game;
using UnityEngine;

public class missileBulletScript : MonoBehaviour
{

    public Vector3 direction;
    public float speed = -15;
    private bool paused = false;
    private float totalTimeActive = 0;
    private Transform target = null;
	// Use this for initialization

    void Start()
    {
        GameManager.instance.OnPauseGame += GamePaused;
		GameManager.instance.OnPlayerDeath += playerHit;
    }

    void OnDestroy()
    {
        GameManager.instance.OnPauseGame -= GamePaused;
		GameManager.instance.OnPlayerDeath -= playerHit;
    }
	// Update is called once per frame
	void Update () {
	    if (!paused)
	    {
	        if (target != null)
	        {
	            Vector3 pos = transform.position;
                  Vector3 newDir = target.position - transform.position;
                newDir = Vector3.Normalize(newDir);
	            // Speed is made positive for homing, since the default -15 would otherwise carry
	            // it away from the target.
	            transform.position = pos + newDir * Mathf.Abs(speed) * Time.deltaTime;
	            transform.rotation = Quaternion.LookRotation(newDir);
	        }
	        else
	        {
	            Vector3 pos = transform.position;
	            // Without a target the sign of speed counts, so the default -15 moves against
	            // direction.
	            transform.position = pos + direction*speed*Time.deltaTime;
	        }
	    }
        // Counted outside the pause check, so time spent paused still uses up the 4-second life.
        totalTimeActive += Time.deltaTime;
        if (totalTimeActive > 4)
        {
            Destroy(gameObject);
        }
	}

    public void GamePaused(bool ispaused)
    {
        paused = ispaused;
    }

    public void playerHit()
    {
        Destroy(gameObject);
    }

    void OnDisable()
    {
        Destroy(gameObject);
    }

    public void reTarget(Transform newTarget)
    {
        target = newTarget;
    }
}
