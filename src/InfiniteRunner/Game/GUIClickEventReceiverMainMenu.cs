/*
 * Turns a click on a main-menu button into one action, chosen by the button's configured click
 * type. Each button carries its own copy of this component, and OnClick switches on that type to
 * call a shared singleton such as the GUI manager, data manager, menu bar, IAP store or social
 * manager. Some actions only run once the tutorial intro state allows them, and some call several
 * singletons in a fixed order. No state is kept between clicks apart from the click type itself.
 */
namespace InfiniteRunner.Game {
	using UnityEngine;
	using System;

	public class GUIClickEventReceiverMainMenu : MonoBehaviour {
		/// <summary>
		/// Unity serializes this public field, so each button instance picks its action in the
		/// Inspector; a value matching no case does nothing.
		/// </summary>
		public ClickTypeMainMenu clickType;
		
		public void OnClick() {
			// Returns at once when the player is not running, so a click in the editor outside
			// play mode reaches none of the singletons.
			if (!Application.isPlaying) return;
			Boolean playSound = false;

			switch (clickType) {
			case ClickTypeMainMenu.BuyEpisodeNow: 
				EpisodeManager.instance.BuyEpisodeNow();
				break;
				
			case ClickTypeMainMenu.RateMe: 
				SocialManager.instance.ShowRateMe();
				break;
				
			case ClickTypeMainMenu.CloseOutOfLives: 
				GUIManagerMainMenu.instance.hideOutOfLives();
				break;
				
			case ClickTypeMainMenu.CloseOutOfLivesAndBuyLives: 
				// Closes the out-of-lives panel first, then opens the IAP store through the menu
				// bar, and only then selects its lives tab.
				GUIManagerMainMenu.instance.hideOutOfLives();
				MenuBarManager.instance.showIAPStore();
				IAPStore.instance.showLIVESStore();
				break;

			case ClickTypeMainMenu.ShowPopUpEpisodeLocked: {
				// Both keys add one to the current episode number, so an episode value of 0 gives
				// "episode1.name" for the title and "popup.episodelocked1" for the message.
				PopUpGUIController.instance.showPopup(PopUpType.infoScreen,
				                                      "episode" + (DataManager.instance.getCurrentEpisode() + 1) + ".name",
				                                      "popup.episodelocked" + (DataManager.instance.getCurrentEpisode() + 1));
				}
				break;
				
			case ClickTypeMainMenu.ShowCurrentBikeInfo: {
				// The selected character index picks the info popup: 0, 1 and 2 each have their
				// own title and text keys, and any other index shows no popup.
				Int32 itemIndex = GUIManagerMainMenu.instance.selectedCharacterIndex;
				if (itemIndex == 0) { //throttle
					PopUpGUIController.instance.showPopup(PopUpType.infoScreen, "bikers.throttleTitle", "popup.ThrottleBikeInfo");
				}
				else if (itemIndex == 1) { //modo
					PopUpGUIController.instance.showPopup(PopUpType.infoScreen, "bikers.modoTitle", "popup.ModoBikeInfo");
				}
				else if (itemIndex == 2) { //vinnie
					PopUpGUIController.instance.showPopup(PopUpType.infoScreen, "bikers.vinnieTitle", "popup.VinnieBikeInfo");
				}
			}
				break;
				
			case ClickTypeMainMenu.SelectCurrentBiker:
				GUIManagerMainMenu.instance.SelectCurrentBiker();
				break;
				
			case ClickTypeMainMenu.FacebookLoginOrInviteForCoins:
				SocialManager.instance.inviteFriendsForCoins();
				break;
				
			case ClickTypeMainMenu.FacebookLoginOrInviteForLives:
				SocialManager.instance.inviteFriendsForLives();
				break;
				
			case ClickTypeMainMenu.DropDownMenuToggle:
				GUIManagerMainMenu.instance.ToggleDropDownMenu();
				break;
				
			case ClickTypeMainMenu.RestorePurchases:
				DataManager.instance.RestorePurchases();
				break;
				
			case ClickTypeMainMenu.OpenEpisodes:
				GUIManagerMainMenu.instance.ShowGUI(GUIState.Episodes);
				break;
				
			case ClickTypeMainMenu.StartEndlessGame:
				// Endless play starts only after the tutorial is done; before that the click is
				// ignored.
				if(DataManager.instance.getTutorialIntroState() == TutorialIntroState.tutorialDone){
					EpisodeManager.instance.startEndless();
				}
				break;
				
			case ClickTypeMainMenu.Store:
				// The store opens after the tutorial is done or once the level 3 notice has been
				// viewed, which is earlier than the other gated buttons allow.
				if(DataManager.instance.getTutorialIntroState() == TutorialIntroState.tutorialDone ||
				   DataManager.instance.getTutorialIntroState() == TutorialIntroState.level3NoticeViewed){
					
					GUIManagerMainMenu.instance.ShowGUI(GUIState.Store);
				}
				break;
				
			case ClickTypeMainMenu.Stats:
				GUIManagerMainMenu.instance.ShowGUI(GUIState.Stats);
				break;
				
			// MainMenu, ToggleTutorial, Facebook and Twitter are accepted with no action, so such
			// buttons do nothing.
			case ClickTypeMainMenu.MainMenu:

				break;
				
			case ClickTypeMainMenu.MainMenuRestart:
				GameManager.instance.BackToMainMenu(true);
				break;
				
			case ClickTypeMainMenu.ToggleTutorial:
				break;
				
			case ClickTypeMainMenu.Missions:
				GUIManagerMainMenu.instance.ShowGUI(GUIState.Missions);
				break;
				
			case ClickTypeMainMenu.StoreNext:
				// Moves the store's biker selection one step forward; the Previous case passes -1
				// to step back.
				GUIManagerMainMenu.instance.StepStoreBiker(1);
				break;
				
			case ClickTypeMainMenu.StorePrevious:
				GUIManagerMainMenu.instance.StepStoreBiker(-1);
				break;
				
			case ClickTypeMainMenu.StorePurchase:
				GUIManagerMainMenu.instance.PurchaseStoreItem();
				break;
				
			case ClickTypeMainMenu.StoreTogglePowerUps:
				GUIManagerMainMenu.instance.ToggleStorePowerUp();
				break;
				
			case ClickTypeMainMenu.MainMenuFromStore:
				// Hides the store and removes its item preview before returning to the main menu,
				// which is called here with false, unlike the restart case, which passes true.
				GameManager.instance.ShowStore(false);
				GUIManagerMainMenu.instance.RemoveStoreItemPreview();
				GameManager.instance.BackToMainMenu(false);
				break;
				
			case ClickTypeMainMenu.EndGameFromStore:
				// Uses the same store teardown as the main-menu case but ends on the end-game
				// screen instead.
				GameManager.instance.ShowStore(false);
				GUIManagerMainMenu.instance.RemoveStoreItemPreview();
				GUIManagerMainMenu.instance.ShowGUI(GUIState.EndGame);
				break;
				
			case ClickTypeMainMenu.Facebook:
				break;
				
			case ClickTypeMainMenu.Extras:
				GUIManagerMainMenu.instance.ShowGUI(GUIState.Extras);
				break;
				
			case ClickTypeMainMenu.Twitter:
				break;
				
			case ClickTypeMainMenu.MenuSocial:
				MenuBarManager.instance.showSocial();
				break;
				
			case ClickTypeMainMenu.MenuMessages:
				MenuBarManager.instance.showMessages();
				break;
				
			case ClickTypeMainMenu.MenuIAPStoreGems:
				MenuBarManager.instance.showIAPStore();
				IAPStore.instance.showGEMSStore();
				break;
				
			case ClickTypeMainMenu.MenuIAPStoreCoins:
				MenuBarManager.instance.showIAPStore();
				IAPStore.instance.showCOINSStore();
				break;
				
			case ClickTypeMainMenu.MenuIAPStoreLives:
				// The lives store opens only while the lives count differs from
				// DataManager.MAX_LIVES, so with full lives this button does nothing.
				if(DataManager.instance.GetLives() != DataManager.MAX_LIVES){
					MenuBarManager.instance.showIAPStore();
					IAPStore.instance.showLIVESStore();
				}
				break;
				
			case ClickTypeMainMenu.MenuIAPStoreOther:
				MenuBarManager.instance.showIAPStore();
				IAPStore.instance.showOTHERSStore();
				break;
				
			case ClickTypeMainMenu.MenuGallery:
				if(DataManager.instance.getTutorialIntroState() == TutorialIntroState.tutorialDone){
					MenuBarManager.instance.showGallery();
				}
				break;
				
			case ClickTypeMainMenu.MenuBack:
				// Steps the menu bar back and then hides the menu bar as well.
				MenuBarManager.instance.back();
				GUIManagerMainMenu.instance.HideMenuBar();
				break;
				
			case ClickTypeMainMenu.ShowMenuBar:
				GUIManagerMainMenu.instance.ShowMenuBar();
				break;
				
			case ClickTypeMainMenu.FacebookConnect:
				GUIManagerMainMenu.instance.ConnectToFacebook();
				break;
				
			case ClickTypeMainMenu.OutOfLivesClose:
				GUIManagerMainMenu.instance.closeOutOfLivesPanel();
				break;
				
			case ClickTypeMainMenu.HighScoresOpen: 
				// Leaderboards open only after the tutorial is done; closing them is not gated.
				if(DataManager.instance.getTutorialIntroState() == TutorialIntroState.tutorialDone){
					GUIManagerMainMenu.instance.showLeaderboards();
				}
				break;
				
			case ClickTypeMainMenu.HighScoresClose: 
				GUIManagerMainMenu.instance.hideLeaderboards();
				break;
				
			case ClickTypeMainMenu.HighScoresGlobal: 
				// The global scores view needs the tutorial to be done, while the friends view
				// below opens at any time.
				if(DataManager.instance.getTutorialIntroState() == TutorialIntroState.tutorialDone){
					HighScorePanel.instance.showGlobal();
				}
				break;
				
			case ClickTypeMainMenu.HighScoresFriends: 
				HighScorePanel.instance.showFriends();
				break;
				
			case ClickTypeMainMenu.AudioMusicOn: 
				// The music and sound-effect cases only store the chosen on or off setting through
				// the data manager.
				DataManager.instance.setAudioMusicOn(true);
				break;
				
			case ClickTypeMainMenu.AudioMusicOff: 
				DataManager.instance.setAudioMusicOn(false);
				break;
				
			case ClickTypeMainMenu.AudioSFXOn:
				DataManager.instance.setAudioSFXOn(true);
				break;
				
			case ClickTypeMainMenu.AudioSFXOff: 
				DataManager.instance.setAudioSFXOn(false);
				break;
			}

			if (playSound) {
				AudioManagerInGame.instance.PlaySoundEffect(SoundEffects.GUITapSoundEffect);
			}
		}
	}
	
}
