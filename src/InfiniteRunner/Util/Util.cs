/*
 * Every effect is a step function handed to Tween, which first runs Wait for the delay and then
 * calls the step once a frame with the fraction of the duration elapsed. DelayCall instead waits
 * and then calls its delegate once. All fades go through Fade, which takes an array of sprites, an
 * array of text meshes, or both.
 */
using System;
using System.Collections;
using UnityEngine;

namespace InfiniteRunner.Util
{
	/// <summary>
	/// Coroutines for timed GUI effects, run with StartCoroutine and timed by Time.deltaTime.
	/// Fades change only the alpha of the colour; moves set the local position.
	/// </summary>
	public class Util
	{
		public delegate void Del(bool value);

		/// <summary>
		/// GameManager uses this to start the revive countdown: countDownSlow gets true once, a
		/// second after the crash.
		/// </summary>
		public static IEnumerator DelayCall(Del function, float delay, bool value)
		{
			yield return Wait(delay);
			function(value);
		}

		// to is where the object ends, from where it starts.
		public static IEnumerator moveObject(GameObject obj, float duration, Vector3 to, Vector3 from)
		{
			return Tween(t => obj.transform.localPosition = Vector3.Lerp(from, to, t), duration, 0f);
		}

		public static IEnumerator CountUp(tk2dTextMesh text, float duration, int target)
		{
			// The shown number is truncated. With a target of 250 at progress 0.5 it shows 125,
			// and the final step at 1 shows exactly 250.
			return Tween(t => text.text = ((int)(target * t)).ToString(), duration, 0f);
		}

		public static IEnumerator FadeIn(tk2dSprite sprite, float duration, float targetAlpha) { return FadeInDelayed(sprite, duration, 0f, targetAlpha); }
		public static IEnumerator FadeIn(tk2dSprite[] sprites, float duration, float targetAlpha) { return FadeInDelayed(sprites, duration, 0f, targetAlpha); }
		public static IEnumerator FadeIn(tk2dTextMesh text, float duration, float targetAlpha) { return FadeInDelayed(text, duration, 0f, targetAlpha); }

		/// <summary>
		/// Fade-ins start from alpha 0, not the current alpha, so the first frame after the delay
		/// makes the sprite fully transparent.
		/// </summary>
		public static IEnumerator FadeInDelayed(tk2dSprite sprite, float duration, float delay, float targetAlpha) { return Fade(new tk2dSprite[] { sprite }, null, duration, delay, 0f, targetAlpha); }
		public static IEnumerator FadeInDelayed(tk2dSprite[] sprites, float duration, float delay, float targetAlpha) { return Fade(sprites, null, duration, delay, 0f, targetAlpha); }
		public static IEnumerator FadeInDelayed(tk2dTextMesh text, float duration, float delay, float targetAlpha) { return Fade(null, new tk2dTextMesh[] { text }, duration, delay, 0f, targetAlpha); }

		public static IEnumerator FadeOut(tk2dSprite sprite, float duration, float startAlpha) { return Fade(new tk2dSprite[] { sprite }, null, duration, 0f, startAlpha, 0f); }
		public static IEnumerator FadeOut(tk2dSprite[] sprites, float duration, float startAlpha) { return Fade(sprites, null, duration, 0f, startAlpha, 0f); }
		public static IEnumerator FadeOut(tk2dTextMesh text, float duration, float startAlpha) { return Fade(null, new tk2dTextMesh[] { text }, duration, 0f, startAlpha, 0f); }

		// The Rec fades take the sprite's object with every sprite and text mesh below it.
		public static IEnumerator FadeInDelayedRec(tk2dSprite sprite, float duration, float delay, float targetAlpha)
		{
			return Fade(sprite.gameObject.GetComponentsInChildren<tk2dSprite>(true), sprite.gameObject.GetComponentsInChildren<tk2dTextMesh>(true), duration, delay, 0f, targetAlpha);
		}

		public static IEnumerator FadeOutRec(tk2dSprite sprite, float duration, float startAlpha)
		{
			return Fade(sprite.gameObject.GetComponentsInChildren<tk2dSprite>(true), sprite.gameObject.GetComponentsInChildren<tk2dTextMesh>(true), duration, 0f, startAlpha, 0f);
		}

		static IEnumerator Fade(tk2dSprite[] sprites, tk2dTextMesh[] texts, float duration, float delay, float fromAlpha, float toAlpha)
		{
			return Tween(t =>
			{
				float alpha = Mathf.Lerp(fromAlpha, toAlpha, t);
				// A null array means none of that kind, so a text-only fade passes null for the
				// sprites.
				foreach (tk2dSprite sprite in sprites ?? new tk2dSprite[0])
				{
					Color c = sprite.color;
					c.a = alpha;
					sprite.color = c;
				}
				foreach (tk2dTextMesh text in texts ?? new tk2dTextMesh[0])
				{
					Color c = text.color;
					c.a = alpha;
					text.color = c;
				}
			}, duration, delay);
		}

		// Calls step with the progress 0..1 once a frame after the delay, ending with exactly 1.
		static IEnumerator Tween(Action<float> step, float duration, float delay)
		{
			yield return Wait(delay);
			// With a duration of 0.5 and 0.2-second frames, the steps get 0, 0.4 and 0.8, the
			// counter reaches 0.6, and then step(1) runs. With a duration of 0 the loop never runs
			// and only step(1) is applied, so there is no division by zero.
			for (float counter = 0f; counter < duration; counter += Time.deltaTime)
			{
				step(counter / duration);
				yield return null;
			}
			step(1f);
		}

		static IEnumerator Wait(float delay)
		{
			// A delay of 0 yields nothing, so the tween starts in the same frame. Time.deltaTime
			// is scaled, so while PauseGame holds timeScale at 0 every wait and tween stalls.
			for (float counter = 0f; counter < delay; counter += Time.deltaTime)
			{
				yield return null;
			}
		}
	}
}
