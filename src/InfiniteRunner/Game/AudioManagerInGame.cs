/*
 * Plays the in-game music, engine and sound-effect audio through five AudioSources on this
 * GameObject: one for music, one for the engine and three that take turns for effects. Public
 * calls only set flags or swap clips. Update then fades each paused group toward silence and
 * pauses it once it reaches zero, or fades music back up and restarts engine loops. Engine and
 * effect clips depend on the selected character read from DataManager. updateVolumes re-reads the
 * music and effects settings; Start and every PlaySoundEffect call it.
 */
using UnityEngine;

namespace InfiniteRunner.Game
{
	public class AudioManagerInGame : MonoBehaviour
	{

		/// <summary>
		/// Set in Awake, so the most recently awakened instance is the one other code reaches.
		/// </summary>
		public static AudioManagerInGame instance;
		//Audio
		//Background Musics
		public AudioClip backgroundMusicOutroWin, backgroundMusicOutroFail;
		public AudioClip backgroundMusicRevive;
		public AudioClip backgroundMusic1, backgroundMusic2, backgroundMusic3;
		public AudioClip backgroundMusicBoss;

		/// <summary>
		/// Target volume for music. Update's fade-in climbs toward it, and direct assignments clamp
		/// it to 0..1.
		/// </summary>
		public float backgroundMusicVolume;

		public AudioClip obstacleCollision, coinCollection, hotdogCollection, powerUpCollection, gameOver, guiTap;
		public AudioClip motorBikeRev1, BoughtSFX;
		public AudioClip clickSFX;
		public AudioClip rocketLaunchSFX;
		public AudioClip crashLowObstacleSFX;
		public AudioClip crashHighObstacleSFX;
		public AudioClip crashCarObstacleSFX;

		public AudioClip explosionGoonsSFX;

		public AudioClip Throttle_GoonsHitSFX1;
		public AudioClip Throttle_GoonsHitSFX2;
		public AudioClip Throttle_GoonsHitSFX3;

		public AudioClip Modo_GoonsHitSFX1;
		public AudioClip Modo_GoonsHitSFX2;
		public AudioClip Modo_GoonsHitSFX3;

		public AudioClip Vinnie_GoonsHitSFX1;
		public AudioClip Vinnie_GoonsHitSFX2;
		public AudioClip Vinnie_GoonsHitSFX3;

		public AudioClip Throttle_DiesSFX1;
		public AudioClip Throttle_DiesSFX2;
		public AudioClip Throttle_DiesSFX3;

		public AudioClip Modo_DiesSFX1;
		public AudioClip Modo_DiesSFX2;
		public AudioClip Modo_DiesSFX3;

		public AudioClip Vinnie_DiesSFX1;
		public AudioClip Vinnie_DiesSFX2;
		public AudioClip Vinnie_DiesSFX3;

		public AudioClip slideDownSquel;
		public AudioClip carCrash;
		public AudioClip trainCrossing, trainMovingFast, trainMovingSlow, trainMovingForward;
		public AudioClip fanfareSound;
		public float soundEffectsVolume;

		//Bike
		public AudioClip bikeStartEngine1, bikeStartEngine2, bikeStartEngine3;
		public AudioClip bikeGoing1, bikeGoing2, bikeGoing3;
		public AudioClip bikeSlowDownAtBend1, bikeSlowDownAtBend2, bikeSlowDownAtBend3;
		public AudioClip bikeTakeSpeed1, bikeTakeSpeed2, bikeTakeSpeed3;

			//New ones
		public AudioClip greasePitTricycle;
		public AudioClip goonsQuadSpeed1, goonsQuadSpeed2;
		public AudioClip laser1, laser2;
		public AudioClip tankShell;
			//revive
		public AudioClip reviveCount;

		public AudioClip carPassing1, carPassing2, carHornPassing1, policePassing1, ambulancePassing1, traffic1, traffic2;

