using System;
using System.Collections;
using UnityEngine;
using Soomla.Store;
using InfiniteRunner.Game;
using InfiniteRunner.Player;

/// <summary>
/// The player's saved progress (PlayerPrefs) and the current run. One per scene: the MAIN scene's and each
/// level's read the same PlayerPrefs, and a level's run starts with a fresh one. Episodes and levels are
/// 0-based. Coins and THC are the store's currency balances.
/// </summary>
public class DataManager : MonoBehaviour
{
	public static DataManager instance;
	public ParseDataStore parseDataStore;
	public bool isProfileInitialized;
	public float scoreMult = 1f;

	public const int MAX_LIVES = 5;
	public const int MAX_REVIVES = 3;
	const int REVIVE_BASE_COST = 2;
	const int POWERUP_UPGRADE_COST = 200;

	static bool storeInitialized;
	// The menu screen to open when MAIN loads next.
	static int guiStateReturn = (int)GUIState.Episodes;

	// The current run: goon points, goons defeated, revives.
	int goonScore, goonsDefeated, reviveCount;

	void Awake()
	{
		instance = this;
		parseDataStore = new ParseDataStore();
		if (!storeInitialized)
		{
			SoomlaStore.Initialize(new BMFMIAPStoreAssets());
			storeInitialized = true;
		}
		isProfileInitialized = true;
	}

	void Start()
	{
		StartCoroutine(UploadToServer());
	}

	/// <summary>
	/// In the menu, one frame after start (once the account is signed in and the push service has given its
	/// token): the episodes' high scores, the save file and the device data go to the server.
	/// </summary>
	IEnumerator UploadToServer()
	{
		yield return null;
		if (ParseDataManager.instance == null) yield break;
		for (int episode = 0; episode < StaticData.instance.episodes.Length; episode++)
		{
			if (GetHighScore(episode) > 0) ParseDataManager.instance.uploadHighScore(GetHighScore(episode), episode);
		}
		ParseDataManager.instance.uploadSaveFile();
		parseDataStore.StoreData(DeviceDataKey.topEpisode, getCurrentEpisode());
		parseDataStore.StoreData(DeviceDataKey.topLevel, getCurrentLevel());
		parseDataStore.StoreData(DeviceDataKey.highScore, GetHighScore(getCurrentEpisode()));
		parseDataStore.StoreData(DeviceDataKey.livesOnSessionEnd, GetLives());
		parseDataStore.StoreData(DeviceDataKey.latestSessionStart, DateTime.UtcNow.ToString("o"));
		parseDataStore.StoreData(DeviceDataKey.localTimeZone, TimeZoneInfo.Local.Id);
		parseDataStore.StoreData(DeviceDataKey.totalSpent, PlayerPrefs.GetFloat("totalSpent", 0f));
		parseDataStore.StoreData(DeviceDataKey.language, "en");
		NotificationsManager.Instance.ParseNotificationsBulkUpdate(parseDataStore.GetStoredData);
	}

	static string LevelKey(string what, int episode, int level)
	{
		return what + "_E" + episode + "_L" + level;
	}

	static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	// ---- progress ----

	public int getCurrentEpisode() { return PlayerPrefs.GetInt("currentEpisode", 0); }
	public void setCurrentEpisode(int episode) { PlayerPrefs.SetInt("currentEpisode", episode); }
	public int getCurrentLevel() { return PlayerPrefs.GetInt("currentLevel", 0); }
	public void setCurrentLevel(int level) { PlayerPrefs.SetInt("currentLevel", level); }

	public TutorialIntroState getTutorialIntroState() { return (TutorialIntroState)PlayerPrefs.GetInt("tutorialIntroState", 0); }
	public void setTutorialIntroState(TutorialIntroState state) { PlayerPrefs.SetInt("tutorialIntroState", (int)state); }

	public bool isLevelUnlocked(int episode, int level)
	{
		return (episode == 0 && level == 0) || GetBool(LevelKey("unlocked", episode, level));
	}

	public void setLevelUnlocked(int episode, int level, bool unlocked) { SetBool(LevelKey("unlocked", episode, level), unlocked); }
	public bool isLevelCompleted(int episode, int level) { return GetBool(LevelKey("completed", episode, level)); }
	public bool isRewardCollected(int episode, int level) { return GetBool(LevelKey("reward", episode, level)); }
	public void setRewardCollected(int episode, int level) { SetBool(LevelKey("reward", episode, level), true); }

