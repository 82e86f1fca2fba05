/*
 * Declares two enums that label button clicks: one for main menu and store screens, and one for
 * in-game actions. Each member takes its implicit value from its position, starting at zero.
 */
using UnityEngine;

namespace InfiniteRunner.Game
{
	/// <summary>
	/// The trailing comments record each member's implicit value. Inserting or reordering members
	/// changes every later value and leaves those comments stale, so new members belong at the end.
	/// </summary>
	public enum ClickTypeMainMenu {
		StartEndlessGame, //= 0
		Stats, //= 1
		Store,//= 2
		EndGame,//= 3
		MainMenu,//= 4
		MainMenuRestart, //= 5
		ToggleTutorial, //= 6
		Missions, //= 7
		StorePurchase, //= 8
		StoreNext, //= 9
		StorePrevious, //= 10
		StoreTogglePowerUps,//= 11
		MainMenuFromStore, //= 12
		EndGameFromStore, //= 13
		Facebook, //= 14
		Twitter, //= 15
		OpenEpisodes, //= 16
		MenuSocial,//= 17
		MenuMessages,//= 18
		MenuIAPStoreGems, //= 19
		MenuIAPStoreLives, //= 20
		/// <summary>
		/// Implicit value 21, between the commented 20 and 22.
		/// </summary>
		MenuIAPStoreCoins,
		MenuIAPStoreOther, //= 22
		/// <summary>
		/// Implicit value 23.
		/// </summary>
		MenuGallery,
		MenuBack, //= 24
		ShowMenuBar, //= 25
		FacebookConnect, // = 26
		OutOfLivesClose, // = 27
		HighScoresClose, // = 28
		HighScoresOpen, // = 29
		HighScoresGlobal, // = 30
		HighScoresFriends, // = 31
		Extras, // = 32
		RestorePurchases, // = 33
		DropDownMenuToggle, // = 34
		FacebookLoginOrInviteForCoins, // = 35
		FacebookLogin, // = 36
		AudioMusicOn, // = 37
		AudioMusicOff, // = 38
		AudioSFXOn, // = 39
		AudioSFXOff, // = 40
		SelectCurrentBiker, // = 41
		ShowCurrentBikeInfo, // = 42
		ShowPopUpEpisodeLocked, //= 43
		CloseOutOfLives, //= 44
		CloseOutOfLivesAndBuyLives, //45
        /// <summary>
        /// Implicit value 46, following CloseOutOfLivesAndBuyLives at 45.
        /// </summary>
        FacebookLoginOrInviteForLives,
        RateMe, // 47
        BuyEpisodeNow, // 48


	};




	public enum ClickTypeInGame {
		StartGame, //= 0
		Stats, //= 1
		EndGame, //= 2
		Restart, //= 3
		Pause, //= 4
		Resume, //= 5
		Revive, //= 6
		EndGameFromRevive, // = 7
		ToggleShadows, //=8
		ToggleQualityUp, // = 9
		ToggleQualityDown, //=10
		ShareFacebook, // = 11
		ShareFacebookHighScore, // = 12
		RestartNow, // = 13
				
		
	};
	


	
}