		/// <summary>
		/// Both start true, so music and engine stay silent until PlayBackgroundMusic(true) or
		/// SetMotorbikeState clears them.
		/// </summary>
		private bool pauseBackgroundAudio = true, pauseBikeAudio = true;
		public float motorBikeMusicVolume = 1f;

		/// <summary>
		/// Track to return to after the revive music; BackToNormalMusic reads it.
		/// </summary>
		private AudioClip holdClip;

		AudioSource backgroundAudio, motorBikeAudio;
		AudioSource[] soundEffectsAudio;
		bool[] soundEffectsAudioPause;
		/// <summary>
		/// Round-robin slot for the next effect. It wraps modulo the slot count, so with three
		/// slots it goes 0, 1, 2, 0.
		/// </summary>
		int nextSoundEffectsAudioIndex;

		/// <summary>
		/// Gates the effect fade-out loop in Update. Only slots whose own pause flag is set are
		/// faded.
		/// </summary>
		private bool pauseAudio = true;
		/// <summary>
		/// Volume units per second. At 1, a source at volume 0.6 fades to silence in about 0.6
		/// seconds.
		/// </summary>
		public float audioFadeSpeed = 1;
		/// <summary>
		/// Set by PauseMusic. Either this or pauseBikeAudio being true makes Update fade out the
		/// engine.
		/// </summary>
		private bool motorBikeAudioPause = true;
		/// <summary>
		/// Cached by updateVolumes. While a setting is off, Update skips that whole group.
		/// </summary>
		private bool audioMusicOn = true;
		private bool audioSFXOn = true;

		MotorBikeSoundState motorbikeState;
		private float lastCoinTime;
		public void Awake()
		{
			instance = this;
		}

		public void Update()
		{
			if (audioMusicOn)
			{
				if (pauseBackgroundAudio)
				{
					// The volume drops by deltaTime times the fade speed and can end slightly
					// below zero. Once it is no longer above zero the source is paused, not
					// stopped, so playback can resume where it was.
					if (backgroundAudio.volume > 0)
						backgroundAudio.volume -= Time.deltaTime * audioFadeSpeed;
					else
					{
						if (backgroundAudio.isPlaying)
							backgroundAudio.Pause();
					}
				}
				else
				{
					// Only a looping clip is restarted, so a finished outro is not replayed. On
					// the frame Play is called the volume is not raised; later frames climb and
					// may overshoot the target by one step.
					if (!backgroundAudio.isPlaying && backgroundAudio.loop)
						backgroundAudio.Play();
					else if (backgroundAudio.volume < backgroundMusicVolume)
						backgroundAudio.volume += Time.deltaTime * audioFadeSpeed;
				}
			}

			if (audioSFXOn)
			{
				if (pauseBikeAudio || motorBikeAudioPause)
				{
					if (motorBikeAudio.volume > 0)
						motorBikeAudio.volume -= Time.deltaTime * audioFadeSpeed;
					else
					{
						if (motorBikeAudio.isPlaying)
							motorBikeAudio.Pause();
					}
				}
				else if (!pauseBikeAudio)
				{
					updateMotorbikeState();
				}


				// PauseMusic(true) clears pauseAudio but not the per-slot flags. A paused slot
				// stays paused until PlaySoundEffect reuses it.
				if (pauseAudio)
				{
					for (int i = 0; i < soundEffectsAudio.Length; i++)
					{
						if (soundEffectsAudioPause[i])
						{
							if (soundEffectsAudio[i].volume > 0)
								soundEffectsAudio[i].volume -= Time.deltaTime * audioFadeSpeed;
							else
							{
								if (soundEffectsAudio[i].isPlaying)
									soundEffectsAudio[i].Pause();
							}
						}
					}
				}
			}
		}

