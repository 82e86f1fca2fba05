// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using UnityEngine;

namespace InfiniteRunner.Game
{
    public class GUIManagerMainMenu : MonoBehaviour
    {
        public static GUIManagerMainMenu instance;
        public GameObject buyingLoadingPanel;
        public GameObject popupPanel;
        public GameObject highScorePanel;
        public GameObject storePanel;
        public int selectedCharacterIndex;
        public void ShowGUI(GUIState state) { }
        public GUIState getGuiState() { throw null; }
        public void showPowerUpRequiredDialog(int episode, int level) { }
        public void HideDropDownMenu() { }
        public void ToggleDropDownMenu() { }
        public void ShowMenuBar() { }
        public void HideMenuBar() { }
        public void ShowMenuBarBottom() { }
        public void showLeaderboards() { }
        public void hideLeaderboards() { }
        public void RefillPurchased() { }
        public void SingleLifeRefillPurchased() { }
        public void SetCoinCount(int balance, bool isCoins) { }
        public void hideOutOfLives() { }
        public void openOutOfLivesPanel() { }
        public void closeOutOfLivesPanel() { }
        public void SelectCurrentBiker() { }
        public void PurchaseStoreItem() { }
        public void RemoveStoreItemPreview() { }
        public void ConnectToFacebook() { }
        public void CheckForIAPDisplay() { }
    }
}
