/*
 * Drives one modal popup panel whose title, body text, character, character caption and buttons
 * are shown or hidden by popup kind. Callers reach it through the static instance and call a show
 * method. That method records the kind in currentPopUpType so the button handlers later know what
 * a press should do. Two pairs of private helpers set the layout: hideCharacter or showCharacter
 * for the text area, and showSingleButton or showTwoButtons for the buttons. Most text is looked
 * up by key in the localization manager; the gallery method and the explicit-text info kind show
 * their strings as given.
 */
using UnityEngine;
using SmartLocalization;
namespace InfiniteRunner.Game{
	public class PopUpGUIController : MonoBehaviour {
		/// <summary>
		/// Set in Awake, so callers reach whichever instance woke last.
		/// </summary>
		public static PopUpGUIController instance;
		public GameObject title;
		/// <summary>
		/// Filled in Start from title; like the other private text mesh fields, it stays null until
		/// Start has run.
		/// </summary>
		tk2dTextMesh titleTextMesh;
		public GameObject mainText;
		tk2dTextMesh mainTextTextMesh;
		public GameObject characterText;
		tk2dTextMesh characterTextTextMesh;
		public GameObject character;
		public GameObject singleButton;
		public GameObject singleButtonText;
		tk2dTextMesh singleButtonTextMesh;
		public GameObject leftButton;
		public GameObject leftButtonText;
		tk2dTextMesh leftButtonTextMesh;
		public GameObject rightButton;
		public GameObject rightButtonText;
		tk2dTextMesh rightButtonTextMesh;
		/// <summary>
		/// Kind of the popup on screen; each show method sets it, and buttonOKPressed and
		/// buttonCancelPressed read it.
		/// </summary>
		PopUpType currentPopUpType;
		
		public void Awake(){
			instance = this;
		}
		// Use this for initialization
		void Start () {
			// The show methods call Start directly before touching a mesh. Unity runs Start only
			// once the object is active, so a popup opened on an inactive object would otherwise
			// find these fields still null.
			singleButtonTextMesh = singleButtonText.GetComponent<tk2dTextMesh>();
			leftButtonTextMesh = leftButtonText.GetComponent<tk2dTextMesh>();
			rightButtonTextMesh = rightButtonText.GetComponent<tk2dTextMesh>();
			titleTextMesh = title.GetComponent<tk2dTextMesh>();
			mainTextTextMesh = mainText.GetComponent<tk2dTextMesh>();
			characterTextTextMesh = characterText.GetComponent<tk2dTextMesh>();
			
		}
		
		// Update is called once per frame
		void Update () {
		}
		
		/// <summary>
		/// Shows the gallery item's own title and text without localization and a plain OK label.
		/// The recorded kind galleryItem has no case in buttonOKPressed, so it reaches the default
		/// there, which just hides the panel.
		/// </summary>
		public void showGalleryPopup(GalleryDataItem item){
			Start();
			gameObject.SetActive(true);
			currentPopUpType = PopUpType.galleryItem;
			showSingleButton("OK");
			hideCharacter(item.galleryItemTitle,item.galleryItemText);
			
		}
		
		/// <summary>
		/// Info popup that uses the shared "popup.infoTitle" key as its title.
		/// </summary>
		public void showPopup(PopUpType type, string descriptionCode){
			showPopup(type, "popup.infoTitle", descriptionCode);
		}
		
		
		/// <summary>
		/// For infoScreen both arguments are localization keys; for infoScreenExplicitText they are
		/// shown as given. Both use the localized "popup.restartContinue" label on the single
		/// button. Any other kind only shows the panel and records the kind, leaving the previous
		/// contents in place.
		/// </summary>
		public void showPopup(PopUpType type, string titleCode, string descriptionCode){
			Start();
			gameObject.SetActive(true);
			currentPopUpType = type;
			if(type == PopUpType.infoScreen){
				hideCharacter(LanguageManager.Instance.GetTextValue(titleCode),LanguageManager.Instance.GetTextValue(descriptionCode));
				showSingleButton(LanguageManager.Instance.GetTextValue("popup.restartContinue"));
			}else if(type == PopUpType.infoScreenExplicitText){
				hideCharacter(titleCode,descriptionCode);
				showSingleButton(LanguageManager.Instance.GetTextValue("popup.restartContinue"));
			}
		}
		
