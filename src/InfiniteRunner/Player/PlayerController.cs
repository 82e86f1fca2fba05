using UnityEngine;
using InfiniteRunner.InfiniteGenerator;

namespace InfiniteRunner.Player
{
	public enum SlotPosition { Left, Center, Right }

	/// <summary>
	/// The rider: while running it goes speed units a second along the track's move direction, and a
	/// horizontal swipe (not while paused) moves it one lane (4.6 units) left or right, except inside a
	/// block-turn zone.
	/// </summary>
	public class PlayerController : MonoBehaviour
	{
		const float laneWidth = 4.6f;
		const float swipeLength = 40f;

		public static PlayerController instance;
		public float speed = 20f;
		[HideInInspector]
		public float distance;
		[HideInInspector]
		public bool running;

		private int lane;
		private bool turnBlocked;
		private float touchStartX;
		private Vector3 startPosition;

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
