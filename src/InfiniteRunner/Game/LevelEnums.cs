namespace InfiniteRunner.Game
{
	public enum SoundEffects { GUITapSoundEffect, Fanfare, MotorBikeRev1SoundEffect, RocketLaunch, ObstacleCollisionSoundEffect, CarPassing1, Traffic, CrashLowObstacle, CrashHighObstacle, HotDogSFX, CrashCar, ExplosionGoonsSFX, GoonsHitSFX, CharacterDies, CarHornPassing1, PolicePassing, AmbulancePassing, SlideDownSquel, Click, CarCrash, TrainCrossing, TrainMovingFast, TrainMovingSlow, TrainMovingForward, CoinSoundEffect, PowerUpSoundEffect, GameOverSoundEffect, GoonDriving, BoughtSFX, laserShot, TankShell, ReviveCount }
	public enum MotorBikeSoundState { Starting, Going, IncreaseSpeed, SlowDownForBend, Off }
	/// <summary>
	/// What a level asks of the run: Endless runs until a crash; a story level ends at its
	/// aimDistance, won by reaching it, or by defeating its boss (the spider digger or the boss runner) first.
	/// </summary>
	public enum GameAim { Endless, ReachDistance, DefeatBoss }
	public enum Theme { None, Xmas }
	/// <summary>
	/// The expert missions sit at multiples of 3, the only ones SocialManager records.
	/// </summary>
	public enum MissionType { ExpertRunner = 3, ExpertCoinCollector = 6, ExpertPlayCount = 9 }
	public enum CurrentState { Intro, OutroSuccess, OutroFail, OutroCrash }
}
