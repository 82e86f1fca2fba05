// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using System;
using UnityEngine;
using InfiniteRunner.InfiniteObjects;

namespace InfiniteRunner.Game
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;
        public event Action<bool> OnPauseGame;
        public event Action OnPlayerDeath;
        public event Action OnPlayerSpawn;
        public Theme GetSeasonTheme { get { throw null; } }
        public GameAim gaimAim;
        public bool showTutorial;
        public bool FreeRevives;
        public bool GameOverSuccess;
        public int coinReward;
        public int thcReward;
        public int galleryUnlockID;
        public void StartGame(bool showTutorial) { }
        public void RestartGame(bool fromRestart) { }
        public void PauseGame(bool pause, bool showMenu) { }
        public void TryRevive() { }
        public void FreeRevive() { }
        public void BackToMainMenu(bool restart) { }
        public void ShowStore(bool show) { }
        public int getLevelProgressCount() { throw null; }
        public void OpponentDefeated(GoonType goonType) { }
    }
}
