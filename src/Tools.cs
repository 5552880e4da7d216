/*
 * Offers color and random-integer helpers. The public ChangeColor overloads wrap each target's
 * color in a getter and setter for one private routine, which does nothing until it is driven as a
 * coroutine. It reads the start color once, then lerps toward the wanted color each frame until
 * the duration has passed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SolraVio
{
    public static class Tools
    {
        public static Color SetAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }

        public static IEnumerator ChangeColor(Material target, Color desireColor, float duration)
        {
            return ChangeColor(() => target.color, color => target.color = color, desireColor, duration);
        }

        public static IEnumerator ChangeColor(Text target, Color desireColor, float duration)
        {
            return ChangeColor(() => target.color, color => target.color = color, desireColor, duration);
        }

        public static IEnumerator ChangeColor(TextMesh target, Color desireColor, float duration)
        {
            return ChangeColor(() => target.color, color => target.color = color, desireColor, duration);
        }

        /// <summary>
        /// Inclusive of both ends: RandomInt(10, 50) can give 50.
        /// </summary>
        public static int RandomInt(int min, int max)
        {
            return UnityEngine.Random.Range(min, max + 1);
        }

        private static IEnumerator ChangeColor(Func<Color> getColor, Action<Color> setColor, Color desireColor, float duration)
        {
            Color startColor = getColor();
            float timeElapsed = 0;
            // Time advances before the lerp, so the final frame reaches t of at least 1, which
            // Color.Lerp clamps to land on desireColor; a duration of zero or less skips the loop
            // and changes nothing.
            while (timeElapsed < duration)
            {
                timeElapsed += Time.deltaTime;
                setColor(Color.Lerp(startColor, desireColor, timeElapsed / duration));
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
