/*
 * Drives the main-menu episode map screen. At start it refreshes level unlocks and builds one list
 * item per episode with its completion percentage. showEpisode then rebuilds the map for one
 * episode: title texts, the locked or purchasable overlay, path pieces and level markers, and
 * finally it turns the map camera on. Swipes polled in Update, the next and previous buttons and
 * the slide-out list all store the chosen episode in DataManager before showing it, so
 * setupMarkers and startLevel read that same current episode. Update also pulses the latest
 * unlocked marker and the garage button according to flags that setupMarkers sets from the
 * tutorial state.
 */
using UnityEngine;
using System.Collections;
using GameAnalyticsSDK;
using Soomla.Store;
using System.Collections.Generic;
using InfiniteRunner.Util;
using SmartLocalization;

namespace InfiniteRunner.Game
{
	public class EpisodeManager : MonoBehaviour {

		/// <summary>
		/// Local positions the slide-out episode list panel moves between; Start places the panel
		/// at the out position.
		/// </summary>
		Vector3 episodeListPositionIn = new Vector3(1.2f, 0f, -5.8f);
		Vector3 episodeListPositionOut = new Vector3(-1.76f, 0f, -5.8f);

		/// <summary>
		/// Written by showEpisode with the episode it last showed; nothing else in this class reads
		/// it.
		/// </summary>
		int lastEpisodeSelected = -1;

		/// <summary>
		/// Static handle, assigned in Awake to the most recently awakened instance.
		/// </summary>
		public static EpisodeManager instance;

		/// <summary>
		/// When true, every episode and level counts as unlocked and complete for list percentages,
		/// paths, markers and openEpisode; Awake sets it to false.
		/// </summary>
		public bool isAllUnlocked = true;

		/// <summary>
		/// Episode index shown by Awake and by every Update while the application is not playing,
		/// so the map can be previewed in the editor.
		/// </summary>
		public int episodePreview;

		void Awake()
		{
			//if there's no localisation - WHYYY?
			StaticData.instance.LoadLanguage();

			isAllUnlocked = false;

			instance = this;

			//check to see which levels are unlocked yet..
			for(int i=0; i<StaticData.instance.episodes.Length; i++)
			{
				// Runs in Awake for every episode in index order, ahead of Start building the
				// episode list.
				StaticData.instance.episodes[i].checkForLevelUnlocks(true, i);
			}

			if(!Application.isPlaying) showEpisode(episodePreview);
			else
			{
				// In play mode the map camera stays off until showEpisode switches it on.
				if(mapCamera != null) mapCamera.SetActive(false);
			}
		}



		/// <summary>
		/// mapBackParent and pathParent each hold one child per episode named "Map" plus the
		/// one-based episode number; setupMarkers activates only the matching child.
		/// </summary>
		public GameObject mapParent;
		public GameObject mapBackParent;
		public GameObject pathParent;
		public GameObject mapUIAnchor;

		//MAP OBJECTS
		public GameObject mapCamera;
		public GameObject map;
		/// <summary>
		/// Holds only the markers of the shown episode; showEpisode destroys all of them before
		/// setupMarkers instantiates new ones from markerPrefab.
		/// </summary>
		public GameObject markerParent;
		public GameObject markerPrefab;
		
		
		/// <summary>
		/// showEpisode hides both buttons, and setupMarkers re-shows each only if a next or
		/// previous episode exists.
		/// </summary>
		public GameObject nextButton;
		public GameObject prevButton;

		//LEVEL PANEL OBJECTS
		public GameObject levelPanel;
		public GameObject levelPanelLevelTitle;
		tk2dTextMesh levelPanelLevelTitleTextMesh;

		public GameObject garageButton;

		/// <summary>
		/// First child sprite of the garage button, fetched in setupMarkers; latestPointer is the
		/// image sprite of the last unlocked marker. Update pulses both.
		/// </summary>
		tk2dSprite garageButtonSprite;
		tk2dSprite latestPointer;

		//EPISODE LIST
		public GameObject episodeListPanel;
		public GameObject episodeList;
		public GameObject episodeListParent;
		public GameObject episodeListPrefab;

		public GameObject episodeNumberTextObject;
		public GameObject episodeNameTextObject;
		public GameObject episodeNameTextObject2;

		public GameObject episodeTransitionObject;
		public GameObject episodeLockedObject;

