// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using System.Collections;
using UnityEngine;

namespace InfiniteRunner.Game
{
    public class GUIManagerInGame : MonoBehaviour
    {
        public static GUIManagerInGame instance;
        public GameObject buyingLoadingPanel;
        public void ShowGUI(GUIState state) { }
        public void StartGame() { }
        public IEnumerator InGameMissionPanelHidden() { throw null; }
        public void updateBossGUI(float rightArmHealth, float middleArmHealth, float leftArmHealth) { }
        public void showBossGUI(bool right, bool middle, bool left) { }
    }
}