	// The first episode is always open; the others open when their store good is bought or restored.
	public bool isEpisodeUnlocked(int episode) { return episode == 0 || GetBool("episodeUnlocked" + episode); }
	public void setEpisodeUnlocked(int episode) { SetBool("episodeUnlocked" + episode, true); }

	public int GetHighScore(int episode) { return PlayerPrefs.GetInt("highScore" + episode, 0); }

	public int getMetersTravelledEndless(int character) { return PlayerPrefs.GetInt("endlessMeters" + character, 0); }
	public int getGoonsDefeatedEndless(int character) { return PlayerPrefs.GetInt("endlessGoons" + character, 0); }

	public void setGUIStateReturn(int state) { guiStateReturn = state; }
	public int getGUIStateReturn() { return guiStateReturn; }

	// ---- the run ----

	public void AddToGoonScore(int points)
	{
		goonScore += points;
		goonsDefeated++;
	}

	// The metres ridden in this run plus the points for goons defeated.
	public int GetScore() { return Metres() + goonScore; }

	static int Metres() { return (int)PlayerController.instance.distance; }

	// Nothing in a run picks up coins, so there are none to count (nor to double with the coin doubler).
	public int GetLevelCoins(bool includeBonus) { return 0; }

	/// <summary>
	/// Records the finished run: a story success completes the level, unlocks the next one and pays the
	/// level's coin and THC reward the first time (the outro then shows the collected reward); an endless
	/// run keeps the episode's high score (sent to the server from the menu) and the biker's endless totals.
	/// The gallery unlocks are checked and the progress is saved.
	/// </summary>
	public void GameOver(bool success)
	{
		int episode = getCurrentEpisode();
		int level = getCurrentLevel();
		if (GameManager.instance.gaimAim == GameAim.Endless)
		{
			int finalScore = (int)(GetScore() * scoreMult);
			if (finalScore > GetHighScore(episode)) PlayerPrefs.SetInt("highScore" + episode, finalScore);
			int character = GetSelectedCharacter();
			PlayerPrefs.SetInt("endlessMeters" + character, getMetersTravelledEndless(character) + Metres());
			PlayerPrefs.SetInt("endlessGoons" + character, getGoonsDefeatedEndless(character) + goonsDefeated);
		}
		else if (success)
		{
			SetBool(LevelKey("completed", episode, level), true);
			if (level + 1 < StaticData.instance.episodes[episode].levels.Length) setLevelUnlocked(episode, level + 1, true);
			// The results screen marks the reward collected when it shows it (IntroManager).
			if (!isRewardCollected(episode, level))
			{
				AdjustTotalCoins(GameManager.instance.coinReward, true);
				AdjustTotalCoins(GameManager.instance.thcReward, false);
			}
		}
		Gallery.CheckForGeneralUnlockAfterLevel();
		PlayerPrefs.Save();
	}

	// ---- currencies, lives, revives ----

	public void AdjustTotalCoins(int amount, bool isCoins)
	{
		VirtualCurrency currency = isCoins ? BMFMIAPStoreAssets.COIN_CURRENCY : BMFMIAPStoreAssets.GEM_CURRENCY;
		if (amount > 0) currency.Give(amount);
		else if (amount < 0) currency.Take(-amount);
	}

	public int GetLives() { return PlayerPrefs.GetInt("lives", MAX_LIVES); }

	public void AdjustLives(int amount)
	{
		PlayerPrefs.SetInt("lives", Math.Clamp(GetLives() + amount, 0, MAX_LIVES));
	}

	public int GetReviveCount() { return reviveCount; }

	// Each revive in a run costs twice the one before: 2, 4, 8 THC.
	public int GetReviveCost() { return REVIVE_BASE_COST << reviveCount; }

	public bool CanPurchaseRevive()
	{
		return reviveCount < MAX_REVIVES && BMFMIAPStoreAssets.GEM_CURRENCY.GetBalance() >= GetReviveCost();
	}

	/// <summary>
	/// Pays the current revive cost in THC and counts the revive (the level calls it when a paid revive happens).
	/// </summary>
	public void UseRevive()
	{
		AdjustTotalCoins(-GetReviveCost(), false);
		reviveCount++;
	}

	public int getRevivesTHCWithoutPurchase() { return PlayerPrefs.GetInt("revivesTHCWithoutPurchase", 0); }
	public void setRevivesTHCWithoutPurchase(int count) { PlayerPrefs.SetInt("revivesTHCWithoutPurchase", count); }