		public void Start()
		{
			// Needs at least five AudioSources on this object, in order: music, engine, then three
			// effect slots. With fewer, this throws IndexOutOfRangeException.
			AudioSource[] sources = GetComponents<AudioSource>();
			backgroundAudio = sources[0];
			motorBikeAudio = sources[1];

			soundEffectsAudio = new AudioSource[3];
			soundEffectsAudioPause = new bool[3];

			soundEffectsAudioPause[0] = false;
			soundEffectsAudioPause[1] = false;
			soundEffectsAudioPause[2] = false;

			soundEffectsAudio[0] = sources[2];
			soundEffectsAudio[1] = sources[3];
			soundEffectsAudio[2] = sources[4];

			//Background Music
			if (Random.Range(0f, 1f) < 0.33f)
				backgroundAudio.clip = backgroundMusic1;
			else if (Random.Range(0f, 1f) < 0.5f)
				backgroundAudio.clip = backgroundMusic2;
			else
				backgroundAudio.clip = backgroundMusic3;

			// The first roll under 0.33 picks track 1 (33%). Otherwise a second roll under 0.5
			// picks track 2 (about 33.5%), else track 3 (about 33.5%). The choice is saved so
			// BackToNormalMusic can return to it.
			holdClip = backgroundAudio.clip;

			backgroundAudio.loop = true;
			backgroundAudio.volume = Mathf.Clamp01(backgroundMusicVolume);

			//Sound Effect Clips

			soundEffectsAudio[0].volume = Mathf.Clamp01(soundEffectsVolume);
			soundEffectsAudio[1].volume = Mathf.Clamp01(soundEffectsVolume);
			soundEffectsAudio[2].volume = Mathf.Clamp01(soundEffectsVolume);

			// Overrides the volumes just set with 0 when DataManager reports music or effects off.
			// DataManager.instance must therefore exist by Start.
			updateVolumes();
		}


		/// <summary>
		/// Called from Update only while the engine is unpaused. It starts the Going clip each time
		/// the previous non-looping clip ends.
		/// </summary>
		public void updateMotorbikeState()
		{
			if (!motorBikeAudio.isPlaying)
				SetMotorbikeState(MotorBikeSoundState.Going);
		}

		/// <summary>
		/// Does nothing while effects are off. A selected character outside 0..2 leaves the clip
		/// null. Off sets pauseBikeAudio and still runs the shared tail with a null clip, after
		/// which Update fades and pauses the source.
		/// </summary>
		public void SetMotorbikeState(MotorBikeSoundState newMotorbikeState)
		{
			if (!audioSFXOn) return;
			motorbikeState = newMotorbikeState;

			AudioClip newClip = null;
			pauseBikeAudio = false;
			switch (motorbikeState)
			{
				case MotorBikeSoundState.Starting:
					if (DataManager.instance.GetSelectedCharacter() == 0)
						newClip = bikeStartEngine1;
					else if (DataManager.instance.GetSelectedCharacter() == 1)
						newClip = bikeStartEngine2;
					else if (DataManager.instance.GetSelectedCharacter() == 2)
						newClip = bikeStartEngine3;
					break;
				case MotorBikeSoundState.Going:
					if (DataManager.instance.GetSelectedCharacter() == 0)
						newClip = bikeGoing1;
					else if (DataManager.instance.GetSelectedCharacter() == 1)
						newClip = bikeGoing2;
					else if (DataManager.instance.GetSelectedCharacter() == 2)
						newClip = bikeGoing3;
					break;
				case MotorBikeSoundState.SlowDownForBend:
					if (DataManager.instance.GetSelectedCharacter() == 0)
						newClip = bikeSlowDownAtBend1;
					else if (DataManager.instance.GetSelectedCharacter() == 1)
						newClip = bikeSlowDownAtBend2;
					else if (DataManager.instance.GetSelectedCharacter() == 2)
						newClip = bikeSlowDownAtBend3;
					break;
				case MotorBikeSoundState.IncreaseSpeed:
					if (DataManager.instance.GetSelectedCharacter() == 0)
						newClip = bikeTakeSpeed1;
					else if (DataManager.instance.GetSelectedCharacter() == 1)
						newClip = bikeTakeSpeed2;
					else if (DataManager.instance.GetSelectedCharacter() == 2)
						newClip = bikeTakeSpeed3;
					break;
				case MotorBikeSoundState.Off:
					pauseBikeAudio = true;
					break;
				default:
					if (DataManager.instance.GetSelectedCharacter() == 0)
						newClip = bikeStartEngine1;
					else if (DataManager.instance.GetSelectedCharacter() == 1)
						newClip = bikeStartEngine2;
					else if (DataManager.instance.GetSelectedCharacter() == 2)
						newClip = bikeStartEngine3;
					break;
			}
			float newPitch = 1;
			// Clears the flag PauseMusic(false) sets, so any state change after a pause brings the
			// engine back.
			motorBikeAudioPause = false;
			motorBikeAudio.pitch = newPitch;
			motorBikeAudio.clip = newClip;
			// motorBikeMusicVolume is read only here, so a change to it (as in StartOutroMusic)
			// applies from the next state change.
			motorBikeAudio.volume = Mathf.Clamp01(motorBikeMusicVolume);
			// Non-looping on purpose: the loop comes from updateMotorbikeState starting Going
			// whenever a clip ends.
			motorBikeAudio.loop = false;
			motorBikeAudio.Play();
		}

