using System.Collections;
using UnityEngine;
using SmartLocalization;

namespace InfiniteRunner.Game
{
	/// <summary>
	/// Screens and panels of the main menu: the episode map, the garage (store screen) with the biker
	/// preview and power-up upgrades, the loading screen, the menu bars, leaderboards, the out-of-lives
	/// panel and the coin, THC and lives counters.
	/// </summary>
	public class GUIManagerMainMenu : MonoBehaviour
	{
		public static GUIManagerMainMenu instance;

		public GameObject loadingPanel;
		public GameObject storePanel;
		public GameObject popupPanel;
		public GameObject highScorePanel;
		public GameObject buyingLoadingPanel;
		public GameObject menuBar;
		public GameObject menuBarBottom;
		public GameObject dropDownMenu;
		public GameObject outOfLivesPanel;
		public tk2dSprite storeItemPreview;
		public tk2dSprite storePowerUpImage;
		public tk2dTextMesh coinsText;
		public tk2dTextMesh thcText;
		public tk2dTextMesh livesText;

		// The biker shown in the garage, and the power-up its upgrade button buys.
		public int selectedCharacterIndex;
		public PowerUpTypes selectedPowerUp = PowerUpTypes.Laser;

		GUIState guiState = GUIState.Loading;

		// A pack offer is shown before every third story level start once the tutorial is done.
		const int OFFER_EVERY_LEVEL_STARTS = 3;

		void Awake()
		{
			instance = this;
		}

		void Start()
		{
			selectedCharacterIndex = DataManager.instance.GetSelectedCharacter();
			buyingLoadingPanel.SetActive(false);
			dropDownMenu.SetActive(false);
			outOfLivesPanel.SetActive(false);
			menuBarBottom.SetActive(false);
			SetCoinCount(BMFMIAPStoreAssets.COIN_CURRENCY.GetBalance(), true);
			SetCoinCount(BMFMIAPStoreAssets.GEM_CURRENCY.GetBalance(), false);
			UpdateLives();
			ShowGUI((GUIState)DataManager.instance.getGUIStateReturn());
			StartCoroutine(ShowDailyReward());
		}

		// The daily reward dialog sets itself up in its Start, so it is asked one frame later.
		IEnumerator ShowDailyReward()
		{
			yield return null;
			if (RewardPopUp.instance != null && RewardPopUp.instance.isRewardAvailable())
			{
				RewardPopUp.instance.showDialog();
			}
		}

		public void ShowGUI(GUIState state)
		{
			guiState = state;
			loadingPanel.SetActive(state == GUIState.Loading);
			storePanel.SetActive(state == GUIState.Store);
			storeItemPreview.gameObject.SetActive(state == GUIState.Store);
			if (state == GUIState.Store)
			{
				storeItemPreview.SetSprite("Garage_Biker" + selectedCharacterIndex);
				storePowerUpImage.SetSprite(DataManager.instance.getPowerUpImageNameInGame((int)selectedPowerUp));
			}

			if (state == GUIState.Episodes) EpisodeManager.instance.showEpisodeScreen();
			else EpisodeManager.instance.hideEpisodeScreen();

			if (state != GUIState.Loading)
			{
				AudioManagerMainMenu.instance.PlaySoundEffect(SoundEffectsMainMenu.TransitionSFX);
				AudioManagerMainMenu.instance.PlayBackgroundMusic(state == GUIState.Episodes ? BackgroundMusicMainMenu.episode : state == GUIState.Store ? BackgroundMusicMainMenu.garage : BackgroundMusicMainMenu.mainMenu, true);
			}
		}

		public GUIState getGuiState()
		{
			return guiState;
		}

		/// <summary>
		/// Tells which power-up level or biker the level needs. Seen after the second tutorial level, it
		/// marks the level 3 notice viewed, which opens the garage to the player.
		/// </summary>
		public void showPowerUpRequiredDialog(int episode, int level)
		{
			MapLevel mapLevel = StaticData.instance.episodes[episode].levels[level];
			bool powerUpShort = mapLevel.powerupRequired != PowerUpTypes.None && DataManager.instance.GetCurrenCharacterPowerUpLevel(mapLevel.powerupRequired) < mapLevel.powerupLevelRequired;
			string text = powerUpShort
				? LanguageManager.Instance.GetTextValue("popup.powerupRequired").Replace("$$$$", LanguageManager.Instance.GetTextValue("powerup." + mapLevel.powerupRequired) + " " + mapLevel.powerupLevelRequired)
				: LanguageManager.Instance.GetTextValue("popup.bikerRequired").Replace("$$$$", LanguageManager.Instance.GetTextValue("bikers.name" + (mapLevel.characterRequired - 1)));
			PopUpGUIController.instance.showPopup(PopUpType.infoScreenExplicitText, LanguageManager.Instance.GetTextValue("popup.requirementTitle"), text);
			if (DataManager.instance.getTutorialIntroState() == TutorialIntroState.level2Completed)
			{
				DataManager.instance.setTutorialIntroState(TutorialIntroState.level3NoticeViewed);
			}
		}

