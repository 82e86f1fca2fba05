/*
 * Makes a cone fly off when an object on the Player layer enters its trigger: it gets a velocity
 * away from the player, mostly along the run direction, then falls under gravity while tumbling
 * about a random axis. The start pose is captured in Awake and restored in OnDisable, so a reused
 * cone comes back upright and still.
 */
using UnityEngine;
using InfiniteRunner.InfiniteGenerator;
using InfiniteRunner.Player;

namespace InfiniteRunner.Player
{
    public class ConeCollision : MonoBehaviour
    {
        int playerLayer;
        Collider[] colliders;

        Vector3 velocity = Vector3.zero;
        bool _knocked = false;
		Vector3 _knockBackDir;
		Vector3 _rotationAxis;

        Vector3 startPosition;
        Vector3 startRotation;

        void Awake(){
            colliders = GetComponents<Collider>();

            playerLayer = LayerMask.NameToLayer("Player");

            startPosition = transform.localPosition;
            startRotation = transform.localRotation.eulerAngles;
        }
        void Start()
        {
        
        }
        void Update()
        {
			if(!_knocked) {
				return;
			}
			// Gravity of 54 units per second squared (1.8 a frame at 30 frames a second).
			velocity += Vector3.down*54f*Time.deltaTime;

			transform.Translate(Time.deltaTime*velocity, Space.World);
			transform.Rotate(_rotationAxis, Time.deltaTime*360, Space.Self);
        }

        public void OnTriggerEnter(Collider other)
        {
            // collide with player set moving
            if(other.gameObject.layer == playerLayer)
            {
				Vector3 dir = InfiniteObjectGenerator.instance.GetMoveDirection();
				_knocked = true;
				_knockBackDir = transform.position - other.transform.position;
				_knockBackDir += Vector3.up*0.25f;
				// The push is cut to a quarter on whichever axis lies across the track, judged
				// from the generator's move direction; e.g. running along z keeps the z push but
				// scales x by 0.25.
				if(dir.z != 0) {
					_knockBackDir.x *= 0.25f;
				}
				else if(dir.x != 0) {
					_knockBackDir.z *= 0.25f;
				}
				_knockBackDir += new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f));
				// Launch speed is 1.5 times the player's current speed, in the direction of the
				// offset.
				velocity = _knockBackDir.normalized*PlayerController.instance.getPlayerSpeed()*1.5f;
				_rotationAxis =  new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
                if(Debug.isDebugBuild) Debug.Log("Cones Hit by : " + other.name);
            }
        }

        void OnDisable(){
            _knocked = false;
            transform.localPosition = startPosition;
            transform.localRotation = Quaternion.Euler(startRotation);
        }
    }
}
