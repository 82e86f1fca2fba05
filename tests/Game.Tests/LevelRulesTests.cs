// The level's rules through the host: intro, run, aims, crash and revive, pause, restart, lanes.
using InfiniteRunner.Game;
using InfiniteRunner.Player;
using SmartLocalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelRulesTests : HostTest
    {
        // A story level past its intro, riding.
        static void Ride(string level = "level_E1_L1")
        {
            Run("load " + level, "frames 30", "send IntroManager skip", "frames 2");
            Assert.True(PlayerController.instance.running);
        }

        [Fact]
        public void PauseStopsTimeAndRestartSkipsTheIntroForALife()
        {
            Ride();
            Run("click Pause", "frames 1");
            Assert.Equal(0f, Time.timeScale);
            Run("click Resume", "frames 1");
            Assert.Equal(1f, Time.timeScale);
            int lives = DataManager.instance.GetLives();
            Run("click Pause", "click Restart", "send PopUpGUIController buttonOKPressed", "frames 3");
            Assert.True(PlayerController.instance.running);
            Assert.Equal(0, PlayerPrefs.GetInt("FromRestart", 0));
            Assert.Equal(lives - 1, DataManager.instance.GetLives());
        }

        // Without a weapon the spider digger keeps its arms up: its level is lost at the aim distance.
        [Fact]
        public void TheSpiderLevelIsLostAtItsAimDistanceWhileItsArmsStand()
        {
            Ride("level_E2_L2");
            string screen = Run("frames 1560", "screen");
            Assert.Contains("successFailImage: LEVEL FAILED", screen);
            Assert.Contains("failureText: " + LanguageManager.Instance.GetTextValue("message.levelfailed").Replace("$$$$", "1000"), screen);
            Assert.DoesNotContain("ArmText", screen);
        }

        // A new player's first session by play alone: the tutorial's two rides (a crash gives the free revive),
        // the garage's laser for the third level, whose boss the laser defeats; then the menu opens up.
        [Fact]
        public void TheTutorialIsWonByPlayAndOpensTheMenu()
        {
            Run("send LevelMarker0 gotoLevel", "frames 130", "send IntroManager skip", "frames 1800", "send IntroManager next", "frames 30");
            Run("send LevelMarker1 gotoLevel", "frames 130", "send IntroManager skip", "frames 60", "trigger Goon Player", "frames 2");
            string screen = Run("screen");
            Assert.Contains("characterText: Free revive! Tap to ride on.", screen);
            Assert.DoesNotContain("countDownText", screen);
            Assert.Equal("error: no button EndGameFromRevive\n", Run("click EndGameFromRevive"));
            Run("click Revive", "frames 2", "click StartGame", "frames 1800");
            Assert.Contains("successFailImage: LEVEL SUCCESS", Run("screen"));

            Run("send IntroManager next", "frames 30", "send LevelMarker2 gotoLevel", "click Store", "click StorePurchase", "click OpenEpisodes",
                "send LevelMarker2 gotoLevel", "frames 130", "send IntroManager skip", "frames 1500");
            screen = Run("screen");
            Assert.Contains("successFailImage: LEVEL SUCCESS", screen);
            Assert.Contains("panelRewardBackground [LevelSuccess_tab_Bonus_Thc]\npanelRewardCostText: 5", screen);
            Run("send IntroManager next", "frames 30");
            Assert.Equal(TutorialIntroState.tutorialDone, DataManager.instance.getTutorialIntroState());
            Assert.Equal(5, BMFMIAPStoreAssets.GEM_CURRENCY.GetBalance());
            Run("click StartEndlessGame", "frames 200");
            Assert.Equal("level_endless_E1", Engine.CurrentScene);
        }
    }
}