		public tk2dTextMesh episodeLockedText;
		public GameObject episodeUnlockNowObject;

		bool episodeListOpen = false;
		public GameObject episodeListHandle;
		tk2dSprite episodeListHandleSprite;

		/// <summary>
		/// Per-touch state kept across frames by OnSwipe: where the first touch began, its offset
		/// from there, and whether this touch has already changed the episode.
		/// </summary>
		Vector3 _swipeStart, _swipeDelta = Vector3.zero;
		bool _swipeComplete = false;

		public GameObject episodeListAlpha;

		//PULSE BUTTONS
		int pulseGarageButton = 0;
		/// <summary>
		/// Pulse states: 0 means no pulse, 1 means darkening and 2 means brightening; Update flips
		/// between 1 and 2.
		/// </summary>
		int pulseCurrentLevel = 0;

		void Start()
		{
			StaticData.instance.LoadLanguage();

			episodeListAlpha.SetActive(false);

			levelPanelLevelTitleTextMesh = levelPanelLevelTitle.GetComponent<tk2dTextMesh>();

			Rect screenBounds = tk2dCamera.Instance.ScreenExtents;
			float aspect = screenBounds.width;
			// Scale factor relative to a screen width of 3.84. For example, width 4.8 gives adjust
			// 1.25, so the list moves to y = (1 - 1.25) * 2.56 = -0.64 and the map scales by 1.25.
			float adjust = aspect / 3.84f;
			
			//move the episode handle down appropriately
			episodeList.transform.localPosition = new Vector3(0f, (1 - adjust) * 2.56f, 0f);
			
			//adjust the levelpanel vertical and map panel too
			mapParent.transform.localScale = new Vector3(adjust, adjust, 1f);

			Vector3 mapUIAnchorPos = mapUIAnchor.transform.position;
			// Divides the anchor's world y by the same factor; with adjust 1.25, a y of 1 becomes
			// 0.8.
			mapUIAnchorPos.y = mapUIAnchorPos.y / adjust;
			mapUIAnchor.transform.position = mapUIAnchorPos;

			episodeListPanel.transform.localPosition = episodeListPositionOut;
			episodeListHandleSprite = episodeListHandle.GetComponent<tk2dSprite>();
			
			for(int i=0; i<StaticData.instance.episodes.Length; i++)
			{
				GameObject instantEpisode = Instantiate(episodeListPrefab);

				Vector3 pos = instantEpisode.transform.localPosition;
				// Each list item sits 0.62 below the one before it, measured from the prefab's own
				// local position.
				pos.y += (i * -0.62f);

				// The parent is set before localPosition and scale are written, so both are
				// relative to the list parent.
				instantEpisode.transform.parent = episodeListParent.transform;
				instantEpisode.transform.localPosition = pos;
				instantEpisode.transform.localScale = new Vector3(1f, 1f, 1f);
				

				EpisodeListItem eli = instantEpisode.GetComponent<EpisodeListItem>();
				float totalPercent = 0f;
				float levelCount = 0f;

				for(int j=0; j<StaticData.instance.episodes[i].levels .Length ;j++)
				{
					levelCount ++;
					
					// Counts a level toward the percentage when it is completed, or counts every
					// level when isAllUnlocked is true.
					if(DataManager.instance.isLevelCompleted(i, j) || isAllUnlocked)
					{
						totalPercent ++;						
					}
				}
                
                
                // For example, 3 completed levels out of 4 gives 75; an episode with no levels
                // gives 0/0, which is NaN.
                totalPercent = (totalPercent / levelCount) * 100;


                // Passes one-based episode numbers to the list item.
                eli.setUpLevel(i + 1, StaticData.instance.episodes[i].episodeName, totalPercent, DataManager.instance.isEpisodeUnlocked(i) || isAllUnlocked);

                int currentEpisode = DataManager.instance.getCurrentEpisode();

                // Only the item matching the stored current episode starts selected.
                eli.setSelected((currentEpisode == i));
			}
			
		}



	
		void Update() {

			// Polls for swipes only while the episode screen is the GUI state and no popup, menu
			// bar, high score or store panel is open.
			if(GUIManagerMainMenu.instance.getGuiState() == GUIState.Episodes
			   	&& !GUIManagerMainMenu.instance.popupPanel.activeSelf
			   	&& !MenuBarManager.instance.IsMenuActive()
			   	&& !GUIManagerMainMenu.instance.highScorePanel.activeSelf
			   	&& !GUIManagerMainMenu.instance.storePanel.activeSelf)
			{
				// The vector (100,100,100) has a squared magnitude of 30000, and the swipe delta
				// has z = 0, so the touch must travel about 173 pixels before it counts.
				OnSwipe(Vector3.one * 100f);
			}
			
			//handle map pointer pulsation
			if(latestPointer != null)
			{
				Color thisColour = latestPointer.color;
				if(pulseCurrentLevel == 1)
				{
					// Sets r, g and b to green minus 0.5 per second, so from 1 the colour drops
					// below 0.4 in about 1.2 seconds; state 2 then brightens it until r reaches 1.
					thisColour.r = thisColour.b = thisColour.g = thisColour.g - (0.5f * Time.deltaTime);
					if(thisColour.r < 0.4f) pulseCurrentLevel = 2;
					latestPointer.color = thisColour;
				}
				else if(pulseCurrentLevel == 2)
				{
					thisColour.r = thisColour.b = thisColour.g = thisColour.g + (0.5f * Time.deltaTime);
					if(thisColour.r >= 1) pulseCurrentLevel = 1;
					latestPointer.color = thisColour;
				}
			}
			
			//handle garage button pulsation
			if(garageButtonSprite != null)
			{
				Color thisColour = garageButtonSprite.color;
				if(pulseGarageButton == 1)
				{
					// Same darken and brighten cycle as the marker pulse, applied to the garage
					// button.
					thisColour.r = thisColour.b = thisColour.g = thisColour.g - (0.5f * Time.deltaTime);
					if(thisColour.r < 0.4f) pulseGarageButton = 2;
					garageButtonSprite.color = thisColour;
				}
				else if(pulseGarageButton == 2)
				{
					thisColour.r = thisColour.b = thisColour.g = thisColour.g + (0.5f * Time.deltaTime);
					if(thisColour.r >= 1) pulseGarageButton = 1;
					garageButtonSprite.color = thisColour;
				}
			}

			//for preview in editor
			if(!Application.isPlaying) showEpisode(episodePreview);
		}

