/*
 * Displays one trivia question with its three answers and records which answer the player picked.
 * It shows the pick by swapping that answer's background sprite. MiniGameManager passes questions
 * in through showQuestion and asks for the selection and whether it is correct. The setAnswer
 * methods are the selection entry points. setQuiz picks one of two colour themes by swapping the
 * default and selected sprite names.
 */
using UnityEngine;

namespace MiniGames
{
	public class TriviaGUIManager : MonoBehaviour {
		
		public tk2dTextMesh questionTitle;
		public tk2dTextMesh answer0;
		public tk2dTextMesh answer1;
		public tk2dTextMesh answer2;
		public tk2dSprite answer0Bkgd;
		public tk2dSprite answer1Bkgd;
		public tk2dSprite answer2Bkgd;
		public tk2dSprite characterImage1;
		public tk2dSprite characterImage2;
		
		/// <summary>
		/// Not constant: setQuiz swaps these two names, so quiz two highlights in gold on a green
		/// default.
		/// </summary>
		string DEFAULT_IMAGE = "AnswerBox_Gold";
		string SELECTED_IMAGE = "AnswerBox_Green";
		
		/// <summary>
		/// -1 means no answer picked; showQuestion resets it for each new question.
		/// </summary>
		int selectedAnswerIndex = -1;
		Question currQuestion;
		
		#region MonoBehaviour Functions
		
		// Use this for initialization
		void Start () {	
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		#endregion

		/// <summary>
		/// 0 selects the first theme and character image; any other value selects the second.
		/// </summary>
		public void setQuiz(int num) {
			if (num == 0) {
				DEFAULT_IMAGE = "AnswerBox_Gold";
				SELECTED_IMAGE = "AnswerBox_Green";
				characterImage1.gameObject.SetActive(true);
				characterImage2.gameObject.SetActive(false);
				answer0Bkgd.SetSprite(DEFAULT_IMAGE);
				answer1Bkgd.SetSprite(DEFAULT_IMAGE);
				answer2Bkgd.SetSprite(DEFAULT_IMAGE);
			} else {
				DEFAULT_IMAGE = "AnswerBox_Green";
				SELECTED_IMAGE = "AnswerBox_Gold";
				characterImage1.gameObject.SetActive(false);
				characterImage2.gameObject.SetActive(true);
				answer0Bkgd.SetSprite(DEFAULT_IMAGE);
				answer1Bkgd.SetSprite(DEFAULT_IMAGE);
				answer2Bkgd.SetSprite(DEFAULT_IMAGE);
			}
		}

		public void showQuestion(Question question) {
			currQuestion = question;

			questionTitle.text = currQuestion.questionText;
			answer0.text = currQuestion.answers[0];
			answer1.text = currQuestion.answers[1];
			answer2.text = currQuestion.answers[2];
			selectedAnswerIndex = -1;

			answer0Bkgd.SetSprite(DEFAULT_IMAGE);
			answer1Bkgd.SetSprite(DEFAULT_IMAGE);
			answer2Bkgd.SetSprite(DEFAULT_IMAGE);
		}

		/// <summary>
		/// Each setter highlights only its own answer and returns the other two to the default
		/// sprite.
		/// </summary>
		public void setAnswer0() {
			selectedAnswerIndex = 0;
			answer0Bkgd.SetSprite(SELECTED_IMAGE);
			answer1Bkgd.SetSprite(DEFAULT_IMAGE);
			answer2Bkgd.SetSprite(DEFAULT_IMAGE);
		}
		public void setAnswer1() {
			selectedAnswerIndex = 1;
			answer0Bkgd.SetSprite(DEFAULT_IMAGE);
			answer1Bkgd.SetSprite(SELECTED_IMAGE);
			answer2Bkgd.SetSprite(DEFAULT_IMAGE);
		}
		public void setAnswer2() {
			selectedAnswerIndex = 2;
			answer0Bkgd.SetSprite(DEFAULT_IMAGE);
			answer1Bkgd.SetSprite(DEFAULT_IMAGE);
			answer2Bkgd.SetSprite(SELECTED_IMAGE);
		}

		public int getSelectedAnswerIndex() {
			return selectedAnswerIndex;
		}

		public bool correctAnswerSelected() {
			// With no selection, -1 never equals a valid answer index from 0 to 2, so this is
			// false.
			return selectedAnswerIndex == currQuestion.answerIndex;
		}

		public bool isAnyAnswerSelected() {
			return selectedAnswerIndex != -1;
		}
	}
}
