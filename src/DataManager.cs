// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using UnityEngine;
using InfiniteRunner.Game;

public class DataManager : MonoBehaviour
{
    public static DataManager instance;
    public ParseDataStore parseDataStore;
    public bool isProfileInitialized;
    public float scoreMult;
    public void AdjustTotalCoins(int amount, bool isCoins) { }
    public int getCurrentEpisode() { throw null; }
    public int getCurrentLevel() { throw null; }
    public int GetHighScore(int episode) { throw null; }
    public void GameOver(bool success) { }
    public string getBikerName() { throw null; }
    public bool isGalleryItemUnlocked(int id) { throw null; }
    public void setGalleryItemUnlocked(int id) { }
    public void setGalleryLookedAt() { }
    public int GetSelectedCharacter() { throw null; }
    public int getMetersTravelledEndless(int character) { throw null; }
    public int getGoonsDefeatedEndless(int character) { throw null; }
    public int GetCurrenCharacterPowerUpLevel(PowerUpTypes powerUp) { throw null; }
    public bool isLevelUnlocked(int episode, int level) { throw null; }
    public bool isLevelCompleted(int episode, int level) { throw null; }
    public TutorialIntroState getTutorialIntroState() { throw null; }
    public void setTutorialIntroState(TutorialIntroState state) { }
    public void SetFBFriends(string[] ids) { }
    public string[] GetFBFriends() { throw null; }
    public void setBikerName(string name) { }
    public void SetFBProfileId(string id) { }
    public string getPassword() { throw null; }
    public string getUserName() { throw null; }
    public void setUserName(string name) { }
    public void setPassword(string password) { }
    public void setInstallID(string id) { }
    public bool getAudioMusicOn() { throw null; }
    public bool getAudioSFXOn() { throw null; }
    public void setAudioMusicOn(bool on) { }
    public void setAudioSFXOn(bool on) { }
    public void RestorePurchases() { }
    public int GetLives() { throw null; }
    public void AdjustLives(int amount) { }
    public int getRevivesTHCWithoutPurchase() { throw null; }
    public void setRevivesTHCWithoutPurchase(int count) { }
    public bool CanPurchaseRevive() { throw null; }
    public int GetReviveCost() { throw null; }
    public int GetReviveCount() { throw null; }
    public bool isIn25PCDiscount() { throw null; }
    public bool isIn75PCDiscount() { throw null; }
    public void setIsIn25PCDiscount() { }
    public void setIsIn75PCDiscount() { }
    public void setEpisodeUnlocked(int episode) { }
    public bool isEpisodeUnlocked(int episode) { throw null; }
    public void setCurrentEpisode(int episode) { }
    public void setCurrentLevel(int level) { }
    public void addToSpend(float amount) { }
    public Color GetCharacterColor1(int character) { throw null; }
    public void setGUIStateReturn(int state) { }
    public void AddToGoonScore(int score) { }
    public int GetScore() { throw null; }
    public int GetLevelCoins(bool includeBonus) { throw null; }
    public bool isRewardCollected(int episode, int level) { throw null; }
    public void setRewardCollected(int episode, int level) { }
    public string getPowerUpImageNameInGame(int powerUp) { throw null; }
}