		public void showEpisodeScreen()
		{
			// Uses the current episode stored in DataManager.
			showEpisode(DataManager.instance.getCurrentEpisode());
		}

		public void hideEpisodeScreen()
		{
			if(mapCamera != null) mapCamera.SetActive(false);
		}

		public void nextEpisodeScreen()
		{
			// Ignored until the tutorial is done. The new index is stored before it is shown, and
			// on the last episode the next button is hidden instead.
			if(DataManager.instance.getTutorialIntroState() != TutorialIntroState.tutorialDone) return;
			int currentEpisode = DataManager.instance.getCurrentEpisode();
			
			//check if next episode exists..
			if(currentEpisode+1 < StaticData.instance.episodes.Length)
			{
				DataManager.instance.setCurrentEpisode(currentEpisode+1);
				showEpisode(currentEpisode+1);
			}
			else
			{
				nextButton.SetActive(false);
			}
		}

		public void previousEpisodeScreen()
		{
			// Mirrors nextEpisodeScreen: ignored during the tutorial, and at episode 0 it hides
			// the previous button.
			if(DataManager.instance.getTutorialIntroState() != TutorialIntroState.tutorialDone) return;

			int currentEpisode = DataManager.instance.getCurrentEpisode();

			if(currentEpisode > 0)
			{
				DataManager.instance.setCurrentEpisode(currentEpisode-1);
				showEpisode(currentEpisode-1);
			}
			else
			{
				prevButton.SetActive(false);
			}
		}
		
