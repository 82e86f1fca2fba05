/*
 * Runs the action for an in-game button tap, chosen by the clickType set on the component:
 * sharing, starting, pausing, resuming, restart or exit popups, reviving or giving up. It then
 * plays the tap sound unless the action was Pause.
 */
using UnityEngine;

namespace InfiniteRunner.Game
{
	public class GUIClickEventReceiverInGame:MonoBehaviour 
	{
		public ClickTypeInGame clickType;

		public void OnClick()
		{
			// Does nothing while the application is not playing.
			if(!Application.isPlaying) return;

			bool makeSound = true;

			switch(clickType)
			{
				case ClickTypeInGame.ShareFacebook:
					// Shares one-based episode and level numbers; the high-score share reads the
					// score stored for the current episode index.
					SocialManager.instance.ShareLevelCompleted(DataManager.instance.getCurrentEpisode() + 1, DataManager.instance.getCurrentLevel() + 1);
					break;

				case ClickTypeInGame.ShareFacebookHighScore:
					SocialManager.instance.ShareHighScore(DataManager.instance.getCurrentEpisode() + 1, DataManager.instance.GetHighScore(DataManager.instance.getCurrentEpisode()));
					break;

				case ClickTypeInGame.StartGame:
					// Starts the game manager before the in-game GUI.
					GameManager.instance.StartGame(false);
					GUIManagerInGame.instance.StartGame();
					break;

				case ClickTypeInGame.EndGame:
					PopUpGUIController.instance.showPopup(PopUpType.exitLevel);
					break;

				case ClickTypeInGame.Restart:
					PopUpGUIController.instance.showPopup(PopUpType.restartLevel);
					break;

				case ClickTypeInGame.RestartNow:
					GameManager.instance.RestartGame(true);				
					break;

				case ClickTypeInGame.Pause:
					GameManager.instance.PauseGame(true, true);
					// Pausing plays no tap sound.
					makeSound = false;
					break;

				case ClickTypeInGame.Resume:
					GameManager.instance.PauseGame(false, true);
					break;
					
				case ClickTypeInGame.Revive:
					GameManager.instance.TryRevive();
					break;

				case ClickTypeInGame.EndGameFromRevive:
					ReviveGUIController.instance.GiveUp();
					break;

				// The three toggle types change nothing here but still play the tap sound.
				case ClickTypeInGame.ToggleShadows:					
					break;

				case ClickTypeInGame.ToggleQualityUp:							
					break;

				case ClickTypeInGame.ToggleQualityDown:						
					break;

			}

			if(makeSound) AudioManagerInGame.instance.PlaySoundEffect(SoundEffects.GUITapSoundEffect);
		}
	}
}
