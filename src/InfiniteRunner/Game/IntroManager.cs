/*
 * Runs the character dialogue shown before a level and the results screen shown after it, on one
 * overlay made of backgrounds, characters, a speech bubble and score panels. startIntro walks
 * introSteps: the showCurrentStep coroutine builds each step, next advances currentStep, and skip
 * hands control to the camera and in-game GUI once the steps are finished or skipped.
 * startOutroSuccess, startOutroFailure and startOutroCrash run showLevelEnd instead, which
 * animates the score, coin, reward or power-up suggestion panels and then lets next load the MAIN
 * scene. Both coroutines set stepInProgress while they animate, and next and skip do nothing while
 * it is set. Start caches the component references these coroutines use, so it has to run before
 * any start method is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InfiniteRunner.Player;
using InfiniteRunner.Util;
using SmartLocalization;
using UnityEngine;

namespace InfiniteRunner.Game
{
	/// <summary>
	/// Scene component that owns the intro and results overlay and switches it between the Intro,
	/// OutroSuccess, OutroFail and OutroCrash states.
	/// </summary>
	public class IntroManager : MonoBehaviour
	{
		public GameObject facebookShareLevelCompleted;
		public GameObject facebookShareEndlessHighScore;
		/// <summary>
		/// Set in Awake to the most recent instance, so other scripts can reach the overlay without
		/// a scene lookup.
		/// </summary>
		public static IntroManager instance;
		/// <summary>
		/// Localization key for the failure message; its text must contain "$$$$", which
		/// showLevelEnd replaces with the level progress count.
		/// </summary>
		public String failureString;
		/// <summary>
		/// Dialogue steps for the Intro state; getSteps and getNumberOfSteps choose between this
		/// array and the two outro arrays by currentState.
		/// </summary>
		public IntroStep[] introSteps;
		public IntroStep[] outroSuccessOptions;
		public IntroStep[] outroFailureOptions;
		public GameObject backgroundObject;
		public GameObject backgroundObject2;
		private tk2dSprite backgroundSprite;
		private tk2dSprite backgroundSprite2;
		public GameObject bottomBar;
		public GameObject centerCharacterObject;
		/// <summary>
		/// Local position the character holder returns to for plain text steps; question steps
		/// raise it by 0.4 on y.
		/// </summary>
		private Vector3 CenterCharacterPositionNormal = new Vector3(0, -2.14f, -0.07f);
		/// <summary>
		/// World x of the character holder, read in Start before any step moves it.
		/// </summary>
		private double centerCharacterOrigXPos;
		public GameObject skipButtonObject;
		public GameObject nextButtonObject;
		private tk2dButton skipButtonSprite;
		private tk2dButton nextButtonSprite;
		public GameObject textObject;
		public GameObject textObjectTall;
		public GameObject textBubbleBottomObject;
		public GameObject textBoxBack;
		public GameObject textBoxBackBlackBar;
		public tk2dSprite textBoxBackTipLeftL;
		public tk2dSprite textBoxBackTipCentreL;
		public tk2dSprite textBoxBackTipRightL;
		public tk2dSprite textBoxBackTipRightNone;
		public tk2dSprite textBoxBackTipLeftR;
		public tk2dSprite textBoxBackTipCentreR;
		public tk2dSprite textBoxBackTipRightR;
		/// <summary>
		/// Scaled in Start together with the other overlay roots so the text layout follows the
		/// screen width.
		/// </summary>
		public GameObject textScaler;
		public GameObject textBoxBackTall;

		public GameObject textObjectAnswer1;
		public GameObject textObjectAnswer2;
		public GameObject textObjectAnswer3;
		public GameObject textBoxTallAnswer1back;
		public GameObject textBoxTallAnswer2back;
		public GameObject textBoxTallAnswer3back;

		public GameObject successFailImage;
		public GameObject successFailImage2;
		public tk2dSprite failureCharlieImage;
		Color successGreen = new Color (18 / 256f, 116 / 256f, 23 / 256f);
		Color failureRed = new Color (216 / 256f, 46 / 256f, 46 / 256f);
		public GameObject restartButton;

		private tk2dTextMesh textMesh;
		private tk2dTextMesh textMeshTall;
		private tk2dTextMesh textMeshTallAnswer1;
		private tk2dTextMesh textMeshTallAnswer2;
		private tk2dTextMesh textMeshTallAnswer3;
		private tk2dSprite textBubbleBottomSprite;
		private tk2dSprite textBoxBackSprite;
		private tk2dSprite textBoxBackBlackBarSprite;
		private tk2dSprite textBoxBackTallSprite;
		private tk2dTiledSprite textBoxTallAnswer1BackSprite;
		private tk2dTiledSprite textBoxTallAnswer2BackSprite;
		private tk2dTiledSprite textBoxTallAnswer3BackSprite;
		private tk2dTextMesh successFailImageSprite;
		private tk2dTextMesh successFailImageSprite2;

		private StaticData staticData;
		
		/// <summary>
		/// Index into the array returned by getSteps; showLevelEnd sets it to -1 because the
		/// results screen uses no step.
		/// </summary>
		private Int32 currentStep;

		/// <summary>
		/// Selects the step array and the branches in showCurrentStep, showLevelEnd, next and skip;
		/// set only by the start methods.
		/// </summary>
		private CurrentState currentState;

		/// <summary>
		/// Input gate: true while a step or results animation runs, and next and skip ignore calls
		/// until a coroutine clears it.
		/// </summary>
		private Boolean stepInProgress;

		public tk2dSprite alphaBackObject;
		public tk2dSprite panelScoreBackground;
		public tk2dTextMesh panelScoreText;
		public tk2dSprite panelCoinsBackground;
		public tk2dTextMesh panelCoinsText;
		public tk2dSprite panelRewardBackground;
		public tk2dSprite panelRewardImage;
		public tk2dTextMesh panelRewardTitleText;
		public tk2dTextMesh panelRewardCostText;

		public tk2dTextMesh failureText;

		public GameObject failureSuggestionBackground;
		public tk2dSprite failureSuggestionImage;
		public tk2dTextMesh failureSuggestionText;
		public tk2dTextMesh failureSuggestionText2;

		/// <summary>
		/// Takes the shared StaticData, loads the language and publishes this component as instance
		/// before any Start runs.
		/// </summary>
		public void Awake ()
		{
			staticData = StaticData.instance;
			staticData.LoadLanguage ();
			instance = this;
		}
		
		// Use this for initialization
		public void Start ()
		{
			// Loads the language again, then hides every panel so nothing shows until a start
			// method is called.
			staticData.LoadLanguage ();
			restartButton.SetActive (false);
			alphaBackObject.gameObject.SetActive (false);
			panelScoreBackground.gameObject.SetActive (false);
			panelCoinsBackground.gameObject.SetActive (false);
			panelRewardBackground.gameObject.SetActive (false);

			// Read before hideAll and before any step moves the holder.
			centerCharacterOrigXPos = centerCharacterObject.transform.position.x;

			// String-based GetComponent with "as" yields null when the object lacks that
			// component, and later uses of these references would then fail.
			skipButtonSprite = skipButtonObject.GetComponent ("tk2dButton") as tk2dButton;
			nextButtonSprite = nextButtonObject.GetComponent ("tk2dButton") as tk2dButton;
		
			textBoxBackSprite = textBoxBack.GetComponent ("tk2dSprite") as tk2dSprite;
			textBoxBackBlackBarSprite = textBoxBackBlackBar.GetComponent ("tk2dSprite") as tk2dSprite;
			textBoxBackTallSprite = textBoxBackTall.GetComponent ("tk2dSprite") as tk2dSprite;
			textMesh = textObject.GetComponent ("tk2dTextMesh") as tk2dTextMesh;
			textMeshTall = textObjectTall.GetComponent ("tk2dTextMesh") as tk2dTextMesh;
			textMeshTallAnswer1 = textObjectAnswer1.GetComponent ("tk2dTextMesh") as tk2dTextMesh;
			textMeshTallAnswer2 = textObjectAnswer2.GetComponent ("tk2dTextMesh") as tk2dTextMesh;
			textMeshTallAnswer3 = textObjectAnswer3.GetComponent ("tk2dTextMesh") as tk2dTextMesh;

			textBoxTallAnswer1BackSprite = textBoxTallAnswer1back.GetComponent ("tk2dTiledSprite") as tk2dTiledSprite;
			textBoxTallAnswer2BackSprite = textBoxTallAnswer2back.GetComponent ("tk2dTiledSprite") as tk2dTiledSprite;
			textBoxTallAnswer3BackSprite = textBoxTallAnswer3back.GetComponent ("tk2dTiledSprite") as tk2dTiledSprite;

			backgroundSprite = backgroundObject.GetComponent ("tk2dSprite") as tk2dSprite;
			backgroundSprite2 = backgroundObject2.GetComponent ("tk2dSprite") as tk2dSprite;

			successFailImageSprite = successFailImage.GetComponent ("tk2dTextMesh") as tk2dTextMesh;
			successFailImageSprite2 = successFailImage2.GetComponent ("tk2dTextMesh") as tk2dTextMesh;

			hideAll ();

			centerCharacterObject.SetActive (true);
			failureText.gameObject.SetActive (false);

			// Scales the overlay by screen width against a 3.84 unit reference width; for example,
			// a 7.68 unit wide screen gives a scale of 2 and a 3.84 unit screen keeps scale 1.
			Rect extentsRect = tk2dCamera.Instance.ScreenExtents;
			float width = extentsRect.width;
			float scale = width / 3.84f;
			centerCharacterObject.transform.localScale = new Vector3(scale, scale, scale);
			textObject.transform.localScale = new Vector3(scale, scale, scale);
			textScaler.transform.localScale = new Vector3(scale, scale, scale);
			skipButtonObject.transform.localScale = new Vector3(scale, scale, scale);
			nextButtonObject.transform.localScale = new Vector3(scale, scale, scale);
			alphaBackObject.transform.localScale = new Vector3(scale, scale, scale);


			failureSuggestionBackground.SetActive (false);

			failureCharlieImage.gameObject.SetActive (false);

			facebookShareLevelCompleted.SetActive (false);
			facebookShareEndlessHighScore.SetActive (false);
		}

		void Update ()
		{
		}

		/// <summary>
		/// Starts the Intro state at step 0 after an optional delay in seconds.
		/// </summary>
		public void startIntro (Single delay = 0)
		{
			currentState = CurrentState.Intro;
			currentStep = 0;
			// A restart flag stored in PlayerPrefs skips the dialogue once: it is cleared first so
			// the next load shows the intro again, then the overlay is hidden and skip starts the
			// game at once.
			if (PlayerPrefs.GetInt ("FromRestart", 0) == 1) {
				PlayerPrefs.SetInt ("FromRestart", 0);
				currentStep = getNumberOfSteps () - 1;
				hideAll ();
				skip ();
				return;
			}
			// With an empty introSteps array the overlay is hidden and the game starts straight
			// away; otherwise the first step is built by the coroutine.
			if (getNumberOfSteps () == 0) {
				hideAll ();
				skip ();
			} else {
				StartCoroutine (showCurrentStep (delay));
				// Skip and next stay visible for the whole intro; showCurrentStep hides next on
				// question steps, where only an answer can advance.
				skipButtonObject.active = true;
				nextButtonObject.active = true;
			}
		}

		/// <summary>
		/// Shows the results screen for a finished level; skip and next stay hidden until
		/// showLevelEnd finishes its panels and enables next.
		/// </summary>
		public void startOutroSuccess (Single delay = 0)
		{
			currentState = CurrentState.OutroSuccess;
			StartCoroutine (showLevelEnd (delay));
			skipButtonObject.active = false;
			nextButtonObject.active = false;
		}

		public void startOutroFailure (Single delay = 0)
		{
			currentState = CurrentState.OutroFail;
			StartCoroutine (showLevelEnd (delay));
			skipButtonObject.active = false;
			nextButtonObject.active = false;
		}

		/// <summary>
		/// Crash results use the same coroutine as failure but without the failure text, and
		/// getNumberOfSteps gives 0 for this state.
		/// </summary>
		public void startOutroCrash (Single delay = 0)
		{
			currentState = CurrentState.OutroCrash;
			StartCoroutine (showLevelEnd (delay));
			skipButtonObject.active = false;
			nextButtonObject.active = false;
		}

		/// <summary>
		/// Results coroutine: waits for the delay, dims the scene, shows a banner, then brings in
		/// the score, coin, reward or suggestion panels one after another, waiting about 0.2
		/// seconds between them.
		/// </summary>
		private IEnumerator showLevelEnd (Single delay = 0)
		{
			// No intro step is shown here; a value of -1 keeps the option handlers from matching a
			// real step.
			currentStep = -1;
			stepInProgress = true;

			float counter = 0;
			// The delay is counted by adding each frame's deltaTime, so a delay of 0.5 lasts about
			// 30 frames at 60 frames per second.
			if (delay > 0) {
				while (counter < delay) {
					counter += Time.deltaTime;
					yield return new WaitForEndOfFrame ();
				}
			}
			// The dimming backdrop is turned on before its fade starts so the fade has a visible
			// object to work on.
			alphaBackObject.gameObject.SetActive (true);
			StartCoroutine (Util.Util.FadeIn (alphaBackObject, 0.2f, 0.6f));

			counter = 0;
			while (counter < 0.1f) {
				counter += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}
			// In endless mode the banner is shown only for a new high score; other modes show
			// success or failure by state.
			if (GameManager.instance.gaimAim == GameAim.Endless) {
				Int32 episodeId = DataManager.instance.getCurrentEpisode ();
				int scoreMultiplied = (int)(DataManager.instance.GetScore () * DataManager.instance.scoreMult);
				// The score is multiplied by scoreMult before the compare, and the compare uses
				// >=, so a tie also counts; for example, a score of 1000 with multiplier 1.5 gives
				// 1500, which shows the banner against a stored 1500.
				if (scoreMultiplied >= DataManager.instance.GetHighScore (episodeId)) {
					successFailImage.SetActive (true);
					successFailImage2.SetActive (true);
					successFailImageSprite.text = "NEW HIGHSCORE";
					successFailImageSprite2.text = "NEW HIGHSCORE";
					successFailImageSprite.color = successGreen;
					facebookShareEndlessHighScore.SetActive (true);
				} else {
					successFailImage.SetActive (false);
					successFailImage2.SetActive (false);
				}
			} else {
				// OutroFail and OutroCrash both show the failure text in red; only OutroSuccess
				// gets green success text.
				successFailImage.SetActive (true);
				successFailImage2.SetActive (true);
				successFailImageSprite.text = (currentState == CurrentState.OutroSuccess) ? "LEVEL SUCCESS" : "LEVEL FAILED";
				successFailImageSprite2.text = (currentState == CurrentState.OutroSuccess) ? "LEVEL SUCCESS" : "LEVEL FAILED";
				successFailImageSprite.color = (currentState == CurrentState.OutroSuccess) ? successGreen : failureRed;
			}
			// The suggestion panel starts hidden and is only brought back by the power-up branch
			// further down.
			failureSuggestionBackground.SetActive (false);
			if (currentState == CurrentState.OutroSuccess || currentState == CurrentState.OutroCrash) {
				failureText.gameObject.SetActive (false);
			} else {
				failureText.gameObject.SetActive (true);
				// The localized failure text gets its "$$$$" placeholder replaced with the level
				// progress count, for example 7, before fading in.
				failureText.text = LanguageManager.Instance.GetTextValue (failureString).Replace ("$$$$", GameManager.instance.getLevelProgressCount ().ToString ());
				StartCoroutine (Util.Util.FadeIn (failureText, 0.1f, 1f));
			}
			restartButton.SetActive (false);
			// After a failure or crash the death sound plays about half the time, and restart is
			// offered only while at least one life is left.
			if (currentState == CurrentState.OutroFail || currentState == CurrentState.OutroCrash) {
				if (UnityEngine.Random.Range (0f, 1f) > 0.5f) {
					AudioManagerInGame.instance.PlaySoundEffect (SoundEffects.CharacterDies);
				}
				if (DataManager.instance.GetLives () > 0) {
					restartButton.SetActive (true);
				}
			}
			bottomBar.SetActive (true);

			// Only a successful level shows the score panel; it slides two units in x and then
			// counts up to the multiplied score.
			if (currentState == CurrentState.OutroSuccess) {
				counter = 0;
				panelScoreBackground.gameObject.SetActive (true);
				StartCoroutine (Util.Util.moveObject (panelScoreBackground.gameObject, 0.2f, new Vector2 (-0.95f, panelScoreBackground.transform.localPosition.y), new Vector2 (panelScoreBackground.transform.localPosition.x - 2, panelScoreBackground.transform.localPosition.y)));
				StartCoroutine (Util.Util.FadeIn (panelScoreBackground, 0.2f, 1f));
				
				counter = 0;
				while (counter < 0.2f) {
					counter += Time.deltaTime;
					yield return new WaitForEndOfFrame ();
				}
				// Uses the same multiplied score as the endless high score check above.
				StartCoroutine (Util.Util.CountUp (panelScoreText, 0.5f, (int)(DataManager.instance.GetScore () * DataManager.instance.scoreMult)));

				facebookShareLevelCompleted.SetActive (true);
			}
			// Wait between the score panel and the coin panel; this wait also runs when the score
			// panel is skipped.
			counter = 0;
			while (counter < 0.2f) {
				counter += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}

			// The coin panel is shown in every state; success slides it like the score panel,
			// while fail and crash slide it along a fixed path at y -0.9.
			panelCoinsBackground.gameObject.SetActive (true);
			if (currentState == CurrentState.OutroSuccess) {
				StartCoroutine (Util.Util.moveObject (panelCoinsBackground.gameObject, 0.2f, new Vector2 (-0.95f, panelCoinsBackground.transform.localPosition.y), new Vector2 (panelCoinsBackground.transform.localPosition.x - 2f, panelCoinsBackground.transform.localPosition.y)));
			} else if (currentState == CurrentState.OutroCrash) {
				StartCoroutine (Util.Util.moveObject (panelCoinsBackground.gameObject, 0.2f, new Vector2 (-1.15f, -0.9f), new Vector2 (-3.15f, -0.9f)));
			} else {
				StartCoroutine (Util.Util.moveObject (panelCoinsBackground.gameObject, 0.2f, new Vector2 (-1.15f, -0.9f), new Vector2 (-3.15f, -0.9f)));
			}
			StartCoroutine (Util.Util.FadeIn (panelCoinsBackground, 0.2f, 1f));
			
			counter = 0;
			while (counter < 0.2f) {
				counter += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}
			// Counts up to the level's coins; what the true argument selects is up to DataManager.
			StartCoroutine (Util.Util.CountUp (panelCoinsText, 0.5f, DataManager.instance.GetLevelCoins (true)));

			counter = 0;
			while (counter < 0.2f) {
				counter += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}

			// Success brings in up to three reward panels one after another; any other state may
			// show a power-up suggestion instead.
			if (currentState == CurrentState.OutroSuccess) {
				//Coin reward
				if (GameManager.instance.coinReward > 0 && !DataManager.instance.isRewardCollected (DataManager.instance.getCurrentEpisode (), DataManager.instance.getCurrentLevel ())) {
					// The reward is marked collected before the panel animates, so replaying the
					// level does not pay it again. Coins and THC share one collected flag per
					// episode and level, so once this branch runs the THC branch below sees it as
					// collected.
					DataManager.instance.setRewardCollected (DataManager.instance.getCurrentEpisode (), DataManager.instance.getCurrentLevel ());

					counter = 0;
					while (counter < 0.2f) {
						counter += Time.deltaTime;
						yield return new WaitForEndOfFrame ();
					}
					panelRewardBackground.gameObject.SetActive (true);
					panelRewardTitleText.text = LanguageManager.Instance.GetTextValue ("general.BONUSCOINS");
					panelRewardTitleText.gameObject.SetActive (false);
					panelRewardBackground.SetSprite ("LevelSuccess_tab_Bonus_Coins");
					panelRewardImage.gameObject.SetActive (false);
					StartCoroutine (Util.Util.FadeIn (panelRewardBackground, 0.2f, 1f));
					StartCoroutine (Util.Util.moveObject (panelRewardBackground.gameObject, 0.2f, new Vector2 (-0.95f, panelRewardBackground.transform.localPosition.y), new Vector2 (panelRewardBackground.transform.localPosition.x - 2, panelRewardBackground.transform.localPosition.y)));
			
					counter = 0;
					while (counter < 0.2f) {
						counter += Time.deltaTime;
						yield return new WaitForEndOfFrame ();
					}
					panelRewardImage.gameObject.SetActive (false);
					StartCoroutine (Util.Util.CountUp (panelRewardCostText, 1f, GameManager.instance.coinReward));
					AudioManagerInGame.instance.PlaySoundEffect (SoundEffects.Fanfare);
				}
				//THC reward
				if (GameManager.instance.thcReward > 0 && !DataManager.instance.isRewardCollected (DataManager.instance.getCurrentEpisode (), DataManager.instance.getCurrentLevel ())) {
					// Same slide and count-up as the coin reward but with the THC sprite and text
					// key and a 0.5 second count.
					DataManager.instance.setRewardCollected (DataManager.instance.getCurrentEpisode (), DataManager.instance.getCurrentLevel ());
					
					counter = 0;
					while (counter < 0.2f) {
						counter += Time.deltaTime;
						yield return new WaitForEndOfFrame ();
					}
					panelRewardBackground.gameObject.SetActive (true);
					panelRewardTitleText.text = LanguageManager.Instance.GetTextValue ("general.BONUSTHCS");
					panelRewardTitleText.gameObject.SetActive (false);
					panelRewardBackground.SetSprite ("LevelSuccess_tab_Bonus_Thc");
					panelRewardImage.gameObject.SetActive (false);
					StartCoroutine (Util.Util.FadeIn (panelRewardBackground, 0.2f, 1f));
					StartCoroutine (Util.Util.moveObject (panelRewardBackground.gameObject, 0.2f, new Vector2 (-0.95f, panelRewardBackground.transform.localPosition.y), new Vector2 (panelRewardBackground.transform.localPosition.x - 2, panelRewardBackground.transform.localPosition.y)));
					
					counter = 0;
					while (counter < 0.2f) {
						counter += Time.deltaTime;
						yield return new WaitForEndOfFrame ();
					}
					panelRewardImage.gameObject.SetActive (false);
					StartCoroutine (Util.Util.CountUp (panelRewardCostText, 0.5f, GameManager.instance.thcReward));
					AudioManagerInGame.instance.PlaySoundEffect (SoundEffects.Fanfare);
				}

				//Gallery item unlock
				if (GameManager.instance.galleryUnlockID > -1) {
					// The gallery unlock is stored before its panel shows and is not gated by the
					// collected flag, so it runs on every success while galleryUnlockID is 0 or
					// more.
					counter = 0;
					while (counter < 0.2f) {
						counter += Time.deltaTime;
						yield return new WaitForEndOfFrame ();
					}
					DataManager.instance.setGalleryItemUnlocked (GameManager.instance.galleryUnlockID);

					panelRewardTitleText.text = LanguageManager.Instance.GetTextValue ("general.GALLERYITEMUNLOCKED");
					panelRewardTitleText.gameObject.SetActive (false);
					panelRewardBackground.SetSprite ("LevelSuccess_tab_UnlockGalleryItem");
					panelRewardCostText.gameObject.SetActive (false);
					panelRewardBackground.gameObject.SetActive (true);
					panelRewardImage.gameObject.SetActive (false);
					// The reward image is set and then faded in after the panel has slid into
					// place.
					panelRewardImage.SetSprite ("unnamed");
					StartCoroutine (Util.Util.FadeIn (panelRewardBackground, 0.2f, 1f));
					StartCoroutine (Util.Util.moveObject (panelRewardBackground.gameObject, 0.2f, new Vector2 (-0.8f, panelRewardBackground.transform.localPosition.y), new Vector2 (panelRewardBackground.transform.localPosition.x - 2, panelRewardBackground.transform.localPosition.y)));
					
					counter = 0;
					while (counter < 0.2f) {
						counter += Time.deltaTime;
						yield return new WaitForEndOfFrame ();
					}
					panelRewardImage.gameObject.SetActive (true);
					StartCoroutine (Util.Util.FadeInDelayed (panelRewardImage, 0.2f, 0.5f, 1f));
					AudioManagerInGame.instance.PlaySoundEffect (SoundEffects.Fanfare);
				}
			}
			//Powerup suggestion
			else {
				// Picks at most one power-up to suggest after a failure or crash; stays null and
				// -1 when none is chosen.
				string suggestPowerupString = null;
				int suggestedPowerup = -1;
				// DataManager indices are raised by one for the tables below; for example, episode
				// index 0 and level index 2 look up episode 1, level 3, where a laser is present.
				// Each present power-up then has roughly a one in three chance, because
				// Random.Range(0f, 3f) < 1f.
				if (isLaserInLevel (DataManager.instance.getCurrentEpisode () + 1, DataManager.instance.getCurrentLevel () + 1) && UnityEngine.Random.Range(0f, 3f) < 1f) {
					// Unity's integer Random.Range excludes its upper bound, so this picks one of
					// five message keys numbered 1 to 5.
					suggestPowerupString = "message.buylaser" + UnityEngine.Random.Range(1, 6);
					suggestedPowerup = (int)PowerUpTypes.Laser;
				}
				// Later checks overwrite earlier ones, so when several pass, magnetron wins over
				// shield and shield wins over laser.
				if (isShieldInLevel (DataManager.instance.getCurrentEpisode () + 1, DataManager.instance.getCurrentLevel () + 1) && UnityEngine.Random.Range(0f, 3f) < 1f) {
					// Picks one of three message keys numbered 1 to 3.
					suggestPowerupString = "message.buyshield" + UnityEngine.Random.Range(1, 4);
					suggestedPowerup = (int)PowerUpTypes.Shield;
				}
				if (isMagnetronInLevel (DataManager.instance.getCurrentEpisode () + 1, DataManager.instance.getCurrentLevel () + 1) && UnityEngine.Random.Range(0f, 3f) < 1f) {

					suggestPowerupString = "message.buymagnetron" + UnityEngine.Random.Range(1, 4);
					suggestedPowerup = (int)PowerUpTypes.Magnetron;
				}
				// With no power-up chosen, the suggestion panel stays hidden as set earlier.
				if (suggestedPowerup != -1) {
					counter = 0;
					while (counter < 0.2f) {
						counter += Time.deltaTime;
						yield return new WaitForEndOfFrame ();
					}
					failureSuggestionText.text = LanguageManager.Instance.GetTextValue (suggestPowerupString);
					// The second line is read from the same key with "_s" appended, so every
					// suggestion key needs that companion entry.
					failureSuggestionText2.text = LanguageManager.Instance.GetTextValue (suggestPowerupString + "_s");
					failureSuggestionBackground.SetActive (true);
					failureSuggestionImage.gameObject.SetActive (false);
					// The power-up ids set above are for the image lookup.
					failureSuggestionImage.SetSprite (DataManager.instance.getPowerUpImageNameInGame (suggestedPowerup));
					// Slides the suggestion panel two units to the right of where it stands now.
					StartCoroutine (Util.Util.moveObject (failureSuggestionBackground, 0.2f, new Vector2 (failureSuggestionBackground.transform.localPosition.x, failureSuggestionBackground.transform.localPosition.y), new Vector2 (failureSuggestionBackground.transform.localPosition.x + 2, failureSuggestionBackground.transform.localPosition.y)));
					
					counter = 0;
					while (counter < 0.2f) {
						counter += Time.deltaTime;
						yield return new WaitForEndOfFrame ();
					}
					failureSuggestionImage.gameObject.SetActive (true);
					StartCoroutine (Util.Util.FadeInDelayed (failureSuggestionImage, 0.2f, 0.5f, 1f));
					failureCharlieImage.gameObject.SetActive(true);
					StartCoroutine(Util.Util.FadeInDelayed(failureCharlieImage, 0.2f, 1f, 1f));

				}
			}

			// A final pause before input opens; clearing stepInProgress here lets next load the
			// MAIN scene.
			counter = 0;
			while (counter < 0.2f) {
				counter += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}
			stepInProgress = false;
			nextButtonObject.active = true;
		}
		
		/// <summary>
		/// Flags the main menu to open in its store (the garage), then loads it.
		/// </summary>
		public void GoToGarage ()
		{
			DataManager.instance.setGUIStateReturn((int)GUIState.Store);
			Application.LoadLevel("MAIN");
		}

		/// <summary>
		/// Handles the first answer: a correct answer ends the intro through skip, and either way
		/// the answer background gets the selected color of the step's bubble color.
		/// </summary>
		public void option1Touched ()
		{
			IntroStep currentIntroStep = getSteps () [currentStep];

			// Steps with answers must hold at least three, since showCurrentStep and the other
			// option handlers read answers[0] to answers[2].
			if (currentIntroStep.answers.Length > 0) {
				if (currentIntroStep.answers [0].isCorrect) {
					skip ();

				} else {

				}
				// For most bubble colors the selected color equals the normal one, so the change
				// is only visible where the two palettes differ.
				textBoxTallAnswer1BackSprite.color = getColorSelectedFromEnum (currentIntroStep.textBackColor);
			}
		}

		/// <summary>
		/// Same as option1Touched for the second answer.
		/// </summary>
		public void option2Touched ()
		{
			IntroStep currentIntroStep = getSteps () [currentStep];
			if (currentIntroStep.answers.Length > 0) {
				if (currentIntroStep.answers [1].isCorrect) {
					skip ();
					
				} else {
					
				}
				textBoxTallAnswer2BackSprite.color = getColorSelectedFromEnum (currentIntroStep.textBackColor);
			}
		}

		/// <summary>
		/// Same as option1Touched for the third answer.
		/// </summary>
		public void option3Touched ()
		{
			IntroStep currentIntroStep = getSteps () [currentStep];
			if (currentIntroStep.answers.Length > 0) {
				if (currentIntroStep.answers [2].isCorrect) {
					skip ();
					
				} else {
					
				}
				textBoxTallAnswer3BackSprite.color = getColorSelectedFromEnum (currentIntroStep.textBackColor);
			}
		}
		
		/// <summary>
		/// Builds the step at currentStep: fades out the previous step's characters, bubble and
		/// background, lays out either the plain or the question text, creates the step's character
		/// prefabs and fades in the new bubble. It holds stepInProgress for about 0.3 or 0.6
		/// seconds of fade-in after the layout.
		/// </summary>
		IEnumerator showCurrentStep (Single delay = 0)
		{
			// Clears any result panels still on screen from a previous results run.
			panelScoreBackground.gameObject.SetActive (false);
			panelCoinsBackground.gameObject.SetActive (false);
			panelRewardBackground.gameObject.SetActive (false);
			panelRewardBackground.gameObject.SetActive (false);

			stepInProgress = true;

			if (delay > 0) {
				float counter = 0;
				while (counter < delay) {
					counter += Time.deltaTime;
					yield return new WaitForEndOfFrame ();
				}
			}
			// With no steps for the current state, the banners and buttons are hidden and skip is
			// called after stepInProgress is cleared, since skip ignores calls while it is set.
			if (getNumberOfSteps () == 0) {
				successFailImage.SetActive (false);
				successFailImage2.SetActive (false);
				skipButtonObject.active = false;
				nextButtonObject.active = false;
				float counter = 0.5f;
				while (counter < delay) {
					counter += Time.deltaTime;
					yield return new WaitForEndOfFrame ();
				}
				
				stepInProgress = false;
				skip ();
				yield return true;
			}
		
			// Reads the step array again, so the state must not change between the start method
			// and this point.
			textBoxBack.active = true;
			textObject.SetActive (true);	
			IntroStep currentIntroStep = getSteps () [currentStep];
		
			bottomBar.SetActive (true);
		
			float wait1 = 0.3f;

			// Only intro steps after the first have a previous step to animate away; the first
			// step and non-intro states set the background directly.
			if (currentStep > 0 && currentState == CurrentState.Intro) {
				IntroStep lastStep = getSteps () [currentStep - 1];

				// Relies on characterInstances that the previous run of this coroutine stored for
				// that step.
				for (int i = 0; i < lastStep.characters.Length; i++) {
					CharacterStepAnimationOut animation = lastStep.characters [i].animationOut;
					tk2dSprite[] centerCharacterSprites = lastStep.characterInstances[i].GetComponentsInChildren<tk2dSprite> ();
					switch (animation) {
					// Immediate hides the whole character holder rather than one character; the
					// holder is turned on again when new characters are made below.
					case CharacterStepAnimationOut.Immediate:
						centerCharacterObject.SetActive (false);
						break;
					case CharacterStepAnimationOut.Fade:
						StartCoroutine (Util.Util.FadeOut (centerCharacterSprites, wait1, 1f));
						break;
					}
				}
				// The previous bubble, its black bar, its text and the tip that matched its tip
				// position fade out together.
				StartCoroutine (Util.Util.FadeOut (textBoxBackSprite, wait1, 1f));
				StartCoroutine (Util.Util.FadeOut (textBoxBackBlackBarSprite, wait1, 1f));
				StartCoroutine (Util.Util.FadeOut (textMesh, wait1, 1f));
				if (lastStep.textBackTipPosition == SpeechBubbleTipPosition.LeftL) {
					StartCoroutine (Util.Util.FadeOutRec (textBoxBackTipLeftL, wait1, 1f));
				}
				if (lastStep.textBackTipPosition == SpeechBubbleTipPosition.LeftR) {
					StartCoroutine (Util.Util.FadeOutRec (textBoxBackTipLeftR, wait1, 1f));
				}
				if (lastStep.textBackTipPosition == SpeechBubbleTipPosition.CenterL) {
					StartCoroutine (Util.Util.FadeOutRec (textBoxBackTipCentreL, wait1, 1f));
				}
				if (lastStep.textBackTipPosition == SpeechBubbleTipPosition.CenterR) {
					StartCoroutine (Util.Util.FadeOutRec (textBoxBackTipCentreR, wait1, 1f));
				}
				if (lastStep.textBackTipPosition == SpeechBubbleTipPosition.RightL) {
					StartCoroutine (Util.Util.FadeOutRec (textBoxBackTipRightL, wait1, 1f));
				}
				if (lastStep.textBackTipPosition == SpeechBubbleTipPosition.RightR) {
					StartCoroutine (Util.Util.FadeOutRec (textBoxBackTipRightR, wait1, 1f));
				}
				if (lastStep.textBackTipPosition == SpeechBubbleTipPosition.none) {
					StartCoroutine (Util.Util.FadeOutRec (textBoxBackTipRightNone, wait1, 1f));
				}
				// Waits for the fade-outs to finish before the background is swapped.
				yield return new WaitForSeconds (wait1);
			
				// The new image is always loaded into backgroundObject2; backgroundObject only
				// shows the previous image while it fades.
				backgroundSprite2.SetSprite (currentIntroStep.backgroundImage);
				backgroundObject2.active = true;
				// When both steps share an image nothing fades; otherwise the old image is put
				// back on backgroundObject and either faded out or dropped at once, depending on
				// the new step's backgroundAnimation.
				if (lastStep.backgroundImage == currentIntroStep.backgroundImage) {
					backgroundObject.active = false;
					yield return new WaitForSeconds (wait1);
				} else {
					backgroundObject2.active = false;
					backgroundSprite.SetSprite (lastStep.backgroundImage);
					backgroundObject.active = true;
					if (currentIntroStep.backgroundAnimation == BackgroundAnimation.fade) {
						StartCoroutine (Util.Util.FadeOut (backgroundSprite, wait1, 1f));
						backgroundObject2.active = true;
						yield return new WaitForSeconds (wait1);
					} else if (currentIntroStep.backgroundAnimation == BackgroundAnimation.none) {
						backgroundObject.active = false;
						backgroundObject2.active = true;
					}
					yield return new WaitForSeconds (wait1);
				}
			} else {
				backgroundObject.active = false;
				backgroundSprite2.SetSprite (currentIntroStep.backgroundImage);
				backgroundObject2.active = true;
			}

			// Chooses the layout: outro states use the plain box with the result banner, steps
			// with answers use the tall box and three answer lines, and all other steps use the
			// plain box.
			if (currentState != CurrentState.Intro) {
				centerCharacterObject.transform.localPosition = CenterCharacterPositionNormal;
				nextButtonObject.SetActive (true);
				textObjectAnswer1.SetActive (false);
				textObjectAnswer2.SetActive (false);
				textObjectAnswer3.SetActive (false);
				textObjectTall.SetActive (false);
				textBoxBackTall.SetActive (false);
				textBoxTallAnswer1back.SetActive (false);
				textBoxTallAnswer2back.SetActive (false);
				textBoxTallAnswer3back.SetActive (false);
				textBoxBack.SetActive (true);
				textBoxBackBlackBar.SetActive (true);
				textObject.SetActive (true);
				successFailImage.SetActive (true);
				successFailImage2.SetActive (true);
				successFailImageSprite.text = (currentState == CurrentState.OutroSuccess) ? "LEVEL SUCCESS" : "LEVEL FAILED";
				successFailImageSprite2.text = (currentState == CurrentState.OutroSuccess) ? "LEVEL SUCCESS" : "LEVEL FAILED";
				successFailImageSprite.color = (currentState == CurrentState.OutroSuccess) ? successGreen : failureRed;
			} 
			else if (currentIntroStep.answers.Length > 0) {
				// The character moves up 0.4 to make room for the answer boxes, and next is hidden
				// so only an answer can end the step.
				centerCharacterObject.transform.localPosition = CenterCharacterPositionNormal + new Vector3(0, 0.4f, 0);
				nextButtonObject.SetActive (false);
				textObjectAnswer1.SetActive (true);
				textObjectAnswer2.SetActive (true);
				textObjectAnswer3.SetActive (true);
				successFailImage.SetActive (false);
				successFailImage2.SetActive (false);
				textObjectTall.SetActive (true);
				textBoxBackTall.SetActive (true);
				textBoxTallAnswer1back.SetActive (true);
				textBoxTallAnswer2back.SetActive (true);
				textBoxTallAnswer3back.SetActive (true);
				textBoxBack.SetActive (false);
				textBoxBackBlackBar.SetActive (false);
				textObject.SetActive (false);
				
				// The answer lines are numbered 1 to 3 to match option1Touched to option3Touched.
				textMeshTallAnswer1.text = "1. " + LanguageManager.Instance.GetTextValue (currentIntroStep.answers [0].answerText);
				textMeshTallAnswer2.text = "2. " + LanguageManager.Instance.GetTextValue (currentIntroStep.answers [1].answerText);
				textMeshTallAnswer3.text = "3. " + LanguageManager.Instance.GetTextValue (currentIntroStep.answers [2].answerText);
			} else {
				//regular text version
				centerCharacterObject.transform.localPosition = CenterCharacterPositionNormal;
				// Plain text layout: the tall box and answers are hidden and next is available
				// again.
				nextButtonObject.SetActive (true);
				textObjectAnswer1.SetActive (false);
				textObjectAnswer2.SetActive (false);
				textObjectAnswer3.SetActive (false);
				successFailImage.SetActive (false);
				successFailImage2.SetActive (false);
				textObjectTall.SetActive (false);
				textObject.SetActive (true);
				textBoxBackTall.SetActive (false);
				textBoxTallAnswer1back.SetActive (false);
				textBoxTallAnswer2back.SetActive (false);
				textBoxTallAnswer3back.SetActive (false);
				textBoxBack.SetActive (true);
				textBoxBackBlackBar.SetActive (true);
			}
			// Every tip is hidden and recolored here; only the one matching the step's tip
			// position is turned on after the characters are made.
			textBoxBackTipLeftL.gameObject.SetActive (false);
			textBoxBackTipCentreL.gameObject.SetActive (false);
			textBoxBackTipRightL.gameObject.SetActive (false);
			textBoxBackTipLeftR.gameObject.SetActive (false);
			textBoxBackTipCentreR.gameObject.SetActive (false);
			textBoxBackTipRightR.gameObject.SetActive (false);
			textBoxBackTipRightNone.gameObject.SetActive (false);

			// The bubble, its tips and the answer backgrounds all take the normal color for the
			// step's textBackColor.
			textBoxBackTipLeftL.GetComponent<tk2dSprite> ().color = getColorFromEnum (currentIntroStep.textBackColor);
			textBoxBackTipCentreL.GetComponent<tk2dSprite> ().color = getColorFromEnum (currentIntroStep.textBackColor);
			textBoxBackTipRightL.GetComponent<tk2dSprite> ().color = getColorFromEnum (currentIntroStep.textBackColor);
			textBoxBackTipLeftR.GetComponent<tk2dSprite> ().color = getColorFromEnum (currentIntroStep.textBackColor);
			textBoxBackTipCentreR.GetComponent<tk2dSprite> ().color = getColorFromEnum (currentIntroStep.textBackColor);
			textBoxBackTipRightR.GetComponent<tk2dSprite> ().color = getColorFromEnum (currentIntroStep.textBackColor);
			textBoxBackSprite.color = getColorFromEnum (currentIntroStep.textBackColor);
			textBoxBackTallSprite.color = getColorFromEnum (currentIntroStep.textBackColor);
			textBoxTallAnswer1BackSprite.color = getColorFromEnum (currentIntroStep.textBackColor);
			textBoxTallAnswer2BackSprite.color = getColorFromEnum (currentIntroStep.textBackColor);
			textBoxTallAnswer3BackSprite.color = getColorFromEnum (currentIntroStep.textBackColor);
			// Both text meshes get the same localized text, so either layout shows it.
			textMesh.text = LanguageManager.Instance.GetTextValue (currentIntroStep.characterText);
			textMeshTall.text = LanguageManager.Instance.GetTextValue (currentIntroStep.characterText);

			GameObject currentCharacter = null;
			float finalPosX = 0;
			currentCharacter = centerCharacterObject;
			finalPosX = (float)centerCharacterOrigXPos;

			// Clears the previous step's character prefabs from the holder. Unity defers Destroy
			// until the end of the frame, so childCount and the indices stay stable during the
			// loop.
			for (int i = 0; i < currentCharacter.transform.childCount; i++) {
				DestroyObject (currentCharacter.transform.GetChild (i).gameObject);
			}
					
			Boolean twoStep = false;
			Boolean oneStep = false;

			// The new instances are stored on the step so the next step can fade them out.
			currentIntroStep.characterInstances = new GameObject[currentIntroStep.characters.Length];

			for (int i = 0; i < currentIntroStep.characters.Length; i++) {
				CharacterStep character = currentIntroStep.characters [i];
				// Loads each character prefab from Resources by path and parents it to the holder
				// at its starting position.
				GameObject newCharacter = (GameObject)Instantiate (Resources.Load (character.characterPrefab, typeof(GameObject)));
				newCharacter.transform.parent = currentCharacter.transform;
				newCharacter.transform.localPosition = character.startingPosition;
				currentIntroStep.characterInstances [i] = newCharacter;
				tk2dSprite[] centerCharacterSprites = newCharacter.GetComponentsInChildren<tk2dSprite> (true);
				centerCharacterObject.SetActive (true);

				// FadeSecond delays its fade by one fade length and sets twoStep, which doubles
				// the wait at the end before input opens.
				switch (character.animationIn) {
				case CharacterStepAnimationIn.ImmediateAll:
					centerCharacterObject.SetActive (true);
					break;
				case CharacterStepAnimationIn.FadeAll:
					StartCoroutine (Util.Util.FadeIn (centerCharacterSprites, wait1, 1f));
					break;
				case CharacterStepAnimationIn.FadeFirst:
					StartCoroutine (Util.Util.FadeIn (centerCharacterSprites, wait1, 1f));
					oneStep = true;
					break;
				case CharacterStepAnimationIn.FadeSecond:
					StartCoroutine (Util.Util.FadeInDelayed (centerCharacterSprites, wait1, wait1, 1f));
					twoStep = true;
					break;
				}
				// Characters whose start and end positions differ are animated between the two
				// over one fade length.
				if (character.startingPosition != character.endingPosition) {
					StartCoroutine (Util.Util.moveObject (newCharacter, wait1, character.endingPosition, character.startingPosition));
				}
			}

			// Turns on only the tip chosen by the step; a tip position with no match leaves all
			// tips hidden.
			if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.LeftL) {
				textBoxBackTipLeftL.gameObject.SetActive (true);
			}
			if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.LeftR) {
				textBoxBackTipLeftR.gameObject.SetActive (true);
			}
			if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.CenterL) {
				textBoxBackTipCentreL.gameObject.SetActive (true);
			}
			if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.CenterR) {
				textBoxBackTipCentreR.gameObject.SetActive (true);
			}
			if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.RightL) {
				textBoxBackTipRightL.gameObject.SetActive (true);
			}
			if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.RightR) {
				textBoxBackTipRightR.gameObject.SetActive (true);
			}
			if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.none) {
				textBoxBackTipRightNone.gameObject.SetActive (true);
			}
			// The two branches start the same fades of the tip, bubble and all text meshes and
			// differ only in the wait before stepInProgress clears: 0.6 seconds with twoStep, 0.3
			// without.
			if (twoStep) {
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.LeftL) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipLeftL, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.LeftR) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipLeftR, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.CenterL) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipCentreL, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.CenterR) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipCentreR, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.RightL) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipRightL, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.RightR) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipRightR, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.none) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipRightNone, wait1, 0, 1f));
				}
				StartCoroutine (Util.Util.FadeInDelayed (textBoxBackSprite, wait1, 0, 1f));
				StartCoroutine (Util.Util.FadeInDelayed (textBoxBackBlackBarSprite, wait1, 0, 1f));
				StartCoroutine (Util.Util.FadeInDelayed (textMesh, wait1, 0, 1f));

				StartCoroutine (Util.Util.FadeInDelayed (textMeshTall, wait1, 0, 1f));
				StartCoroutine (Util.Util.FadeInDelayed (textMeshTallAnswer1, wait1, 0, 1f));
				StartCoroutine (Util.Util.FadeInDelayed (textMeshTallAnswer2, wait1, 0, 1f));
				StartCoroutine (Util.Util.FadeInDelayed (textMeshTallAnswer3, wait1, 0, 1f));
				yield return new WaitForSeconds (2 * wait1);
				stepInProgress = false;
			} else {
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.LeftL) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipLeftL, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.LeftR) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipLeftR, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.CenterL) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipCentreL, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.CenterR) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipCentreR, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.RightL) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipRightL, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.RightR) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipRightR, wait1, 0, 1f));
				}
				if (currentIntroStep.textBackTipPosition == SpeechBubbleTipPosition.none) {
					StartCoroutine (Util.Util.FadeInDelayedRec (textBoxBackTipRightNone, wait1, 0, 1f));
				}
				StartCoroutine (Util.Util.FadeInDelayed (textBoxBackSprite, wait1, 0, 1f));
				StartCoroutine (Util.Util.FadeInDelayed (textBoxBackBlackBarSprite, wait1, 0, 1f));
				StartCoroutine (Util.Util.FadeInDelayed (textMesh, wait1, 0, 1f));

				StartCoroutine (Util.Util.FadeInDelayed (textMeshTall, wait1, 0, 1f));
				StartCoroutine (Util.Util.FadeInDelayed (textMeshTallAnswer1, wait1, 0, 1f));
				StartCoroutine (Util.Util.FadeInDelayed (textMeshTallAnswer2, wait1, 0, 1f));
				StartCoroutine (Util.Util.FadeInDelayed (textMeshTallAnswer3, wait1, 0, 1f));
				// Input opens after a single fade length when no character uses FadeSecond.
				yield return new WaitForSeconds (1 * wait1);
				stepInProgress = false;
			}

		}

		/// <summary>
		/// Number of steps in the array for the current state; OutroCrash has no array and gets 0.
		/// </summary>
		private int getNumberOfSteps ()
		{
			switch (currentState) {
			case CurrentState.Intro:
				return introSteps.Length;
			case CurrentState.OutroSuccess:
				return outroSuccessOptions.Length;
			case CurrentState.OutroFail:
				return outroFailureOptions.Length;
			}
			return 0;
		}
		
		/// <summary>
		/// Normal bubble color for each character color; any value not listed falls back to white.
		/// </summary>
		public static Color getColorFromEnum (TextBubbleColor textBubbleColor)
		{
			switch (textBubbleColor) {
			case TextBubbleColor.Modo_blue:
				return new Color32 (124, 194, 219, 255);
			case TextBubbleColor.Throttle_yellow:
				return new Color32 (229, 191, 84, 255);
			case TextBubbleColor.Vinnie_red:
				return new Color32 (246, 124, 123, 255);
			case TextBubbleColor.Greasepitt_Gray:
				return new Color32 (201, 187, 178, 255);
			case TextBubbleColor.Karbunkle_Gray:
				return new Color32 (212, 223, 223, 255);
			case TextBubbleColor.Charlie_pink:
				return new Color32 (154, 185, 216, 255);
			case TextBubbleColor.Limburger_purple:
				return new Color32 (194, 148, 213, 255);
			case TextBubbleColor.Plutarkian_green:
				return new Color32 (170, 200, 190, 255);
			case TextBubbleColor.Bros_Brown:
				return new Color32 (236, 209, 188, 255);
			}
			// Fallback for TextBubbleColor values without their own case.
			return Color.white;
		}

		/// <summary>
		/// Color for a selected answer background; only Modo_blue and Charlie_pink differ from
		/// getColorFromEnum, and the rest match it.
		/// </summary>
		public static Color getColorSelectedFromEnum (TextBubbleColor textBubbleColor)
		{
			switch (textBubbleColor) {
			case TextBubbleColor.Modo_blue:
				return new Color32 (53, 125, 149, 255);
			case TextBubbleColor.Throttle_yellow:
				return new Color32 (229, 191, 84, 255);
			case TextBubbleColor.Vinnie_red:
				return new Color32 (246, 124, 123, 255);
			case TextBubbleColor.Greasepitt_Gray:
				return new Color32 (201, 187, 178, 255);
			case TextBubbleColor.Karbunkle_Gray:
				return new Color32 (212, 223, 223, 255);
			case TextBubbleColor.Charlie_pink:
				return new Color32 (255, 65, 245, 255);
			case TextBubbleColor.Limburger_purple:
				return new Color32 (194, 148, 213, 255);
			case TextBubbleColor.Plutarkian_green:
				return new Color32 (170, 200, 190, 255);
			case TextBubbleColor.Bros_Brown:
				return new Color32 (236, 209, 188, 255);
			}
			return Color.white;
		}

		/// <summary>
		/// Step array for the current state, or null for OutroCrash; the option handlers and
		/// showCurrentStep index it without a null check.
		/// </summary>
		private IntroStep[] getSteps ()
		{
			switch (currentState) {
			case CurrentState.Intro:
				return introSteps;
			case CurrentState.OutroSuccess:
				return outroSuccessOptions;
			case CurrentState.OutroFail:
				return outroFailureOptions;
			}
			return null;   
		}
		
		/// <summary>
		/// Bound to the next button: outside the intro it loads MAIN, and in the intro it advances
		/// one step or starts the game after the last one. Calls made while a step animates are
		/// dropped.
		/// </summary>
		public void next ()
		{
			if (!stepInProgress) {
				if (currentState != CurrentState.Intro) {
					Application.LoadLevel ("MAIN");
				} else {
					// For example, with three intro steps, pressing next on step 2 makes
					// currentStep 3, which equals the count, so skip starts the game.
					currentStep++;
					if (currentStep >= getNumberOfSteps ()) {
						skip ();
					} else {
						StartCoroutine (showCurrentStep ());
					}
				}
			}
		}
		
		/// <summary>
		/// Ends the intro: starts the camera's intro animation with false and tells the in-game GUI
		/// to fade to the game. It does nothing outside the Intro state or while a step is
		/// animating.
		/// </summary>
		public void skip ()
		{
			if (!stepInProgress) {
				if (currentState != CurrentState.Intro) {
				} else {
					CameraController.instance.StartIntroAnim (false);
					GUIManagerInGame.instance.ShowGUI (GUIState.IntroFadeToGame);
				}
			}
		}
		
		/// <summary>
		/// Public entry point to hideAll for other scripts.
		/// </summary>
		public void hideIntro ()
		{
			hideAll ();
		}
		
		/// <summary>
		/// Hides the dialogue part of the overlay: banners, backgrounds, characters, every bubble
		/// tip, text boxes and buttons. It leaves the results panels, the dimming backdrop and the
		/// restart button as they are.
		/// </summary>
		private void hideAll ()
		{
			successFailImage.SetActive (false);
			successFailImage2.SetActive (false);
			backgroundObject.active = false;
			backgroundObject2.active = false;
			centerCharacterObject.active = false;
			textBoxBackTipCentreR.gameObject.SetActive (false);
			textBoxBackTipLeftR.gameObject.SetActive (false);
			textBoxBackTipRightR.gameObject.SetActive (false);
			textBoxBackTipCentreL.gameObject.SetActive (false);
			textBoxBackTipLeftL.gameObject.SetActive (false);
			textBoxBackTipRightL.gameObject.SetActive (false);
			textBoxBackTipRightNone.gameObject.SetActive (false);
			bottomBar.SetActive (false);
			skipButtonObject.active = false;
			nextButtonObject.active = false;
			textObject.active = false;
			textBoxBack.active = false;
			textObjectAnswer1.SetActive (false);
			textObjectAnswer2.SetActive (false);
			textObjectAnswer3.SetActive (false);
			textObjectTall.SetActive (false);
			textBoxBackTall.SetActive (false);
			textBoxTallAnswer1back.SetActive (false);
			textBoxTallAnswer2back.SetActive (false);
			textBoxTallAnswer3back.SetActive (false);
		}

		/// <summary>
		/// Tells whether the laser appears in a level, with one-based episode and level numbers;
		/// only episode 1, levels 1 to 14 are listed, and every other pair gives false.
		/// </summary>
		private static bool isLaserInLevel(int episodeID, int levelID) {
			switch (episodeID) {
			case 1:
				switch (levelID) {
				case 1: return false;
				case 2: return false;
				case 3: return true;
				case 4: return true;
				case 5: return true;
				case 6: return true;
				case 7: return true;
				case 8: return true;
				case 9: return true;
				case 10: return false;
				case 11: return false;
				case 12: return true;
				case 13: return true;
				case 14: return true;
				}
				break;
			}
			return false;
		}
		/// <summary>
		/// Same lookup as isLaserInLevel for the shield: in episode 1 it is present in levels 6 to
		/// 9 and 11.
		/// </summary>
		private static bool isShieldInLevel(int episodeID, int levelID) {
			switch (episodeID) {
			case 1:
				switch (levelID) {
				case 1: return false;
				case 2: return false;
				case 3: return false;
				case 4: return false;
				case 5: return false;
				case 6: return true;
				case 7: return true;
				case 8: return true;
				case 9: return true;
				case 10: return false;
				case 11: return true;
				case 12: return false;
				case 13: return false;
				case 14: return false;
				}
				break;
			}
			return false;
		}
		/// <summary>
		/// Same lookup for the magnetron: in episode 1 it is present in levels 4, 5, 10 and 11.
		/// </summary>
		private static bool isMagnetronInLevel(int episodeID, int levelID) {
			switch (episodeID) {
			case 1:
				switch (levelID) {
				case 1: return false;
				case 2: return false;
				case 3: return false;
				case 4: return true;
				case 5: return true;
				case 6: return false;
				case 7: return false;
				case 8: return false;
				case 9: return false;
				case 10: return true;
				case 11: return true;
				case 12: return false;
				case 13: return false;
				case 14: return false;
				}
				break;
			}
			return false;
		}
	}
}