		/// <summary>
		/// Called by showEpisode after the old markers are destroyed. It advances the tutorial
		/// state and pulse flags, shows only this episode's background and paths, instantiates one
		/// marker per level and re-enables the navigation buttons.
		/// </summary>
		void setupMarkers(MapEpisode thisEpisode, int episode)
		{
			
			
			//handle tutorial visuals
			TutorialIntroState tutState = DataManager.instance.getTutorialIntroState();
			garageButtonSprite = garageButton.transform.GetChild(0).gameObject.GetComponent<tk2dSprite>();

			// The checks run from the most progress down, and the < comparison depends on the enum
			// order. Completing episode 0's level index 2 ends the tutorial. Completing only index
			// 1, in a state other than the two notice states, records level2Completed.
			if(tutState < TutorialIntroState.tutorialDone)
			{
				if(DataManager.instance.isLevelCompleted(0, 2))
				{
					//world 3 completed - mark the tutorial as done
					DataManager.instance.setTutorialIntroState(TutorialIntroState.tutorialDone);
					//turn off pulsating
					pulseGarageButton = 0;
					pulseCurrentLevel = 0;
				}
				else if(DataManager.instance.getTutorialIntroState() == TutorialIntroState.level3NoticeViewed)
				{
					//show the player the garage button
					pulseCurrentLevel = 0;
					pulseGarageButton = 1;
				}
				else if(DataManager.instance.getTutorialIntroState() == TutorialIntroState.garageLaserBought)
				{
					//level2 completed, garage laster bought - show the player the level3 button
					pulseCurrentLevel = 1;
					pulseGarageButton = 0;
				}
				else if(DataManager.instance.isLevelCompleted(0, 1))
				{
					//world 2 completed
					//make it so that the cool effect shows
					DataManager.instance.setTutorialIntroState(TutorialIntroState.level2Completed);
					pulseCurrentLevel = 1;
				}
				else if(DataManager.instance.isLevelCompleted(0, 0))
				{
					//world 1 completed
					DataManager.instance.setTutorialIntroState(TutorialIntroState.level1Completed);
					//turn off and darken!
					garageButton.GetComponent<BoxCollider>().enabled = false;
					pulseCurrentLevel = 1;
				}
				else
				{
					//world 1 incomplete - probaby not even viewed
					//show flashing marker
					garageButton.GetComponent<BoxCollider>().enabled = false;
					pulseCurrentLevel = 1;
				}
			}
			else
			{
				//pulsate just the latest level marker anyway..procedurally - cool
				pulseCurrentLevel = 1;
			}

            //turn off quicky
            pulseCurrentLevel = 0;
			
			
			//handle map pieces - atlas trash
			BetterList<GameObject> objects = new BetterList<GameObject>();
			// Children are first copied to a list and then deactivated.
			foreach(Transform child in mapBackParent.transform)
			{
				objects.Add(child.gameObject);
			}
			
			foreach(GameObject thisObj in objects)
			{
				thisObj.SetActive(false);
			}
			
			objects = new BetterList<GameObject>();
			foreach(Transform child in pathParent.transform)
			{
				objects.Add(child.gameObject);
			}
			
			foreach(GameObject thisObj in objects)
			{
				thisObj.SetActive(false);
			}
			
			// Each parent needs a child for every episode; for example, episode 0 activates "Map1"
			// under both parents.
			mapBackParent.transform.FindChild("Map" + (episode + 1) ).gameObject.SetActive(true);
			pathParent.transform.FindChild("Map" + (episode + 1) ).gameObject.SetActive(true);
			
			for(int i=0; i<thisEpisode.levels.Length; i++)
			{
				Transform thisMap = pathParent.transform.FindChild("Map" + (episode+ 1) );
				Transform thisPath = thisMap.FindChild("Path" + i);
				
				
				//instantiate the level marker
				GameObject instantMarker = Instantiate(markerPrefab);

				// Tints the path piece with the first colour of the selected character.
				if(thisPath.GetComponent<tk2dSprite>() != null)
				{
				    pathParent.transform.FindChild("Map" + (episode+ 1) ).FindChild("Path" + i).GetComponent<tk2dSprite>().color = DataManager.instance.GetCharacterColor1(DataManager.instance.GetSelectedCharacter());
				}

				// Path i shows when level i is unlocked, completed or isAllUnlocked is true, but
				// Path0 is always hidden because of the i > 0 condition.
				pathParent.transform.FindChild("Map" + (episode+ 1) ).FindChild("Path" + i).gameObject.SetActive((DataManager.instance.isLevelUnlocked(episode, i) 
					|| DataManager.instance.isLevelCompleted(episode, i) 
					|| isAllUnlocked) && i > 0);

		

				instantMarker.SetActive(true);
				LevelMarker thisMarker = instantMarker.GetComponent<LevelMarker>();
				instantMarker.transform.parent = markerParent.transform;
				instantMarker.transform.localPosition = thisEpisode.levels[i].positionOnMap;
				// Each later marker is pushed 0.001 further along negative z (level 3 at -0.003),
				// so overlapping markers never share a depth.
				instantMarker.transform.localPosition = new Vector3(instantMarker.transform.localPosition.x, instantMarker.transform.localPosition.y, instantMarker.transform.localPosition.z - 0.001f * i);
				instantMarker.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
				
				thisMarker.loadMarker(episode, i, thisEpisode.levels[i].levelName, thisEpisode.levels[i].levelImage);
				
				// Overwritten on every unlocked level, so it ends on the highest-indexed one; if
				// no level is unlocked, it keeps its earlier value.
				if(DataManager.instance.isLevelUnlocked(episode, i) || isAllUnlocked)
				{
					latestPointer = thisMarker.image.GetComponent<tk2dSprite>();
				}
				
			}
			
			// Only switches the buttons on, because showEpisode switched both off first.
			if(episode + 1 < StaticData.instance.episodes.Length)
			{
				nextButton.SetActive(true);
			}
			
			if(episode > 0)
			{
				prevButton.SetActive(true);
			}
		}
		
