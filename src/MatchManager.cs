/*
 * Runs a pairs-matching game over the Card components on this object's children. SetupGame deals
 * two of every card type in shuffled order and subscribes to each card's reveal event.
 * OnCardSelection pairs successive reveals, marks matches or flips both cards back, and counts
 * attempts. When every pair is matched it computes the seconds elapsed since the first reveal and
 * shows them in a popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using InfiniteRunner.Game;

public class MatchManager : MonoBehaviour
{
	private Card currentlySelectedCard;

    private int numMatches = 0;
    private int numPairs;

    private DateTime? startTime = null;
    private int GameDurationSeconds = -1;

    private int numMatchAttempts = 0;
    

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// Deal a shuffled pair of each card type to the child cards
	public void SetupGame()
	{
        startTime = null;
        GameDurationSeconds = -1;

        numMatches = 0;

		IList<Card.CardType> cardTypes = new List<Card.CardType>();
		// One pair per enum value, so eight types need sixteen children; each child takes the
		// list's front entry, so there must be no more children than entries.
		numPairs = Enum.GetValues (typeof(Card.CardType)).Length;
        numMatchAttempts = 0;
		foreach (Card.CardType cardType in Enum.GetValues(typeof(Card.CardType)))
		{

			cardTypes.Add (cardType);
			cardTypes.Add (cardType);

		}

		Shuffle (cardTypes);

		foreach (Transform child in transform)
		{
			GameObject cardObject = child.gameObject;
			Card card = (Card)cardObject.GetComponent ("Card");
			Card.CardType type = cardTypes [0];
			cardTypes.RemoveAt (0);
			card.SetCardType (type);
			// Removing before adding keeps one subscription per card across repeated SetupGame
			// calls.
			card.OnCardSelected -= OnCardSelection;
			card.OnCardSelected += OnCardSelection;
		}

	}

	public void OnCardSelection(Card card)
	{
		// If first card selected then set it to the currently selected card
		if (currentlySelectedCard == null)
		{
			currentlySelectedCard = card;
            if(startTime == null)
                startTime = DateTime.Now;
			return;
		}

        numMatchAttempts++;

		// cards match
		if (currentlySelectedCard.Matches (card))
		{
			card.SetMatched (true);
			currentlySelectedCard.SetMatched (true);
            numMatches++;
		}
		// cards do not match
		else
		{
			// Both cards are face up here, so Flip turns them back down without raising another
			// selection.
			card.Flip ();
			currentlySelectedCard.Flip ();
		}

        if (numMatches >= numPairs)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Game finished");
            }

            DateTime now = DateTime.Now;
            TimeSpan diff = now.Subtract(startTime.Value);
            GameDurationSeconds = (int)diff.TotalSeconds;

            if (Debug.isDebugBuild)
            {
                Debug.Log(string.Format("Game duration {0} num matches {1}", GameDurationSeconds, numMatchAttempts));
            }

            PopUpGUIController.instance.showPopup(PopUpType.infoScreenExplicitText, "Game Complete", "You took " + GameDurationSeconds + " seconds and " + numMatchAttempts + " matches!");

            GalleryPopUpGUIController.instance.hidePopUp();
        }

		currentlySelectedCard = null;
	}

	private void Shuffle(IList<Card.CardType> list)
	{
		int n = list.Count;
		while (n > 1)
		{
			n--;
			// Random.Range with ints excludes the upper bound, so k covers 0..n inclusive, as this
			// swap shuffle needs; at n = 15, k is 0 to 15.
			int k = UnityEngine.Random.Range(0, n + 1);
			Card.CardType value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

    public int GetTotalNumMatchAttempts()
    {
        return numMatchAttempts;
    }

    public int GetGameDuration()
    {
        return GameDurationSeconds;
    }
}
