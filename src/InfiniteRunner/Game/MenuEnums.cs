// Menu-side enums. Values keep the order the code relies on:
// TutorialIntroState is compared with < tutorialDone, BikerIndex matches the stored character index, and
// PowerUpTypes carry the power-up ids IntroManager passes to getPowerUpImageNameInGame (1, 2, 7); Rocket (the missile,
// as Card's ROCKET) is the player's other weapon.
namespace InfiniteRunner.Game
{
    public enum GUIState { Loading, Episodes, Store, Stats, Missions, Extras, EndGame, IntroFadeToGame }
    public enum PopUpType { infoScreen, infoScreenExplicitText, galleryItem, RestoreComplete, expired, purchaseFailed, welcomeToGame, rateMe, pushNotification, purchaseComplete, demoArea, restartLevel, exitLevel }
    public enum GalleryPopUpType { image }
    public enum GalleryType { Modo, Vinnie, Throttle, Generic }
    public enum SoundEffectsMainMenu { Click, TransitionSFX, UpgradeSFX, BoughtSFX, AhChicago }
    public enum BackgroundMusicMainMenu { none, mainMenu, garage, episode }
    public enum TutorialIntroState { level1Completed, level2Completed, garageLaserBought, level3NoticeViewed, tutorialDone }
    public enum PowerUpTypes { None = 0, Magnetron = 1, Laser = 2, Rocket = 3, Shield = 7 }
    public enum BikerIndex { THROTTLE, MODO, VINNIE }
    public enum SocialAchievementID { ExpertRunner, ExpertCoinCollector, ExpertPlayer }
    public enum TextBubbleColor { Modo_blue, Throttle_yellow, Vinnie_red, Greasepitt_Gray, Karbunkle_Gray, Charlie_pink, Limburger_purple, Plutarkian_green, Bros_Brown }
    public enum SpeechBubbleTipPosition { none, LeftL, LeftR, CenterL, CenterR, RightL, RightR }
    public enum BackgroundAnimation { none, fade }
    public enum CharacterStepAnimationIn { ImmediateAll, FadeAll, FadeFirst, FadeSecond }
    public enum CharacterStepAnimationOut { Immediate, Fade }
}
