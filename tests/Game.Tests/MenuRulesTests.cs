// The menu side's rules, run through the MAIN scene as the host builds it: lives, tutorial gates, unlocks,
// revive cost, the daily reward streak and progress kept across a restart.
using System;
using InfiniteRunner.Game;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Drives the MAIN scene with text commands through Run (clicking named buttons, sending
    /// messages to named objects, stepping frames, loading scenes and reading the screen text),
    /// then checks the outcome on the DataManager singleton, the store's currency balances and
    /// PlayerPrefs. Several tests set tutorial stage, unlocks or counters straight on DataManager
    /// so that the next command starts from a chosen point. Run returns the commands' output as one
    /// string, so a missing button shows up in it as an error line. The expected counts assume a
    /// new player with five lives, no currency and only the first level open.
    /// </summary>
    public class MenuRulesTests : HostTest
    {
        static DataManager Data => DataManager.instance;

        [Fact]
        public void LivesAreSpentOnALevelStartAndNeverGoAboveFive()
        {
            // At full lives the lives store button leaves the menu closed; once a level start
            // spends one life (5 to 4), the same click opens it.
            Run("click MenuIAPStoreLives");
            Assert.False(MenuBarManager.instance.IsMenuActive());

            Run("send LevelMarker0 gotoLevel", "click MenuIAPStoreLives");
            Assert.Equal(4, Data.GetLives());
            Assert.True(MenuBarManager.instance.IsMenuActive());

            // Two free lives on top of four would make six, and a refill follows; the asserts
            // expect the count held at five.
            BMFMIAPStoreAssets.SINGLELIFEFREE.Give(1);
            BMFMIAPStoreAssets.SINGLELIFEFREE.Give(1);
            Data.AdjustTotalCoins(10, false);
            BMFMIAPStoreAssets.LIVES_REFILL.Buy("");
            Assert.Equal(5, Data.GetLives());
            Assert.Equal(0, BMFMIAPStoreAssets.GEM_CURRENCY.GetBalance());
        }

        [Fact]
        public void TutorialGatesTheMenuAndLeadsThroughTheGarageToTheThirdLevel()
        {
            // While the tutorial is unfinished, all four clicks are ignored: the GUI stays on
            // Episodes, the high score panel stays closed and the menu bar stays inactive. The 45
            // frames let any transition play out before the checks.
            Run("click StartEndlessGame", "click Store", "click HighScoresOpen", "click MenuGallery", "frames 45");
            Assert.Equal(GUIState.Episodes, GUIManagerMainMenu.instance.getGuiState());
            Assert.False(GUIManagerMainMenu.instance.highScorePanel.activeSelf);
            Assert.False(MenuBarManager.instance.IsMenuActive());

            // After the second level only the third level's notice is open; it opens the garage.
            Data.setLevelUnlocked(0, 2, true);
            Data.setTutorialIntroState(TutorialIntroState.level2Completed);
            Run("send EpisodeManager showEpisodeScreen", "send LevelMarker0 gotoLevel", "send LevelMarker2 gotoLevel");
            // Neither level send costs a life here: lives stay at five, and the laser notice is
            // shown instead.
            Assert.Equal(5, Data.GetLives());
            Assert.Equal(TutorialIntroState.level3NoticeViewed, Data.getTutorialIntroState());
            Assert.Contains("Laser level 1", Run("screen"));

            Run("click Store", "click StorePurchase");
            Assert.Equal(GUIState.Store, GUIManagerMainMenu.instance.getGuiState());
            // Nor does the garage show the ways back that need a level's GameManager.
            Assert.Equal("error: no button MainMenuFromStore\nerror: no button EndGameFromStore\n", Run("click MainMenuFromStore", "click EndGameFromStore"));
            Assert.Equal(0, Data.GetCurrenCharacterPowerUpLevel(PowerUpTypes.Laser));
            // With 200 coins the second StorePurchase buys laser level 1 (0 to 1) and moves the
            // tutorial to garageLaserBought. Only then does sending LevelMarker2 start the level
            // and spend a life (5 to 4).
            Data.AdjustTotalCoins(200, true);
            Run("click StorePurchase", "click OpenEpisodes", "send LevelMarker2 gotoLevel");
            Assert.Equal(1, Data.GetCurrenCharacterPowerUpLevel(PowerUpTypes.Laser));
            Assert.Equal(TutorialIntroState.garageLaserBought, Data.getTutorialIntroState());
            Assert.Equal(4, Data.GetLives());

            Data.setTutorialIntroState(TutorialIntroState.tutorialDone);
            // Once the tutorial is done, StartEndlessGame reaches Loading instead of being ignored
            // as at the start.
            Run("load MAIN", "click StartEndlessGame", "frames 45");
            Assert.Equal(GUIState.Loading, GUIManagerMainMenu.instance.getGuiState());
        }

        [Fact]
        public void LevelsOpenInOrderWithTheRewardPaidOnceAndEpisodesOnlyByPurchase()
        {
            Assert.True(Data.isLevelUnlocked(0, 0));
            Assert.False(Data.isLevelUnlocked(0, 1));
            Assert.False(Data.isEpisodeUnlocked(1));

            Run("load level_E1_L1");
            // Success is reported twice, before and after the outro plays. The coin balance of 100
            // shows the reward was paid only once.
            Data.GameOver(true);
            Run("send IntroManager startOutroSuccess", "frames 90");
            Data.GameOver(true);
            Assert.Equal(100, BMFMIAPStoreAssets.COIN_CURRENCY.GetBalance());
            Run("load MAIN");
            Assert.True(Data.isLevelCompleted(0, 0));
            Assert.True(Data.isLevelUnlocked(0, 1));
            Assert.False(Data.isLevelUnlocked(0, 2));

            Data.setTutorialIntroState(TutorialIntroState.tutorialDone);
            // Without a paid market purchase, BuyEpisodeNow moves the current episode to 1 but
            // leaves it locked and shows "Purchase Failed".
            Run("send EpisodeManager nextEpisodeScreen", "click BuyEpisodeNow", "frames 2");
            Assert.Equal(1, Data.getCurrentEpisode());
            Assert.False(Data.isEpisodeUnlocked(1));
            Assert.Contains("Purchase Failed", Run("screen"));

            // Once the next market purchase is paid, episode 1 opens with only its first level,
            // and episode 2 stays locked.
            SoomlaStore.PayNextMarketPurchase();
            Run("click BuyEpisodeNow", "frames 2", "load MAIN");
            Assert.True(Data.isEpisodeUnlocked(1));
            Assert.True(Data.isLevelUnlocked(1, 0));
            Assert.False(Data.isLevelUnlocked(1, 1));
            Assert.False(Data.isEpisodeUnlocked(2));
        }

        [Fact]
        public void ReviveCostDoublesUpToThreeRevivesAndStartsOverWithTheNextRun()
        {
            Data.AdjustTotalCoins(20, false);
            Assert.Equal(2, Data.GetReviveCost());
            Data.UseRevive();
            Data.UseRevive();
            // The cost doubles with each revive: 2, then 4, then 8.
            Assert.Equal(8, Data.GetReviveCost());
            Assert.True(Data.CanPurchaseRevive());
            Data.UseRevive();
            Assert.Equal(3, Data.GetReviveCount());
            // The 20 given, less three revives at 2, 4 and 8, leaves 20 - 14 = 6.
            Assert.Equal(6, BMFMIAPStoreAssets.GEM_CURRENCY.GetBalance());
            Assert.False(Data.CanPurchaseRevive());

            // A paid gem purchase followed by a MAIN reload clears this counter and the revive
            // count, and the cost is back to 2.
            Data.setRevivesTHCWithoutPurchase(4);
            SoomlaStore.PayNextMarketPurchase();
            Run("click MenuIAPStoreGems", "frames 1", "send IAPStoreItem0 buyItem", "frames 2", "load MAIN");
            Assert.Equal(0, Data.getRevivesTHCWithoutPurchase());
            Assert.Equal(0, Data.GetReviveCount());
            Assert.Equal(2, Data.GetReviveCost());
        }

        // The last claim's time, hours ago, as RewardPopUp stores it.
        static void LastRewardClaimed(int day, double hoursAgo)
        {
            // The claim time is kept as separate UTC fields down to the minute. The day argument
            // is the streak index held in lastRewardWon.
            DateTime then = DateTime.UtcNow.AddHours(-hoursAgo);
            PlayerPrefs.SetInt("DailyRewards_lastRewardWon", day);
            PlayerPrefs.SetInt("DailyRewards_lastRewardWonYear", then.Year);
            PlayerPrefs.SetInt("DailyRewards_lastRewardWonMonth", then.Month);
            PlayerPrefs.SetInt("DailyRewards_lastRewardWonDay", then.Day);
            PlayerPrefs.SetInt("DailyRewards_lastRewardWonHour", then.Hour);
            PlayerPrefs.SetInt("DailyRewards_lastRewardWonMinute", then.Minute);
        }

        [Fact]
        public void DailyRewardStreakGoesOnWithinTwoDaysAndStartsOverAfter()
        {
            // At 30 hours the streak goes on. Pressing twice pays only once: 4 gems, and the index
            // moves from 4 to 5.
            LastRewardClaimed(4, 30);
            Run("send RewardPopUp rewardPressed", "send RewardPopUp rewardPressed");
            Assert.Equal(4, BMFMIAPStoreAssets.GEM_CURRENCY.GetBalance());
            Assert.Equal(5, PlayerPrefs.GetInt("DailyRewards_lastRewardWon"));

            // At 49 hours the streak starts over: the index goes back to 0 and the 100-coin reward
            // is paid.
            LastRewardClaimed(4, 49);
            Run("send RewardPopUp rewardPressed");
            Assert.Equal(100, BMFMIAPStoreAssets.COIN_CURRENCY.GetBalance());
            Assert.Equal(0, PlayerPrefs.GetInt("DailyRewards_lastRewardWon"));
        }

        [Fact]
        public void ProgressIsKeptAcrossARestart()
        {
            Data.setTutorialIntroState(TutorialIntroState.tutorialDone);
            Run("click AudioMusicOff", "click Store", "click StorePrevious", "click SelectCurrentBiker", "click OpenEpisodes", "send LevelMarker0 gotoLevel");
            Data.setEpisodeUnlocked(3);

            // Engine.Reset and a new Host.Program.Start rebuild the game, so only what was stored
            // survives: the spent life, music off, the selected character and the unlocked
            // episode.
            Engine.Reset();
            Host.Program.Start();
            Assert.Equal(4, Data.GetLives());
            Assert.False(Data.getAudioMusicOn());
            Assert.Equal(2, Data.GetSelectedCharacter());
            Assert.True(Data.isEpisodeUnlocked(3));
            // With music off, the first AudioSource on the main camera starts at volume 0 after
            // the restart.
            Assert.Equal(0f, Camera.main.GetComponents<AudioSource>()[0].volume);
        }
    }
}
