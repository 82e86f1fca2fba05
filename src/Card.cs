/*
 * Animates a memory-game card flipping about its Y axis and reports when it has finished turning
 * face up. OnClick or Flip starts a rotation that Update eases over rotationDuration seconds. The
 * direction of that rotation depends on isShown, which changes only once a turn completes.
 * SetCardType assigns the face sprite and resets the card to face down and unmatched, and
 * OnCardSelected fires only after a turn ends face up.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
	public tk2dSprite cardFace;

	private const string SPRITE_SHIELD = "PowerUp_Item_Shield";
	private const string SPRITE_SODA = "powerup_speed";
	private const string SPRITE_MAGNET = "powerup_magnet";
	private const string SPRITE_LASER_PISTOL = "PowerUp_Item_ThrottleLaserPistol";
	private const string SPRITE_ROCKET = "powerup_rocket";
    private const string SPRITE_LIVES = "HeaderMenu_Bar_LifesIcon";
    private const string SPRITE_THC = "HeaderMenu_Bar_THCsIcon";
    private const string SPRITE_COIN = "HeaderMenu_Bar_CoinsIcon";

	private float rotationDuration = 0.4f;
	private float currentTime = 0f;

	private bool canRotate = false;
	private bool isShown = false;
	private bool isMatched = false;

	private CardType cardType;

	public event CardSelected OnCardSelected;
	public delegate void CardSelected(Card Card);

	public enum CardType
	{
		SHIELD,
		SODA,
		MAGNET,
		LASER_PISTOL,
		ROCKET
        ,
        LIFE,
        THC,
        COIN

	};

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (canRotate)
		{
			currentTime += Time.deltaTime;
			if (currentTime > rotationDuration)
			{
				currentTime = rotationDuration;
			}

			// Smootherstep easing curve
			float x = currentTime / rotationDuration;
			// Smootherstep maps 0..1 onto 0..1 with zero slope at both ends; for example x = 0.5
			// gives 0.125 × (0.5 × (3 − 15) + 10) = 0.125 × 4 = 0.5.
			x = x * x * x * (x* (6.0f * x - 15.0f) + 10.0f);

			float angle;
			if (isShown)
			{
				// LerpAngle takes the +180° path here, so the angle runs from 180 up to 360 rather
				// than down to 0; the face stays visible for the first half of the turn, up to
				// 270.
				angle = Mathf.LerpAngle(180f, 0f, x);
				cardFace.gameObject.SetActive(angle <= 270f);
			}
			else
			{
				angle = Mathf.LerpAngle(0f, 180f, x);
				cardFace.gameObject.SetActive(angle >= 90f);
			}
			this.transform.eulerAngles = new Vector3(0f, angle, 0f);

			// currentTime is clamped to rotationDuration, so x reaches exactly 1 and this block
			// runs once per flip; the event fires only on turning face up, so flipping back after
			// a mismatch raises nothing.
			if (x == 1f)
			{
				canRotate = false;
				isShown = !isShown;
				if (isShown && OnCardSelected != null)
					OnCardSelected(this);
			}
		}
	}

	void OnClick()
	{
        if (!isMatched)
        {
            if (!isShown)
            {
                Flip();
            }
        }

	}

	public void Flip ()
	{
		currentTime = 0;
		canRotate = true;
	}

	public void SetCardType(CardType cardtype)
	{
		cardType = cardtype;

		switch (cardType)
		{
			case CardType.SHIELD:

				cardFace.SetSprite (SPRITE_SHIELD);

				break;
			case CardType.SODA:
			
				cardFace.SetSprite (SPRITE_SODA);
			
				break;
			case CardType.LASER_PISTOL:
			
				cardFace.SetSprite (SPRITE_LASER_PISTOL);
			
				break;
			case CardType.ROCKET:
			
				cardFace.SetSprite (SPRITE_ROCKET);
			
				break;
			case CardType.MAGNET:
			
				cardFace.SetSprite (SPRITE_MAGNET);
			
				break;
            case CardType.COIN:

                cardFace.SetSprite(SPRITE_COIN);

                break;
            case CardType.LIFE:

                cardFace.SetSprite(SPRITE_LIVES);

                break;
            case CardType.THC:

                cardFace.SetSprite(SPRITE_THC);

                break;

		}

		cardFace.gameObject.SetActive (false);
		this.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
		canRotate = false;
		isMatched = false;
		isShown = false;
	}

	public bool Matches (Card card)
	{
		return card.cardType == cardType;
	}

	public void SetMatched (bool matched)
	{
		isMatched = matched;
	}
}
