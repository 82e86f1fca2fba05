using System;
using System.Collections;
using UnityEngine;
using InfiniteRunner.InfiniteObjects;
using InfiniteRunner.Player;

namespace InfiniteRunner.Game
{
	/// <summary>
	/// A level's run: starts the intro, then the run; ends it when the level's aim is won or lost,
	/// offers a revive on a crash, pauses, restarts and leaves the level.
	/// </summary>
	public class GameManager : MonoBehaviour
	{
		public static GameManager instance;
		public event Action<bool> OnPauseGame;
		public event Action OnPlayerDeath;
		public event Action OnPlayerSpawn;

		public GameAim gaimAim;
		public int aimDistance;
		public bool showTutorial;
		public bool FreeRevives;
		public int coinReward;
		public int thcReward;
		public int galleryUnlockID = -1;
		[HideInInspector]
		public bool GameOverSuccess;

		private bool ended;

		public void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// The levels played before the tutorial is done give free revives. A frame after the level starts,
		/// once every object of the scene has started, the revive popup is put away (its countdown set to 3)
		/// and the intro starts.
		/// </summary>
		public void Start()
		{
			showTutorial = showTutorial || DataManager.instance.getTutorialIntroState() != TutorialIntroState.tutorialDone;
			StartCoroutine(StartIntro());
		}

		IEnumerator StartIntro()
		{
			yield return null;
			ReviveGUIController.instance.hidePopup();
			IntroManager.instance.startIntro();
		}

		public Theme GetSeasonTheme
		{
			get { return DateTime.Now.Month == 12 ? Theme.Xmas : Theme.None; }
		}

		public void Update()
		{
			if (ended || gaimAim == GameAim.Endless || !PlayerController.instance.running) return;
			float distance = PlayerController.instance.distance;
			bool aimReached = gaimAim == GameAim.ReachDistance ? distance >= aimDistance
				: (SpiderDiggerObstacleObject.instance != null && SpiderDiggerObstacleObject.instance.IsDefeated)
					|| (EnemyObstacleObjectBossRunner.instance != null && EnemyObstacleObjectBossRunner.instance.isDeafeated);
			if (aimReached || distance >= aimDistance)
			{
				EndLevel(aimReached);
			}
		}

		/// <summary>
		/// The aim is decided: the run is recorded and the level-end cutscene leads to the success or
		/// failure outro.
		/// </summary>
		void EndLevel(bool success)
		{
			ended = true;
			GameOverSuccess = success;
			DataManager.instance.GameOver(success);
			GUIManagerInGame.instance.ShowGUI(GUIState.EndGame);
			OutroSequenceControl outro = FindObjectOfType<OutroSequenceControl>();
			outro.isSuccess = success;
			outro.startOutro();
		}

		/// <summary>
		/// Called when the intro ends and again when the player rides on after a revive.
		/// </summary>
		public void StartGame(bool showTutorial)
		{
			this.showTutorial = this.showTutorial || showTutorial;
			PlayerController.instance.running = true;
			AudioManagerInGame.instance.PlayBackgroundMusic(true);
			AudioManagerInGame.instance.SetMotorbikeState(MotorBikeSoundState.Starting);
			if (OnPlayerSpawn != null) OnPlayerSpawn();
		}

		/// <summary>
		/// An obstacle hit the riding player: the run stops and the revive offer comes up, counting down
		/// from 3 unless the revive is free.
		/// </summary>
		public void PlayerCrashed()
		{
			if (!PlayerController.instance.running) return;
			PlayerController.instance.running = false;
			if (OnPlayerDeath != null) OnPlayerDeath();
			AudioManagerInGame.instance.PlaySoundEffect(SoundEffects.CrashCar);
			AudioManagerInGame.instance.SetMotorbikeState(MotorBikeSoundState.Off);
			AudioManagerInGame.instance.StartReviveMusic();
			ReviveGUIController revive = ReviveGUIController.instance;
			revive.showPopup();
			if (!showTutorial && !FreeRevives)
			{
				revive.countDownText.SetActive(true);
				revive.StartCoroutine(Util.Util.DelayCall(new Util.Util.Del(revive.countDownSlow), 1f, true));
			}
		}

		/// <summary>
		/// The tutorial's revive is free (its popup offers it free, with no way to give up); otherwise the
		/// revive is paid in THC when the player can, else the popup's revive button opens the THC store and
		/// holds the countdown.
		/// </summary>
		public void TryRevive()
		{
			if (showTutorial)
			{
				FreeRevive();
				return;
			}
			if (!DataManager.instance.CanPurchaseRevive())
			{
				ReviveGUIController.instance.buttonRevivePressed();
				return;
			}
			DataManager.instance.UseRevive();
			FreeRevive();
		}

		/// <summary>
		/// The revive popup closes and the tap-to-start panel waits for the player to ride on.
		/// </summary>
		public void FreeRevive()
		{
			ReviveGUIController.instance.hidePopup();
			AudioManagerInGame.instance.BackToNormalMusic();
			GUIManagerInGame.instance.startPanel.SetActive(true);
		}

		public void PauseGame(bool pause, bool showMenu)
		{
			Time.timeScale = pause ? 0 : 1;
			if (OnPauseGame != null) OnPauseGame(pause);
			AudioManagerInGame.instance.PauseMusic(!pause);
			if (showMenu) GUIManagerInGame.instance.pausePanel.SetActive(pause);
		}

		/// <summary>
		/// Reloads this level; fromRestart makes the intro skip straight to the run. A story level costs
		/// a life, as starting it from the map does.
		/// </summary>
		public void RestartGame(bool fromRestart)
		{
			PlayerPrefs.SetInt("FromRestart", fromRestart ? 1 : 0);
			Time.timeScale = 1;
			int episode = DataManager.instance.getCurrentEpisode();
			if (gaimAim == GameAim.Endless)
			{
				Application.LoadLevel("level_endless_E" + (episode + 1));
			}
			else
			{
				DataManager.instance.AdjustLives(-1);
				Application.LoadLevel(StaticData.instance.episodes[episode].levels[DataManager.instance.getCurrentLevel()].levelReference);
			}
		}

		public void BackToMainMenu(bool restart)
		{
			if (restart)
			{
				RestartGame(true);
				return;
			}
			Time.timeScale = 1;
			Application.LoadLevel("MAIN");
		}

		public void ShowStore(bool show)
		{
			if (show) IAPStore.instance.showCOINSStore();
			IAPStore.instance.gameObject.SetActive(show);
		}

		/// <summary>
		/// How far the run got toward its aim: the metres run.
		/// </summary>
		public int getLevelProgressCount()
		{
			return (int)PlayerController.instance.distance;
		}

		/// <summary>
		/// No level's aim counts goons: DataManager keeps the run's goons with their score.
		/// </summary>
		public void OpponentDefeated(GoonType goonType)
		{
		}
	}
}