		/// <summary>
		/// Saves the current track, then plays the win or fail outro once. Because loop is off,
		/// Update will not restart it after it ends. The volume is 0 when music is off, and the
		/// lowered engine volume only applies from the next SetMotorbikeState.
		/// </summary>
		public void StartOutroMusic(bool success)
		{
			backgroundAudio.Stop();
			holdClip = backgroundAudio.clip;

			backgroundAudio.clip = success ? backgroundMusicOutroWin : backgroundMusicOutroFail;
			backgroundAudio.loop = false;

			motorBikeMusicVolume = 0.2f;
			backgroundAudio.volume = audioMusicOn ? Mathf.Clamp01(backgroundMusicVolume) : 0;

			backgroundAudio.Play();
		}

		/// <summary>
		/// Remembers the current track in holdClip and loops the revive music in its place.
		/// </summary>
		public void StartReviveMusic()
		{
			holdClip = backgroundAudio.clip;

			backgroundAudio.clip = backgroundMusicRevive;
			backgroundAudio.loop = true;

			backgroundAudio.volume = audioMusicOn ? Mathf.Clamp01(backgroundMusicVolume) : 0;
			backgroundAudio.Play();
		}

		/// <summary>
		/// Puts back the track saved by StartOutroMusic, StartReviveMusic or Start, looping from
		/// its beginning.
		/// </summary>
		public void BackToNormalMusic()
		{
			backgroundAudio.clip = holdClip;
			backgroundAudio.loop = true;

			backgroundAudio.volume = audioMusicOn ? Mathf.Clamp01(backgroundMusicVolume) : 0;
			backgroundAudio.Play();
		}
		/// <summary>
		/// True clears the engine and effect pause flags. False sets them and marks every effect
		/// slot so Update fades them out. Background music is controlled separately by
		/// PlayBackgroundMusic.
		/// </summary>
		public void	PauseMusic(bool play)
		{

			if (play)
			{
				pauseAudio = false;
				motorBikeAudioPause = false;
			}
			else
			{
				pauseAudio = true;
				motorBikeAudioPause = true;
				for (int i = 0; i < soundEffectsAudio.Length; i++)
				{
					soundEffectsAudioPause[i] = true;
				}
			}
		}

		public void PlayBackgroundMusic(bool play)
		{
			if (play) pauseBackgroundAudio = false;
			else pauseBackgroundAudio = true;
		}

