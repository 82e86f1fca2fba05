using System.Collections;
using UnityEngine;
using InfiniteRunner.InfiniteObjects;
using InfiniteRunner.Player;

namespace InfiniteRunner.Game
{
	/// <summary>
	/// The level's screens: the run's panel (pause button), the pause menu, the tap-to-start panel
	/// after a revive, the aim panel shown as the level opens, and the boss's arm health.
	/// </summary>
	public class GUIManagerInGame : MonoBehaviour
	{
		public static GUIManagerInGame instance;
		public GameObject buyingLoadingPanel;
		public GameObject inGamePanel;
		public GameObject pausePanel;
		public GameObject startPanel;
		public GameObject missionPanel;
		public tk2dTextMesh bossRightArmText;
		public tk2dTextMesh bossMiddleArmText;
		public tk2dTextMesh bossLeftArmText;

		public void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// The level opens on the intro: the run's screens stay hidden until the run starts. The boss
		/// GUI holds the spider digger's starting arm health until a hit updates it.
		/// </summary>
		public void Start()
		{
			inGamePanel.SetActive(false);
			pausePanel.SetActive(false);
			startPanel.SetActive(false);
			showBossGUI(false, false, false);
			SpiderDiggerObstacleObject spider = FindObjectOfType<SpiderDiggerObstacleObject>();
			if (spider != null) updateBossGUI(spider.rightArmHealth, spider.middleArmHealth, spider.leftArmHealth);
		}

		/// <summary>
		/// IntroFadeToGame leaves the intro for the run; EndGame closes the run's screens, stops the
		/// rider and the spider digger and unpauses so the outro can play, with its music.
		/// </summary>
		public void ShowGUI(GUIState state)
		{
			switch (state)
			{
				case GUIState.IntroFadeToGame:
					IntroManager.instance.hideIntro();
					GameManager.instance.StartGame(GameManager.instance.showTutorial);
					StartGame();
					break;
				case GUIState.EndGame:
					PlayerController.instance.running = false;
					GameManager.instance.PauseGame(false, true);
					ReviveGUIController.instance.gameObject.SetActive(false);
					inGamePanel.SetActive(false);
					startPanel.SetActive(false);
					// The spider digger would show its arms again each physics tick: it stops with the run.
					if (SpiderDiggerObstacleObject.instance != null) SpiderDiggerObstacleObject.instance.enabled = false;
					showBossGUI(false, false, false);
					AudioManagerInGame.instance.SetMotorbikeState(MotorBikeSoundState.Off);
					AudioManagerInGame.instance.StartOutroMusic(GameManager.instance.GameOverSuccess || GameManager.instance.gaimAim == GameAim.Endless);
					break;
			}
		}

		public void StartGame()
		{
			startPanel.SetActive(false);
			inGamePanel.SetActive(true);
		}

		/// <summary>
		/// Run by the aim panel's animation event when its slide-out ends.
		/// </summary>
		public IEnumerator InGameMissionPanelHidden()
		{
			yield return new WaitForEndOfFrame();
			missionPanel.SetActive(false);
		}

		public void showBossGUI(bool right, bool middle, bool left)
		{
			bossRightArmText.gameObject.SetActive(right);
			bossMiddleArmText.gameObject.SetActive(middle);
			bossLeftArmText.gameObject.SetActive(left);
		}

		/// <summary>
		/// Each arm's health, 0 to 1, shown as a percentage.
		/// </summary>
		public void updateBossGUI(float rightArmHealth, float middleArmHealth, float leftArmHealth)
		{
			bossRightArmText.text = Mathf.RoundToInt(rightArmHealth * 100) + "%";
			bossMiddleArmText.text = Mathf.RoundToInt(middleArmHealth * 100) + "%";
			bossLeftArmText.text = Mathf.RoundToInt(leftArmHealth * 100) + "%";
		}
	}
}