		public void HideDropDownMenu()
		{
			dropDownMenu.SetActive(false);
		}

		public void ToggleDropDownMenu()
		{
			dropDownMenu.SetActive(!dropDownMenu.activeSelf);
		}

		public void ShowMenuBar()
		{
			menuBar.SetActive(true);
		}

		public void HideMenuBar()
		{
			menuBar.SetActive(false);
			menuBarBottom.SetActive(false);
		}

		public void ShowMenuBarBottom()
		{
			menuBarBottom.SetActive(true);
		}

		public void showLeaderboards()
		{
			highScorePanel.SetActive(true);
			HighScorePanel.instance.showGlobal(DataManager.instance.getCurrentEpisode() + 1);
		}

		public void hideLeaderboards()
		{
			highScorePanel.SetActive(false);
		}

		public void RefillPurchased()
		{
			DataManager.instance.AdjustLives(DataManager.MAX_LIVES);
			UpdateLives();
		}

		public void SingleLifeRefillPurchased()
		{
			DataManager.instance.AdjustLives(1);
			UpdateLives();
		}

		public void SetCoinCount(int balance, bool isCoins)
		{
			(isCoins ? coinsText : thcText).text = balance.ToString();
		}

		void UpdateLives()
		{
			livesText.text = DataManager.instance.GetLives().ToString();
		}

		public void openOutOfLivesPanel()
		{
			outOfLivesPanel.SetActive(true);
		}

		public void hideOutOfLives()
		{
			outOfLivesPanel.SetActive(false);
		}

		public void closeOutOfLivesPanel()
		{
			hideOutOfLives();
		}

		// StoreNext and StorePrevious step the garage's biker round the three bikers, the preview following.
		public void StepStoreBiker(int step)
		{
			int bikers = System.Enum.GetValues(typeof(BikerIndex)).Length;
			selectedCharacterIndex = (selectedCharacterIndex + step + bikers) % bikers;
			storeItemPreview.SetSprite("Garage_Biker" + selectedCharacterIndex);
		}

		// Switches the power-up that StorePurchase upgrades between the laser and the rocket.
		public void ToggleStorePowerUp()
		{
			selectedPowerUp = selectedPowerUp == PowerUpTypes.Laser ? PowerUpTypes.Rocket : PowerUpTypes.Laser;
			storePowerUpImage.SetSprite(DataManager.instance.getPowerUpImageNameInGame((int)selectedPowerUp));
		}

		public void SelectCurrentBiker()
		{
			DataManager.instance.SetSelectedCharacter(selectedCharacterIndex);
			AudioManagerMainMenu.instance.PlaySoundEffect(SoundEffectsMainMenu.Click);
		}

		/// <summary>
		/// Buys the next level of the selected power-up for the current biker with coins, or offers coins
		/// when they are short. The laser bought during the tutorial moves it on to the third level.
		/// </summary>
		public void PurchaseStoreItem()
		{
			if (!DataManager.instance.BuyPowerUpUpgrade(selectedPowerUp))
			{
				AdvertisementPopUp.instance.showDialog(AdvertisementTypes.NotEnoughCoinsForUpgrade);
				return;
			}
			AudioManagerMainMenu.instance.PlaySoundEffect(SoundEffectsMainMenu.UpgradeSFX);
			if (selectedPowerUp == PowerUpTypes.Laser && DataManager.instance.getTutorialIntroState() == TutorialIntroState.level3NoticeViewed)
			{
				DataManager.instance.setTutorialIntroState(TutorialIntroState.garageLaserBought);
			}
		}

		public void RemoveStoreItemPreview()
		{
			storeItemPreview.gameObject.SetActive(false);
		}

		public void ConnectToFacebook()
		{
			SocialManager.instance.ConnectToFacebook();
		}

		/// <summary>
		/// Called when a level is picked: shows a pack offer first when one is due (declining it starts the
		/// level), otherwise starts the level.
		/// </summary>
		public void CheckForIAPDisplay()
		{
			int starts = PlayerPrefs.GetInt("levelStarts", 0) + 1;
			PlayerPrefs.SetInt("levelStarts", starts);
			if (DataManager.instance.getTutorialIntroState() == TutorialIntroState.tutorialDone && starts % OFFER_EVERY_LEVEL_STARTS == 0 && DataManager.instance.GetLives() > 0)
			{
				AdvertisementPopUp.instance.showDialog(DataManager.instance.isIn25PCDiscount() ? AdvertisementTypes.THCStoryPack25pc : AdvertisementTypes.THCStoryPack);
				return;
			}
			EpisodeManager.instance.startLevel();
		}
	}
}
