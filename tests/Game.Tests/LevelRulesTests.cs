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

        [Fact]
        public void DefeatingTheGoonWinsTheGoonLevel()
        {
            Ride("level_E1_L2", GameAim.DefeatGoons);
            Run("send Goon ObstacleAttacked 1", "frames 2");
            Assert.False(PlayerController.instance.running);
            Assert.Equal(1, GameManager.instance.getLevelProgressCount());
            Assert.True(GameManager.instance.GameOverSuccess);
        }

    }
}
