// The level's rules (jobs 22-32) through the host: intro, run, aims, crash and revive, pause, restart, lanes.
using InfiniteRunner.Game;
using InfiniteRunner.InfiniteObjects;
using InfiniteRunner.Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelRulesTests : HostTest
    {
        // A story level with the given aim (a 1000 m run; one goon for DefeatGoons), past its intro, riding.
        static void Ride(string level = "level_E1_L1", GameAim aim = GameAim.ReachDistance)
        {
            Run("load " + level);
            GameManager.instance.gaimAim = aim;
            GameManager.instance.aimDistance = 1000;
            GameManager.instance.aimGoons = 1;
            Run("frames 30", "send IntroManager skip", "frames 2");
            Assert.True(PlayerController.instance.running);
        }

        [Fact]
        public void CrashOffersReviveWhoseCountdownEndsTheRun()
        {
            Ride();
            Run("frames 30", "trigger Goon Player", "frames 2");
            string screen = Run("screen");
            Assert.False(PlayerController.instance.running);
            Assert.Contains("countDownText: 3", screen);
            Assert.Contains("Revive 1 of 3", screen);
            Assert.Contains("backgroundMusicRevive", screen);
            Run("frames 40");
            Assert.Contains("countDownText: 2", Run("screen"));
            Run("frames 100");
            screen = Run("screen");
            Assert.DoesNotContain("countDownText", screen);
            Assert.Contains("LEVEL FAILED", screen);
        }

        [Fact]
        public void ReachedAimSucceedsAndNextReturnsToMainWithProgressSaved()
        {
            Ride();
            Run("frames 1560");
            Assert.False(PlayerController.instance.running);
            Run("frames 200");
            Assert.Contains("LEVEL SUCCESS", Run("screen"));
            Assert.True(DataManager.instance.isLevelCompleted(0, 0));
            Assert.True(DataManager.instance.isLevelUnlocked(0, 1));
            Assert.Contains("scene MAIN", Run("send IntroManager next", "frames 3", "screen"));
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
            Run("click RestartNow", "frames 3");
            Assert.True(PlayerController.instance.running);
            Assert.Equal(0, PlayerPrefs.GetInt("FromRestart", 0));
            Assert.Equal(lives - 1, DataManager.instance.GetLives());
        }

        [Fact]
        public void SwipesChangeLaneExceptInsideABlockTurnTrigger()
        {
            Ride();
            Run("touch 200 300 Began", "frames 1", "touch 100 300 Ended", "frames 1");
            Assert.Equal(SlotPosition.Left, PlayerController.instance.GetCurrentSlotPosition());
            Run("trigger BlockTurnTrigger Player", "touch 100 300 Began", "frames 1", "touch 300 300 Ended", "frames 1");
            Assert.Equal(SlotPosition.Left, PlayerController.instance.GetCurrentSlotPosition());
        }

        [Fact]
        public void DefeatingTheGoonWinsTheGoonLevel()
        {
            Ride("level_E1_L2", GameAim.DefeatGoons);
            Run("send Goon ObstacleAttacked 1", "frames 2");
            Assert.False(PlayerController.instance.running);
            Assert.Equal(1, GameManager.instance.getLevelProgressCount());
            Assert.True(GameManager.instance.GameOverSuccess);
        }

        [Fact]
        public void LaserShotsKillTheGoonAndTakeTheSpiderArmsInTurn()
        {
            DataManager.instance.AdjustTotalCoins(200, true);
            DataManager.instance.BuyPowerUpUpgrade(PowerUpTypes.Laser);
            Ride("level_E1_L2");
            SpiderDiggerObstacleObject spider = SpiderDiggerObstacleObject.instance;
            Run("frames 60");
            Assert.Contains("laser1", Run("screen"));
            Assert.True(spider.middleArmHealth < 0.99f);
            Assert.Equal(0.99f, spider.rightArmHealth);
            Run("frames 100");
            Assert.Equal(1000, DataManager.instance.GetScore() - (int)PlayerController.instance.distance);
            Run("frames 300");
            Assert.True(spider.leftArmHealth <= 0 && spider.middleArmHealth <= 0 && spider.rightArmHealth <= 0);
            Assert.True(spider.IsAboutToBeDefeated);
        }
    }
}