		public void showPopup(PopUpType type){
			Start ();
			gameObject.SetActive(true);
			currentPopUpType = type;
			switch(type){
					case PopUpType.RestoreComplete:
						showSingleButton("OK");
						hideCharacter(LanguageManager.Instance.GetTextValue("popup.restoreCompleteTitle"),LanguageManager.Instance.GetTextValue("popup.restoreCompleteDesc"));
						break;
					case PopUpType.expired:
						// expired hides all three buttons, so neither button handler can be
						// reached to close this popup.
						singleButton.SetActive(false);
						leftButton.SetActive (false);
						rightButton.SetActive (false);
						hideCharacter("Demo Expired", "This demo has expired, please contact caldaFen for an updated demo.");
						break;
					case PopUpType.purchaseFailed:
						showSingleButton("OK");
						hideCharacter(LanguageManager.Instance.GetTextValue("popup.purchaseFailedTitle"),LanguageManager.Instance.GetTextValue("popup.purchaseFailedDesc"));
						break;
					case PopUpType.welcomeToGame:
						showCharacter(LanguageManager.Instance.GetTextValue("popup.welcometext"));
						showSingleButton(LanguageManager.Instance.GetTextValue("popup.buttonLetsGo"));
						// showCharacter hides the title, so the title is turned back on here,
						// after that call.
						title.SetActive(true);
						titleTextMesh.text = LanguageManager.Instance.GetTextValue("popup.welcometitle");
						break;
					case PopUpType.rateMe:
						break;
					case PopUpType.pushNotification:
						break;
					case PopUpType.purchaseComplete:
						break;
					case PopUpType.demoArea:
						showSingleButton("OK");
						hideCharacter("Demo Area", "This content is not available in this demo. Please contact demo@studio.example for more.");
						break;
					case PopUpType.restartLevel:
						// Two-button kinds put the action label (restart or exit) on the left and
						// the continue label on the right.
						hideCharacter(LanguageManager.Instance.GetTextValue("popup.restartTitle"),LanguageManager.Instance.GetTextValue("popup.restartText"));
						showTwoButtons(LanguageManager.Instance.GetTextValue("popup.restartRestart"),LanguageManager.Instance.GetTextValue("popup.restartContinue"));
						break;
					case PopUpType.exitLevel:
						hideCharacter(LanguageManager.Instance.GetTextValue("popup.exitTitle"),LanguageManager.Instance.GetTextValue("popup.exitText"));
						showTwoButtons(LanguageManager.Instance.GetTextValue("popup.exitExit"),LanguageManager.Instance.GetTextValue("popup.exitContinue"));
						break;
			}
		}
		
		
		/// <summary>
		/// Handles the confirming press for the current kind. Most kinds just hide the panel,
		/// rateMe leaves it open, restartLevel hides it and then restarts the game, and exitLevel
		/// ends the run. Kinds with no case, such as galleryItem and infoScreenExplicitText, reach
		/// the default and hide.
		/// </summary>
		public void buttonOKPressed(){
			switch(currentPopUpType){
			case PopUpType.RestoreComplete:
					gameObject.SetActive (false);
					break;
					
					case PopUpType.purchaseFailed:
					gameObject.SetActive (false);
						break;
						case PopUpType.infoScreen:
					gameObject.SetActive (false);
						break;
					case PopUpType.welcomeToGame:
					gameObject.SetActive (false);
						break;
					case PopUpType.rateMe:
						break;
					case PopUpType.pushNotification:
					gameObject.SetActive (false);
						break;
					case PopUpType.purchaseComplete:
					gameObject.SetActive (false);
						break;
					case PopUpType.demoArea:
						gameObject.SetActive (false);
						break;
					case PopUpType.restartLevel:
						gameObject.SetActive (false);
						GameManager.instance.RestartGame (true);
						break;
					case PopUpType.exitLevel:
						gameObject.SetActive (false);
						// Ends the run in order: record the game over, switch the in-game GUI to
						// the end screen, then start the outro. Endless uses the success outro and
						// every other aim uses the crash outro, both with 0.5f passed.
						DataManager.instance.GameOver(false);
						GUIManagerInGame.instance.ShowGUI(GUIState.EndGame);
						if(GameManager.instance.gaimAim == GameAim.Endless){
							IntroManager.instance.startOutroSuccess(0.5f);
						}else{
							IntroManager.instance.startOutroCrash(0.5f);
						}
						break;
					default:
					gameObject.SetActive (false);
						break;
				
				}
		}
		
		/// <summary>
		/// Handles the dismissing press. restartLevel and exitLevel resume the game through
		/// PauseGame(false, true) before hiding. Kinds with no case here, such as infoScreen,
		/// purchaseFailed and demoArea, leave the panel open.
		/// </summary>
		public void buttonCancelPressed(){
			switch(currentPopUpType){
				case PopUpType.RestoreComplete:
					gameObject.SetActive (false);
					break;
				case PopUpType.welcomeToGame:
					gameObject.SetActive (false);
					break;
				case PopUpType.rateMe:
					gameObject.SetActive (false);
					break;
				case PopUpType.pushNotification:
					gameObject.SetActive (false);
					break;
				case PopUpType.purchaseComplete:
					gameObject.SetActive (false);
					break;
				case PopUpType.restartLevel:
					GameManager.instance.PauseGame(false, true);
					gameObject.SetActive (false);
					break;
				case PopUpType.exitLevel:
					GameManager.instance.PauseGame(false, true);
					gameObject.SetActive (false);
					break;
				
				}
		}
		
		public void hidePopUp(){
			gameObject.SetActive (false);
		}
	
		/// <summary>
		/// Hides both side buttons so a previous two-button layout never shows through.
		/// </summary>
		void showSingleButton(string text){
			singleButtonTextMesh.text = text;
			singleButton.SetActive(true);
			leftButton.SetActive(false);
			rightButton.SetActive(false);
		}
		/// <summary>
		/// Hides the single button first so only one button layout is visible.
		/// </summary>
		void showTwoButtons(string leftText, string rightText){
			singleButton.SetActive(false);
			leftButton.SetActive(true);
			leftButtonTextMesh.text = leftText;
			rightButton.SetActive(true);
			rightButtonTextMesh.text = rightText;
		}
		/// <summary>
		/// Character layout: caption and character on, body text and title off.
		/// </summary>
		void showCharacter(string text){
			characterTextTextMesh.text = text;
			characterText.SetActive (true);
			character.SetActive(true);
			mainText.SetActive(false);
			title.SetActive(false);
		}
		/// <summary>
		/// Text layout, the inverse of showCharacter: title and body text on, character and caption
		/// off.
		/// </summary>
		void hideCharacter(string titleText, string text){
			
			mainTextTextMesh.text = text;
			mainText.SetActive (true);
			characterText.SetActive(false);
			character.SetActive(false);
			titleTextMesh.text = titleText;
			title.SetActive(true);
		}
	}
	
}
