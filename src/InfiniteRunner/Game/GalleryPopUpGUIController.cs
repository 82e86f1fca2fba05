/*
 * Shows one gallery entry as a pop-up card: either a mini-game started through MiniGameManager, or
 * a text-and-image card built from a prefab loaded from Resources. A static instance, set in
 * Awake, lets other code reach the controller. showGalleryPopup activates the pop-up, picks card
 * banner sprites by the entry's evil-character flag, then runs a short scale animation. The OK,
 * cancel and hide handlers all just deactivate the object.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;
using InfiniteRunner.Game;

namespace InfiniteRunner.Game
{
	public class GalleryPopUpGUIController : MonoBehaviour
	{
		public static GalleryPopUpGUIController instance;
		
		public GameObject title;
		tk2dTextMesh titleTextMesh;
		
		public GameObject mainText;
		tk2dTextMesh mainTextTextMesh;
		
		public GameObject character;
		
		public GameObject singleButton;
		
		public GameObject leftButton;
		public GameObject leftButtonText;
		tk2dTextMesh leftButtonTextMesh;
		
		public GameObject rightButton;
		public GameObject rightButtonText;
		tk2dTextMesh rightButtonTextMesh;
		
		GalleryPopUpType currentPopUpType;
		
		//skin and monster name
		public tk2dSprite topCardBanner;
		public tk2dSprite middleCardBanner;
		public tk2dSprite bottomCardBanner;
		
		
		public void Awake()
		{
			instance = this;
		}

		// Use this for initialization
		void Start () {
			
			leftButtonTextMesh = leftButtonText.GetComponent<tk2dTextMesh>();
			rightButtonTextMesh = rightButtonText.GetComponent<tk2dTextMesh>();
			titleTextMesh = title.GetComponent<tk2dTextMesh>();
			mainTextTextMesh = mainText.GetComponent<tk2dTextMesh>();
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		public void showGalleryPopup(GalleryDataItem item){

			// Start is called by hand so the text mesh references exist even if the pop-up is
			// shown while inactive, before Unity has run Start on it.
			Start ();
			
			this.gameObject.SetActive(true);
			currentPopUpType = GalleryPopUpType.image;
			
			showSingleButton("OK");
			
			character.SetActive(true);
			
			if (item.isGame) {
				
				mainText.SetActive(false);
				
				character.SetActive(false);
				
				title.SetActive(true);
				titleTextMesh.text = item.galleryItemTitle;
				
				// gameID maps to a mini-game type: 1 quiz one, 2 quiz two, 3 phrase match, 4
				// memory; any other ID starts nothing but still activates the mini-game manager.
				if(item.gameID == 1){
					MiniGames.MiniGameManager.instance.startGame(MiniGames.MiniGameManager.MiniGameType.QUIZONE);
				}
				
				else if (item.gameID == 2){
					MiniGames.MiniGameManager.instance.startGame(MiniGames.MiniGameManager.MiniGameType.QUIZTWO);
				}
				
				else if (item.gameID == 4){
					MiniGames.MiniGameManager.instance.startGame(MiniGames.MiniGameManager.MiniGameType.MEMORY);
				}
				
				else if (item.gameID == 3){
					MiniGames.MiniGameManager.instance.startGame(MiniGames.MiniGameManager.MiniGameType.PHRASEMATCH);
				}
				
				MiniGames.MiniGameManager.instance.gameObject.SetActive(true);
				character.SetActive(false);
				
			}
			else{
				
				MiniGames.MiniGameManager.instance.gameObject.SetActive(false);
				
				mainTextTextMesh.text = item.galleryItemText;
				
				mainText.SetActive(true);
				
				character.SetActive(true);
				
				titleTextMesh.text = item.galleryItemTitle;
				title.SetActive(true);
				
				// Old children of character are removed so the newly loaded image replaces the
				// previous one; Destroy takes effect at the end of the frame, so child indices
				// stay stable during the loop.
				for (int i = 0; i < character.transform.childCount; ++i) {
					Destroy(character.transform.GetChild(i).gameObject);
				}
				
				// galleryItemImageLocked names a prefab path under Resources; the copy is placed
				// at character's origin and doubled in size.
				GameObject image = GameObject.Instantiate((GameObject)Resources.Load(item.galleryItemImageLocked, typeof(GameObject)));
				image.transform.parent = character.transform;
				image.transform.localPosition = Vector3.zero;
				image.transform.localScale = Vector3.one * 2.0f;
			}
			
			if(item.isEvilCharacter) {
            	this.topCardBanner.SetSprite("Card_Plutarkians_Header");
            	this.middleCardBanner.SetSprite("Card_Blutarkians_LowerBody");
            	this.bottomCardBanner.SetSprite("Card_Plutarkians_Footer");
            	
			} else {
            	this.topCardBanner.SetSprite("Card_Mice_Header");
            	this.middleCardBanner.SetSprite("Card_Mice_LowerBody");
            	this.bottomCardBanner.SetSprite("Card_Mice_Footer");
            	
			}
			
			StartCoroutine(animatePop());
			
		}

        /// <summary>
        /// Grows the scale from 0.6 to about 1.1 over 0.4 seconds (0.6 + 0.4 * 1.25 = 1.1), eases
        /// it back toward 1.0 over 0.1 seconds, then snaps to exactly 1 to drop any overshoot from
        /// frame timing.
        /// </summary>
        IEnumerator animatePop()
        {
            float counter = 0f;
            while(counter < 0.4f)
            {
                counter += Time.deltaTime;
                transform.localScale = Vector3.one * (counter * 1.25f + 0.6f);
                yield return new WaitForEndOfFrame();
            }

            counter = 0f;
            while(counter < 0.1f)
            {
                counter += Time.deltaTime;
                transform.localScale = Vector3.one * (1.1f - counter);
                yield return new WaitForEndOfFrame();
            }

            transform.localScale = Vector3.one * 1.0f;
        }
		
		public void buttonOKPressed(){
			gameObject.SetActive(false);
		}
		
		public void buttonCancelPressed(){
			gameObject.SetActive(false);
		}

		public void hidePopUp(){
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Switches to the one-button layout by hiding the left and right buttons.
		/// </summary>
		void showSingleButton(string text1){
			
			singleButton.SetActive(true);
			
			leftButton.SetActive(false);
			rightButton.SetActive(false);
		}
	}
}