		/// <summary>
		/// Lerps the map's position and angles over delay seconds, then builds markers for the
		/// stored current episode. Lerp clamps at 1, so the map ends exactly at posTo, and a delay
		/// of 0 skips the loop.
		/// </summary>
		IEnumerator animateToPosAng(float delay, Vector3 posFrom, Vector3 anglesFrom, Vector3 posTo, Vector3 anglesTo, MapEpisode thisEpisode)
		{
		
			float counter = 0;
			while(counter < delay)
			{
				counter += Time.deltaTime;
				map.transform.localPosition = Vector3.Lerp(posFrom, posTo, counter / (delay) );
				map.transform.eulerAngles = Vector3.Lerp(anglesFrom, anglesTo, counter / (delay) );
				yield return new WaitForEndOfFrame();
			}
			
			int episode = DataManager.instance.getCurrentEpisode();
			setupMarkers(thisEpisode, episode);
		}
		
		public void showEpisode(int episode)
		{
			levelPanelLevelTitleTextMesh = levelPanelLevelTitle.GetComponent<tk2dTextMesh>();

			levelPanel.SetActive(false);
			nextButton.SetActive(false);
			prevButton.SetActive(false);

			// episode indexes the array directly here, before the lock checks run.
			MapEpisode thisEpisode = StaticData.instance.episodes[episode];
			
			GameAnalytics.NewDesignEvent("Navigations:Episode " + thisEpisode.episodeNumber);
			
			BetterList<GameObject> objects = new BetterList<GameObject>();
			foreach(Transform child in markerParent.transform)
			{
				objects.Add(child.gameObject);
			}
			
			foreach(GameObject thisObj in objects)
			{
				// DestroyImmediate removes the old markers at once, so they don't mix with the new
				// ones added later in this call; unlike Destroy, it also works outside play mode.
				DestroyImmediate(thisObj);
			}

			episodeNumberTextObject.GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetTextValue("general.episode") + " " + thisEpisode.episodeNumber + ":";

			episodeNameTextObject.GetComponent<tk2dTextMesh>().text = "\"" + LanguageManager.Instance.GetTextValue(thisEpisode.episodeName) + "\"";
			episodeNameTextObject2.GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetTextValue(thisEpisode.episodeName);

			lastEpisodeSelected = episode;

			// For an unlocked episode, any pending hide is restarted, so even a quick second
			// change keeps the transition visible for a full 1.5 seconds.
			if((DataManager.instance.isEpisodeUnlocked(episode) || isAllUnlocked) && episode < StaticData.instance.episodes.Length)
			{
				episodeLockedObject.SetActive(false);
				episodeTransitionObject.SetActive(true);

				if(hideEpisodeTransitionCoroutine != null) StopCoroutine(hideEpisodeTransitionCoroutine);
				hideEpisodeTransitionCoroutine = hideEpisodeTransition(1.5f);
				StartCoroutine(hideEpisodeTransitionCoroutine);

			}
			else
			{
				// For a locked episode, the pending hide is stopped, so the transition object
				// stays up beneath the lock overlay.
				if(hideEpisodeTransitionCoroutine != null) StopCoroutine(hideEpisodeTransitionCoroutine);

				//episode is locked - episode 4
				if(episode == StaticData.instance.episodes.Length)
				{
					episodeLockedText.text = LanguageManager.Instance.GetTextValue("episode.comingsoontext");
					episodeUnlockNowObject.SetActive(false);
				}
				else{

					

					//just locked.
					episodeLockedText.text = LanguageManager.Instance.GetTextValue("episode.unlocktext");

					// The product id is a fixed prefix plus the one-based episode number, the same
					// id BuyEpisodeNow buys; the button shows the store's localized price.
					string productId = "com.caldafen.iap.ep" + (episode+1);
					PurchasableVirtualItem PVI = StoreInfo.GetPurchasableItemWithProductId (productId);

					PurchaseWithMarket PWM = PVI.PurchaseType as PurchaseWithMarket;

					episodeUnlockNowObject.GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetTextValue("button.buyepisode") + " " + PWM.MarketItem.MarketPriceAndCurrency;

					episodeUnlockNowObject.SetActive(true);
				}
				episodeLockedObject.SetActive(true);
				episodeTransitionObject.SetActive(true);
			}
			// Markers are built for locked episodes too.
			setupMarkers(thisEpisode, episode);



			if(mapCamera != null) mapCamera.SetActive(true);
		}

