/*
 * Shows one mini-game panel at a time and runs the two trivia quizzes. For a quiz, startGame
 * resets the index and score and builds the question set from localized text and a table of
 * correct answers. It then shows the first question through TriviaGUIManager and applies that
 * quiz's visual theme. nextTriviaQuestion reads the player's pick back from TriviaGUIManager,
 * counts it if correct, and either shows the next question or a completion popup. questions,
 * questionIndex and correctAnswerCount are shared between these calls, so startGame must run
 * before questions are advanced.
 */
using System;

using UnityEngine;
using InfiniteRunner.Game;

using SmartLocalization;

namespace MiniGames
{
	public class MiniGameManager : MonoBehaviour {

		public enum MiniGameType {
			QUIZONE,
			QUIZTWO,
			MEMORY,
			PHRASEMATCH
		}

		const string QUESTION_TITLE_KEY = "trivia{0}.question{1}.title";
		const string QUESTION_ANSWER_KEY = "trivia{0}.question{1}.answer{2}";

		public static MiniGameManager instance;
		/// <summary>
		/// Each entry is the index, 0 to 2, of the correct answer for the question at that
		/// position; the array's length must equal triviaLength.
		/// </summary>
		int[] TRIVIA_1_ANSWERS = {0, 1, 1, 2, 0};
		int[] TRIVIA_2_ANSWERS = {1, 2, 0, 2, 0};

		/// <summary>
		/// Sets the number of questions loaded per quiz and is also shown as the total in the
		/// completion popup; with the tables above it must be 5.
		/// </summary>
		public int triviaLength;			// for quiz 1 and 2
		public TriviaGUIManager triviaGUIManager;
		public GameObject trivia;
		public SayingGameManager sayingsGameManager;
		public MatchManager matchManager;
		public GameObject match;

		int questionIndex;
		int correctAnswerCount;
		Question[] questions;

		#region MonoBehaviour Functions

		public void Awake() {

			// Only the first instance is kept; later ones leave the static reference alone.
			if (instance == null) {
				instance = this;
			}
		}

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		}
		
		#endregion

		public void startGame(MiniGameType miniGameType) {
			switch (miniGameType) {
			case MiniGameType.QUIZONE:
				sayingsGameManager.gameObject.SetActive(false);
				trivia.SetActive(true);
				match.SetActive(false);
				questionIndex = 0;
				correctAnswerCount = 0;
				questions = loadQuestions(MiniGameType.QUIZONE);
				showQuestionForIndex(0);
				// Runs after the first question is shown: it switches the default sprite and
				// repaints all three backgrounds, so the first question takes this quiz's theme.
				triviaGUIManager.setQuiz(0);

				break;
			case MiniGameType.QUIZTWO:
				sayingsGameManager.gameObject.SetActive(false);
				trivia.SetActive(true);
				match.SetActive(false);
				questionIndex = 0;
				correctAnswerCount = 0;
				questions = loadQuestions(MiniGameType.QUIZTWO);
				showQuestionForIndex(0);
				triviaGUIManager.setQuiz(1);

				break;
			case MiniGameType.PHRASEMATCH:
				trivia.SetActive(false);
				match.SetActive(false);
				sayingsGameManager.gameObject.SetActive(true);
				// Clears the phrase game's score and pair count so it starts over.
				sayingsGameManager.Reset();
				break;
			case MiniGameType.MEMORY:
				sayingsGameManager.gameObject.SetActive(false);
				trivia.SetActive(false);
				match.SetActive(true);
				matchManager.SetupGame();

				break;
			default:
				trivia.SetActive(false);
				match.SetActive(true);
				break;
			}
		}

		public int getCorrectAnswerCount() {
			return correctAnswerCount;
		}

		#region Private Methods

		void showQuestionForIndex(int index) {
			triviaGUIManager.showQuestion(questions[index]);
		}


		void nextTriviaQuestion() {
			// With nothing selected the call does nothing, so the player cannot skip a question.
			if (triviaGUIManager.isAnyAnswerSelected()) {
				// Incremented before the bounds check: after the fifth of five answers the index
				// becomes 5, which fails the check and opens the popup.
				questionIndex++;

				if (triviaGUIManager.correctAnswerSelected()) {
					correctAnswerCount++;
				}

				if (questionIndex < questions.Length) {
					showQuestionForIndex(questionIndex);
				} else {

					if (Debug.isDebugBuild) {
						Debug.Log("Got answers correct: " + correctAnswerCount);
					}

					PopUpGUIController.instance.showPopup(PopUpType.infoScreenExplicitText, "Quiz Complete", "You got " + getCorrectAnswerCount() + " out of " + triviaLength + " correct!");
					GalleryPopUpGUIController.instance.hidePopUp();
				}
			}
		}

		Question[] loadQuestions(MiniGameType miniGameType) {
			int[] answers;
			int quizNum;

			if (miniGameType == MiniGameType.QUIZONE) {
				answers = TRIVIA_1_ANSWERS;
				quizNum = 1;
			} else if (miniGameType == MiniGameType.QUIZTWO) {
				answers = TRIVIA_2_ANSWERS;
				quizNum = 2;
			} else {
				if (Debug.isDebugBuild) {
					Debug.LogError("Error: tried to load questions for invalid mini game type.");
				}
				return null;
			}

			// A table whose length differs from triviaLength stops loading, so no question reads
			// past the table's end.
			if (answers.Length != triviaLength) {
				if (Debug.isDebugBuild) {
					Debug.LogError(String.Format("Error: tried to load answers for invalid quiz length ({0}).", triviaLength));
				}
				return null;
			}

			Question[] questions = new Question[triviaLength];

			for (int questionNum = 0; questionNum < triviaLength; questionNum++) {
				Question question = new Question();

				question.answerIndex = answers[questionNum];
				// Quiz numbers are 1-based and question numbers 0-based, e.g. quiz 1, question 0
				// gives "trivia1.question0.title" and its last answer key
				// "trivia1.question0.answer2".
				question.questionText = LanguageManager.Instance.GetTextValue(String.Format(QUESTION_TITLE_KEY, quizNum, questionNum));
				for (int answerNum = 0; answerNum < question.answers.Length; answerNum++) {
					question.answers[answerNum] = LanguageManager.Instance.GetTextValue(String.Format(QUESTION_ANSWER_KEY, quizNum, questionNum, answerNum));
				}
				questions[questionNum] = question;
			}
			return questions;
		}
		#endregion
	}

	public class Question {
		/// <summary>
		/// Three answers per question, matching the three answer text meshes and background sprites
		/// in TriviaGUIManager.
		/// </summary>
		const int NUM_ANSWERS_PER_Q = 3;
		public string questionText;
		public int answerIndex;		// index of correct answer
		public string[] answers = new string[NUM_ANSWERS_PER_Q];
	}
}
