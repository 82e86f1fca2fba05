// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
namespace InfiniteRunner.Game
{
    public enum GUIState { Loading, Episodes, Store, Stats, Missions, Extras, EndGame, IntroFadeToGame }
    public enum PopUpType { infoScreen, infoScreenExplicitText, galleryItem, RestoreComplete, expired, purchaseFailed, welcomeToGame, rateMe, pushNotification, purchaseComplete, demoArea, restartLevel, exitLevel }
    public enum GalleryPopUpType { image }
    public enum GalleryType { Modo, Vinnie, Throttle }
    public enum SoundEffectsMainMenu { Click, TransitionSFX, UpgradeSFX, BoughtSFX, AhChicago }
    public enum BackgroundMusicMainMenu { none, mainMenu, garage, episode }
    public enum TutorialIntroState { level1Completed, level2Completed, garageLaserBought, level3NoticeViewed, tutorialDone }
    public enum PowerUpTypes { None }
    public enum BikerIndex { THROTTLE, MODO, VINNIE }
    public enum SocialAchievementID { ExpertRunner, ExpertCoinCollector, ExpertPlayer }
    public enum TextBubbleColor { Modo_blue, Throttle_yellow, Vinnie_red, Greasepitt_Gray, Karbunkle_Gray, Charlie_pink, Limburger_purple, Plutarkian_green, Bros_Brown }
    public enum SpeechBubbleTipPosition { none, LeftL, LeftR, CenterL, CenterR, RightL, RightR }
    public enum BackgroundAnimation { none, fade }
    public enum CharacterStepAnimationIn { ImmediateAll, FadeAll, FadeFirst, FadeSecond }
    public enum CharacterStepAnimationOut { Immediate, Fade }
}
