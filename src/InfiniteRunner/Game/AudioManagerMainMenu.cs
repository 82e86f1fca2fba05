/*
 * Plays the menu music and effects through AudioSources on the main camera: the first for music,
 * the next two alternating for effects. PlayBackgroundMusic ignores a repeat request for the
 * current track. Episode music can be preceded by an intro clip on an effect slot, with a
 * coroutine starting the loop afterwards. Volumes come from DataManager settings through
 * updateVolumes, called at Start.
 */
using System.Collections;

using UnityEngine;

namespace InfiniteRunner.Game
{
	public class AudioManagerMainMenu : MonoBehaviour
	{
		public static AudioManagerMainMenu instance;
		//Audio
		public AudioClip backgroundMusicMainMenu, backgroundMusicGarage, backgroundMusicEpisode, backgroundMusicAhChicago;
		public AudioClip clickSFX, transitionSFX;
		public AudioClip UpgradeSFX, BoughtSFX;
		public float backgroundMusicVolume;
		public float soundEffectsVolume;

		/// <summary>
		/// The requested track, or none after a stop. It is used both to skip repeats and to cancel
		/// a pending intro.
		/// </summary>
		BackgroundMusicMainMenu currentBGMusic = BackgroundMusicMainMenu.none;

		AudioSource backgroundAudio;
		AudioSource[] soundEffectsAudio;
		int nextSoundEffectsAudioIndex;
		/// <summary>
		/// Once true, a pending intro coroutine will not start the episode music.
		/// </summary>
		public bool transitioningToLevel;
		/// <summary>
		/// Sources are resolved in Awake so other scripts can play audio from their Start.
		/// Camera.main needs at least three AudioSources.
		/// </summary>
		public void Awake()
		{
			instance = this;
			AudioSource[] sources = Camera.main.GetComponents<AudioSource>();
			backgroundAudio = sources[0];

			soundEffectsAudio = new AudioSource[2];
			soundEffectsAudio[0] = sources[1];
			soundEffectsAudio[1] = sources[2];
		}

		public void Start()
		{
			updateVolumes();
		}

		public void PlayBackgroundMusic(BackgroundMusicMainMenu soundEffect, bool play)
		{
			if (!play)
			{
				backgroundAudio.Stop();
				currentBGMusic = BackgroundMusicMainMenu.none;
				return;
			}
			// Same track again is a no-op, so replaying a menu does not restart its music.
			if (currentBGMusic == soundEffect) return;

			AudioClip newClip = null;
			float newPitch = 1;
			switch (soundEffect)
			{
				case BackgroundMusicMainMenu.episode:
					newClip = backgroundMusicEpisode;
					break;
				case BackgroundMusicMainMenu.garage:
					newClip = backgroundMusicGarage;
					break;
				case BackgroundMusicMainMenu.mainMenu:
					newClip = backgroundMusicMainMenu;
					break;
			}
			if (soundEffect == BackgroundMusicMainMenu.episode)
			{
				// The intro plays when nothing was playing, and otherwise on a 20% roll.
				if (currentBGMusic == BackgroundMusicMainMenu.none || Random.Range(0f, 1f) > 0.8f)
				{
					backgroundAudio.Stop();
					StartCoroutine(playChicagoStartClip());
				}
				else
				{
					backgroundAudio.clip = newClip;
					backgroundAudio.loop = true;
					backgroundAudio.Play();
				}
			}
			else
			{
				backgroundAudio.clip = newClip;
				backgroundAudio.loop = true;
				backgroundAudio.Play();
			}
			// Set before the coroutine's wait ends, so its check sees episode unless another
			// request or a stop changes it.
			currentBGMusic = soundEffect;
		}

		private IEnumerator playChicagoStartClip()
		{
			// The intro plays on an effect source. The music starts after 3.5 seconds, unless a
			// level load began, other music was asked for or the music was stopped meanwhile.
			PlaySoundEffect(SoundEffectsMainMenu.AhChicago);
			yield return new WaitForSeconds(3.5f);

			if (!transitioningToLevel && currentBGMusic == BackgroundMusicMainMenu.episode)
			{
				backgroundAudio.clip = backgroundMusicEpisode;
				backgroundAudio.loop = true;
				backgroundAudio.Play();
			}
		}

		/// <summary>
		/// Uses Play, not a one-shot, so with two slots a third effect cuts off the oldest one.
		/// </summary>
		public void PlaySoundEffect(SoundEffectsMainMenu soundEffect)
		{
			AudioClip newClip = null;
			float newPitch = 1;
			switch (soundEffect)
			{
				case SoundEffectsMainMenu.Click:
					newClip = clickSFX;
					break;
				case SoundEffectsMainMenu.TransitionSFX:
					newClip = transitionSFX;
					break;
				case SoundEffectsMainMenu.UpgradeSFX:
					newClip = UpgradeSFX;
					break;
				case SoundEffectsMainMenu.BoughtSFX:
					newClip = BoughtSFX;
					break;
				case SoundEffectsMainMenu.AhChicago:
					newClip = backgroundMusicAhChicago;
					break;
			}
			if (soundEffectsAudio[nextSoundEffectsAudioIndex] == null) return;
			soundEffectsAudio[nextSoundEffectsAudioIndex].pitch = newPitch;
			soundEffectsAudio[nextSoundEffectsAudioIndex].clip = newClip;
			soundEffectsAudio[nextSoundEffectsAudioIndex].Play();

			nextSoundEffectsAudioIndex = (nextSoundEffectsAudioIndex + 1) % soundEffectsAudio.Length;
		}

		/// <summary>
		/// Sets music to its clamped volume or 0, and both effect slots likewise, from the current
		/// settings.
		/// </summary>
		public void updateVolumes()
		{
			if (DataManager.instance.getAudioMusicOn())
			{
				backgroundAudio.volume = Mathf.Clamp01(backgroundMusicVolume);
			}
			else
				backgroundAudio.volume = 0;
			foreach (AudioSource source in soundEffectsAudio)
			{
				source.volume = DataManager.instance.getAudioSFXOn() ? Mathf.Clamp01(soundEffectsVolume) : 0;
			}
		}
	}
}
