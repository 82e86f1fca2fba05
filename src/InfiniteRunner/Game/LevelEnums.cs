// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
namespace InfiniteRunner.Game
{
    public enum SoundEffects { GUITapSoundEffect, Fanfare, MotorBikeRev1SoundEffect, RocketLaunch, ObstacleCollisionSoundEffect, CarPassing1, Traffic, CrashLowObstacle, CrashHighObstacle, HotDogSFX, CrashCar, ExplosionGoonsSFX, GoonsHitSFX, CharacterDies, CarHornPassing1, PolicePassing, AmbulancePassing, SlideDownSquel, Click, CarCrash, TrainCrossing, TrainMovingFast, TrainMovingSlow, TrainMovingForward, CoinSoundEffect, PowerUpSoundEffect, GameOverSoundEffect, GoonDriving, BoughtSFX, laserShot, TankShell, ReviveCount }
    public enum MotorBikeSoundState { Starting, Going, IncreaseSpeed, SlowDownForBend, Off }
    public enum GameAim { Endless }
    public enum Theme { Xmas }
    public enum MissionType { ExpertRunner, ExpertCoinCollector, ExpertPlayCount }
    public enum CurrentState { Intro, OutroSuccess, OutroFail, OutroCrash }
}