		/// <summary>
		/// Returns the AudioSource used, or null for effects that play nothing or play as coins do.
		/// Calling updateVolumes first applies setting changes and resets every effect slot's
		/// volume, including slots mid-fade.
		/// </summary>
		public AudioSource PlaySoundEffect(SoundEffects soundEffect)
		{
			updateVolumes();
			bool playOneShot = false;
			AudioClip newClip = null;
			float newPitch = 1;
			switch (soundEffect)
			{
				case SoundEffects.Fanfare:
					newClip = fanfareSound;
					break;
				case SoundEffects.MotorBikeRev1SoundEffect:
					newClip = motorBikeRev1;
					break;
				case SoundEffects.RocketLaunch:
					newClip = rocketLaunchSFX;
					break;

				//Environment Sound Effects
				case SoundEffects.ObstacleCollisionSoundEffect:
					// Plays nothing and returns null, as do the game-over and GUI-tap cases.
					return null;
				case SoundEffects.CarPassing1:
					// 50/50 between the two variants, the same as for traffic.
					if (Random.Range(0f, 1f) > 0.5f)
						newClip = carPassing1;
					else newClip = carPassing2;
					break;
				case SoundEffects.Traffic:
					if (Random.Range(0f, 1f) > 0.5f)
						newClip = traffic1;
					else newClip = traffic2;
					break;
				case SoundEffects.CrashLowObstacle:
					newClip = crashLowObstacleSFX;
					break;
				case SoundEffects.CrashHighObstacle:
					newClip = crashHighObstacleSFX;
					break;
				case SoundEffects.HotDogSFX:
					newClip = hotdogCollection;
					break;
				case SoundEffects.CrashCar:
					newClip = crashCarObstacleSFX;
					break;
				case SoundEffects.ExplosionGoonsSFX:
					// PlayOneShot lets repeated explosions overlap on one source, whereas Play
					// would cut off the previous clip.
					playOneShot = true;
					newClip = explosionGoonsSFX;
					break;
				case SoundEffects.GoonsHitSFX:
				{
					playOneShot = true;
					switch (DataManager.instance.GetSelectedCharacter())
					{
						case 0:
							// A first roll above 0.66 picks clip 1 (34%). Otherwise a second roll
							// above 0.5 picks clip 2 (about 33%), else clip 3. A character index
							// outside 0..2 leaves the clip null.
							if (Random.Range(0f, 1f) > 0.66f)
								newClip = Throttle_GoonsHitSFX1;
							else if (Random.Range(0f, 1f) > 0.5f)
								newClip = Throttle_GoonsHitSFX2;
							else
								newClip = Throttle_GoonsHitSFX3;
							break;
						case 1:
							if (Random.Range(0f, 1f) > 0.66f)
								newClip = Modo_GoonsHitSFX1;
							else if (Random.Range(0f, 1f) > 0.5f)
								newClip = Modo_GoonsHitSFX2;
							else
								newClip = Modo_GoonsHitSFX3;
							break;
						case 2:
							if (Random.Range(0f, 1f) > 0.66f)
								newClip = Vinnie_GoonsHitSFX1;
							else if (Random.Range(0f, 1f) > 0.5f)
								newClip = Vinnie_GoonsHitSFX2;
							else
								newClip = Vinnie_GoonsHitSFX3;
							break;
					}
					break;
				}
				case SoundEffects.CharacterDies:
				{
					playOneShot = true;
					switch (DataManager.instance.GetSelectedCharacter())
					{
						case 0:
							// Picks between the first two clips, 50/50.
							if (Random.Range(0f, 1f) > 0.5f)
								newClip = Throttle_DiesSFX1;
							else
								newClip = Throttle_DiesSFX2;
							break;
						case 1:
							if (Random.Range(0f, 1f) > 0.5f)
								newClip = Modo_DiesSFX1;
							else
								newClip = Modo_DiesSFX2;
							break;
						case 2:
							if (Random.Range(0f, 1f) > 0.5f)
								newClip = Vinnie_DiesSFX1;
							else
								newClip = Vinnie_DiesSFX2;
							break;
					}
					break;
				}

				case SoundEffects.CarHornPassing1:
					newClip = carHornPassing1;
					break;
				case SoundEffects.PolicePassing:
					newClip = policePassing1;
					break;
				case SoundEffects.AmbulancePassing:
					newClip = ambulancePassing1;
					break;
				case SoundEffects.SlideDownSquel:
					newClip = slideDownSquel;
					break;
				case SoundEffects.Click:
					newClip = clickSFX;
					break;
				case SoundEffects.CarCrash:
					newClip = carCrash;
					break;
				case SoundEffects.TrainCrossing:
					newClip = trainCrossing;
					break;
				case SoundEffects.TrainMovingFast:
					newClip = trainMovingFast;
					break;
				case SoundEffects.TrainMovingSlow:
					newClip = trainMovingSlow;
					break;
				case SoundEffects.TrainMovingForward:
					newClip = trainMovingForward;
					break;
				case SoundEffects.CoinSoundEffect:
					newClip = coinCollection;
					// Plays as a one-shot on the current slot without advancing the index or
					// clearing its pause flag, so rapid pickups stack on the same source.
					soundEffectsAudio[nextSoundEffectsAudioIndex].PlayOneShot(newClip);
					lastCoinTime = Time.time;
					return null;
				case SoundEffects.PowerUpSoundEffect:
					newClip = powerUpCollection;
					break;

				case SoundEffects.GameOverSoundEffect:
					return null;

				case SoundEffects.GUITapSoundEffect:
					return null;

				case SoundEffects.GoonDriving:
					newClip = goonsQuadSpeed1;
					break;

				case SoundEffects.BoughtSFX:
					newClip = BoughtSFX;
					break;

				case SoundEffects.laserShot:
					newClip = laser1;
					break;
				case SoundEffects.TankShell:
					newClip = tankShell;
					break;
				case SoundEffects.ReviveCount:
					newClip = reviveCount;
					break;
			}
			if (soundEffectsAudio[nextSoundEffectsAudioIndex] == null) return null;
			// Un-marks the slot so Update's pause loop does not fade this new sound.
			soundEffectsAudioPause[nextSoundEffectsAudioIndex] = false;
			soundEffectsAudio[nextSoundEffectsAudioIndex].pitch = newPitch;
			// The clip is assigned on the one-shot path too, so a later Play on this source would
			// replay it.
			soundEffectsAudio[nextSoundEffectsAudioIndex].clip = newClip;
			soundEffectsAudio[nextSoundEffectsAudioIndex].loop = false;
			if (playOneShot)
				soundEffectsAudio[nextSoundEffectsAudioIndex].PlayOneShot(newClip);
			else
				soundEffectsAudio[nextSoundEffectsAudioIndex].Play();
			AudioSource source = soundEffectsAudio[nextSoundEffectsAudioIndex];

			// Advances the rotation only after a sound is played, so a fourth effect reuses the
			// first slot.
			nextSoundEffectsAudioIndex = (nextSoundEffectsAudioIndex + 1) % soundEffectsAudio.Length;

			return source;
		}

		/// <summary>
		/// Re-reads both settings from DataManager each call. Music off sets its volume to 0 and
		/// makes Update skip music fading entirely.
		/// </summary>
		public void updateVolumes()
		{
			audioMusicOn = DataManager.instance.getAudioMusicOn();
			if (audioMusicOn)
			{
				backgroundAudio.volume = Mathf.Clamp01(backgroundMusicVolume);
			}
			else
				backgroundAudio.volume = 0;

			audioSFXOn = DataManager.instance.getAudioSFXOn();
			foreach (AudioSource source in soundEffectsAudio)
			{
				source.volume = audioSFXOn ? Mathf.Clamp01(soundEffectsVolume) : 0;
			}
		}
	}
}