	public bool isIn25PCDiscount() { return GetBool("discount25"); }
	public bool isIn75PCDiscount() { return GetBool("discount75"); }
	public void setIsIn25PCDiscount() { SetBool("discount25", true); }
	public void setIsIn75PCDiscount() { SetBool("discount75", true); }

	public void addToSpend(float amount)
	{
		PlayerPrefs.SetFloat("totalSpent", PlayerPrefs.GetFloat("totalSpent", 0f) + amount);
		parseDataStore.StoreData(DeviceDataKey.totalSpent, PlayerPrefs.GetFloat("totalSpent", 0f));
	}

	public void RestorePurchases()
	{
		IAPStore.instance.restoreTriggered = true;
		SoomlaStore.RestoreTransactions();
	}

	// ---- bikers, power-ups, gallery ----

	public int GetSelectedCharacter() { return PlayerPrefs.GetInt("selectedCharacter", (int)BikerIndex.THROTTLE); }
	public void SetSelectedCharacter(int character) { PlayerPrefs.SetInt("selectedCharacter", character); }

	// Throttle yellow, Modo blue, Vinnie red.
	public Color GetCharacterColor1(int character)
	{
		Color[] colours = { new Color(1f, 0.85f, 0.1f), new Color(0.2f, 0.45f, 1f), new Color(0.9f, 0.15f, 0.15f) };
		return colours[character];
	}

	string PowerUpKey(PowerUpTypes powerUp) { return "powerUp" + GetSelectedCharacter() + "_" + powerUp; }

	public int GetCurrenCharacterPowerUpLevel(PowerUpTypes powerUp) { return PlayerPrefs.GetInt(PowerUpKey(powerUp), 0); }

	/// <summary>
	/// Raises the current biker's power-up one level for 200 coins times the new level; false when the
	/// coins are short.
	/// </summary>
	public bool BuyPowerUpUpgrade(PowerUpTypes powerUp)
	{
		int newLevel = GetCurrenCharacterPowerUpLevel(powerUp) + 1;
		if (BMFMIAPStoreAssets.COIN_CURRENCY.GetBalance() < POWERUP_UPGRADE_COST * newLevel) return false;
		AdjustTotalCoins(-POWERUP_UPGRADE_COST * newLevel, true);
		PlayerPrefs.SetInt(PowerUpKey(powerUp), newLevel);
		return true;
	}

	public string getPowerUpImageNameInGame(int powerUp) { return "PowerUp_" + (PowerUpTypes)powerUp; }

	public bool isGalleryItemUnlocked(int id) { return GetBool("galleryItem" + id); }
	public void setGalleryItemUnlocked(int id) { SetBool("galleryItem" + id, true); }
	public void setGalleryLookedAt() { SetBool("galleryLookedAt", true); }

	// ---- audio ----

	public bool getAudioMusicOn() { return PlayerPrefs.GetInt("audioMusicOn", 1) == 1; }
	public bool getAudioSFXOn() { return PlayerPrefs.GetInt("audioSFXOn", 1) == 1; }

	public void setAudioMusicOn(bool on)
	{
		SetBool("audioMusicOn", on);
		if (AudioManagerMainMenu.instance != null) AudioManagerMainMenu.instance.updateVolumes();
	}

	public void setAudioSFXOn(bool on)
	{
		SetBool("audioSFXOn", on);
		if (AudioManagerMainMenu.instance != null) AudioManagerMainMenu.instance.updateVolumes();
	}

	// ---- account and social ----

	public string getUserName() { return PlayerPrefs.GetString("userName", ""); }
	public void setUserName(string name) { PlayerPrefs.SetString("userName", name); }
	public string getPassword() { return PlayerPrefs.GetString("password", ""); }
	public void setPassword(string password) { PlayerPrefs.SetString("password", password); }
	public void setInstallID(string id) { PlayerPrefs.SetString("installID", id); }
	public string getBikerName() { return PlayerPrefs.GetString("bikerName", ""); }
	public void setBikerName(string name) { PlayerPrefs.SetString("bikerName", name); }
	public void SetFBProfileId(string id) { PlayerPrefs.SetString("fbProfileId", id); }

	public void SetFBFriends(string[] ids) { PlayerPrefs.SetString("fbFriends", string.Join(",", ids)); }

	public string[] GetFBFriends()
	{
		string ids = PlayerPrefs.GetString("fbFriends", "");
		return ids.Length == 0 ? new string[0] : ids.Split(',');
	}
}
