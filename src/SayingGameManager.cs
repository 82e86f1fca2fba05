/*
 * Runs the phrase-matching game. The player picks two buttons with different tags, and the pair is
 * drawn in a shared colour. SetButton collects the two picks, and Update scores the pair once both
 * are set. Update then locks both buttons and advances _answerIndex, which also selects the next
 * pair's colour. After six pairs a popup shows the score, and Reset zeroes the count and the score
 * for a new round.
 */
using System;

using UnityEngine;
using InfiniteRunner.Game;

public class SayingGameManager : MonoBehaviour
{
	public tk2dTextMesh textMesh;

	private SayingsButton _selectedButtonOne;
	private SayingsButton _selectedButtonTwo;
	/// <summary>
	/// Indexed by _answerIndex, so each of the six pairs gets its own colour.
	/// </summary>
	private Color[] connectionColors = { Color.red, Color.green, Color.blue, Color.yellow, Color.gray, Color.black } ;

    private int _score;
	private int _answerIndex;

    public int Score
    {
        get { return _score; }
    }
	// Update is called once per frame
	void Update ()
	{
 		if(_selectedButtonOne == null || _selectedButtonTwo == null)
		{
			return;
		}

 		// A pair is correct when the first button's Index equals the second's matchingIndex.
 		if(_selectedButtonOne.Index == _selectedButtonTwo.matchingIndex)
		{
			if(Debug.isDebugBuild){
					Debug.Log("Correct Match");
				}
			_score++;
			
		}else{
			if(Debug.isDebugBuild){
					Debug.Log("Incorrect Match");
				}
		}

		_answerIndex++;
		
		_selectedButtonOne.Locked = true;
		_selectedButtonTwo.Locked = true;

		_selectedButtonOne = null;
		_selectedButtonTwo = null;

		if(_answerIndex >= 6)
		{
            PopUpGUIController.instance.showPopup(PopUpType.infoScreenExplicitText, "Game Complete", "You got " + Score.ToString() + " phrases right!");
            GalleryPopUpGUIController.instance.hidePopUp();
		}
	}

	public void SetButton(SayingsButton button)
	{
		// First pick takes the next pair colour, a different-tag button completes the pair in the
		// same colour, and picking the first button again clears it to white. Another button with
		// the same tag replaces the first pick.
		if(_selectedButtonOne == null)
		{
			button.connectionIcon.color = connectionColors[_answerIndex];
			_selectedButtonOne = button;
		}else if (_selectedButtonOne.tag != button.tag) {
			button.connectionIcon.color = _selectedButtonOne.connectionIcon.color;
			_selectedButtonTwo = button;
		} else if (button == _selectedButtonOne) {
			_selectedButtonOne.connectionIcon.color = new Color(1f,1f,1f);
			_selectedButtonOne = null;
		} else {
			_selectedButtonOne.connectionIcon.color = new Color(1f,1f,1f);
			button.connectionIcon.color = connectionColors[_answerIndex];
			_selectedButtonOne = button;
		}
	}


	public void Reset(){
		_answerIndex = 0;
		_score = 0;
		textMesh.transform.parent.gameObject.SetActive(false);
	}
}