		/// <summary>
		/// Handle to the pending hide coroutine, kept so showEpisode can stop it.
		/// </summary>
		IEnumerator hideEpisodeTransitionCoroutine;

		/// <summary>
		/// Level index recorded by showLevelScreen and used by startLevel.
		/// </summary>
		int selectedLevel;

		public void hideLevelScreen()
		{
			levelPanel.SetActive(false);

		
		}
		
		/// <summary>
		/// Only records the level and asks the main menu GUI to check its IAP display; the level
		/// panel is not shown here.
		/// </summary>
		public void showLevelScreen(int level)
		{
			selectedLevel = level;
			GUIManagerMainMenu.instance.CheckForIAPDisplay();
			
		}
		
		IEnumerator LoadALevel(string levelName)
		{
			async = Application.LoadLevelAsync(levelName);        
			yield return async;
		}

		AsyncOperation async; 
		
		/// <summary>
		/// Starts loading the scene at once, at low priority and with activation held. It waits
		/// delay seconds, shows the Loading GUI, waits another 3.5 seconds, then allows activation
		/// at high priority; for startLevel's 0.2 this is at least 3.7 seconds.
		/// </summary>
		IEnumerator loadLevelDelayed(float delay, string level)
		{
			Application.backgroundLoadingPriority = ThreadPriority.Low;
			AudioManagerMainMenu.instance.transitioningToLevel = true;
			AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(level);
			async.allowSceneActivation = false;
			float counter = 0f;
			while(counter < delay)
			{
				counter += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
			GUIManagerMainMenu.instance.ShowGUI(GUIState.Loading);
			counter = 0f;
			while(counter < 3.5f)
			{
				counter += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
			async.allowSceneActivation = true;

			Application.backgroundLoadingPriority = ThreadPriority.High;

			yield return async;

		}

		/// <summary>
		/// Hides the transition object after delay seconds unless showEpisode stops it first.
		/// </summary>
		IEnumerator hideEpisodeTransition(float delay)
		{
			float counter = 0f;
			while(counter < delay)
			{
				counter += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}

			episodeTransitionObject.SetActive(false);
		}
		
		/// <summary>
		/// Set by startLevel and not cleared in this class, so repeated taps while loading do
		/// nothing.
		/// </summary>
		bool levelStarting = false;
		
		public void startLevel()
		{
			if(!levelStarting && GUIManagerMainMenu.instance.getGuiState() != GUIState.Loading)
			{
				// With no lives left, this opens the out-of-lives panel without spending a life or
				// starting the load.
				if(DataManager.instance.GetLives() == 0) 
				{
					GUIManagerMainMenu.instance.openOutOfLivesPanel();
					return;
				}
				
				levelStarting = true;
				string levelReference;
				DataManager.instance.setGUIStateReturn((int) GUIState.Episodes);
				DataManager.instance.AdjustLives(-1);
				DataManager.instance.setCurrentLevel(selectedLevel);
				// Looks up the scene name from the stored current episode and the level chosen by
				// showLevelScreen.
				levelReference = StaticData.instance.episodes[DataManager.instance.getCurrentEpisode()].levels[selectedLevel].levelReference;
				StartCoroutine(loadLevelDelayed(0.2f, levelReference));
			}
		}

		public void BuyEpisodeNow()
		{
			// Buys the one-based current episode, using the same product id that showEpisode
			// priced.
			int episodeNum = DataManager.instance.getCurrentEpisode() + 1;

			string productId = "com.caldafen.iap.ep" + episodeNum;
			PurchasableVirtualItem PVI = StoreInfo.GetPurchasableItemWithProductId (productId);
			
			PVI.Buy("Test");

			if(GUIManagerMainMenu.instance != null)
			{
				GUIManagerMainMenu.instance.buyingLoadingPanel.SetActive(true);
			}			
		}

		public void buyLives()
		{
			// Only starts a refill purchase when lives are exactly zero.
			if(DataManager.instance.GetLives() == 0)
			{
				PurchasableVirtualItem PVI = BMFMIAPStoreAssets.LIVES_REFILL as PurchasableVirtualItem;
				PVI.Buy("Test");
				
			}
		}
		
		public void startEndless()
		{
			if(DataManager.instance.getTutorialIntroState() != TutorialIntroState.tutorialDone) return;

			DataManager.instance.setGUIStateReturn((int) GUIState.Episodes);
			// For example, episode index 1 loads "level_endless_E2". Unlike startLevel, this
			// spends no life and has no levelStarting guard.
			StartCoroutine(loadLevelDelayed(1f, "level_endless_E" + (DataManager.instance.getCurrentEpisode() + 1)));
		}

		#region swipe

		/// <summary>
		/// Reads only the first touch: a rightward swipe shows the previous episode and a leftward
		/// swipe the next. _swipeComplete allows one change per touch until the touch ends or is
		/// cancelled.
		/// </summary>
		public void OnSwipe(Vector3 threshold) {
			if (Input.touchCount <=0)
			{
				return;
			}

			Touch t = Input.GetTouch(0);
			if (t.phase == TouchPhase.Began)
			{
				_swipeStart = new Vector3(t.position.x, t.position.y, 0f);
			}
			
			// Measured from the position recorded when the touch began.
			_swipeDelta = new Vector3(t.position.x, t.position.y, 0f) - _swipeStart;
			
			// Detect swipe
			if (_swipeDelta.sqrMagnitude >= threshold.sqrMagnitude)
			{
				//find swipe dire
				if (_swipeDelta.x > 0.0f && !_swipeComplete)
				{
					previousEpisodeScreen();
				}
				else if (_swipeDelta.x < 0.0f && !_swipeComplete)
				{
					nextEpisodeScreen();
				}
				
				_swipeComplete = true;
				
			} 

			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
			{
				_swipeComplete = false;
			}
		}
		#endregion

		/// <summary>
		/// Each call flips episodeListOpen, shows or hides the episodeListAlpha backdrop, starts a
		/// one-second move between the two stored positions and swaps the handle sprite.
		/// </summary>
		public void toggleEpisodeList()
		{
			if(episodeListOpen)
			{
				episodeListAlpha.SetActive(false);
				episodeListOpen = false;
				StartCoroutine(Util.Util.moveObject(episodeListPanel, 1f, episodeListPositionOut, episodeListPositionIn));
				episodeListHandleSprite.SetSprite("Handle_Close");
			}
			else
			{
				episodeListAlpha.SetActive(true);
				episodeListOpen = true;
				StartCoroutine(Util.Util.moveObject(episodeListPanel, 1f, episodeListPositionIn, episodeListPositionOut));
				episodeListHandleSprite.SetSprite("Handle_Open");
			}
		}

		public void openEpisode(int episodeNum)
		{
			// Locked episodes are ignored. Selection follows sibling order, which matches the
			// episode order in which Start created the items.
			if(DataManager.instance.isEpisodeUnlocked(episodeNum) || isAllUnlocked)
			{
				DataManager.instance.setCurrentEpisode(episodeNum);
				BetterList<GameObject> objects = new BetterList <GameObject>();
				foreach(Transform child in episodeListParent.transform)
				{
					objects.Add(child.gameObject);
				}
				
				int count = 0;
				foreach(GameObject thisObj in objects)
				{
					EpisodeListItem eli = thisObj.GetComponent<EpisodeListItem>();
					eli.setSelected(episodeNum == count);
					count ++;
				}
				
				showEpisode(episodeNum);
				toggleEpisodeList();
			}
		}

	}
}
