// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using System.Collections;
using UnityEngine;

namespace InfiniteRunner.Util
{
    public class Util
    {
        public delegate void Del(bool value);
        public static IEnumerator DelayCall(Del function, float delay, bool value) { throw null; }
        public static IEnumerator moveObject(GameObject obj, float duration, Vector3 to, Vector3 from) { throw null; }
        public static IEnumerator CountUp(tk2dTextMesh text, float duration, int target) { throw null; }
        public static IEnumerator FadeIn(tk2dSprite sprite, float duration, float targetAlpha) { throw null; }
        public static IEnumerator FadeIn(tk2dSprite[] sprites, float duration, float targetAlpha) { throw null; }
        public static IEnumerator FadeIn(tk2dTextMesh text, float duration, float targetAlpha) { throw null; }
        public static IEnumerator FadeInDelayed(tk2dSprite sprite, float duration, float delay, float targetAlpha) { throw null; }
        public static IEnumerator FadeInDelayed(tk2dSprite[] sprites, float duration, float delay, float targetAlpha) { throw null; }
        public static IEnumerator FadeInDelayed(tk2dTextMesh text, float duration, float delay, float targetAlpha) { throw null; }
        public static IEnumerator FadeInDelayedRec(tk2dSprite sprite, float duration, float delay, float targetAlpha) { throw null; }
        public static IEnumerator FadeOut(tk2dSprite sprite, float duration, float startAlpha) { throw null; }
        public static IEnumerator FadeOut(tk2dSprite[] sprites, float duration, float startAlpha) { throw null; }
        public static IEnumerator FadeOut(tk2dTextMesh text, float duration, float startAlpha) { throw null; }
        public static IEnumerator FadeOutRec(tk2dSprite sprite, float duration, float startAlpha) { throw null; }
    }
}
