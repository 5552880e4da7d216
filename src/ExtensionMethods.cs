/*
 * Helpers that add console colour tags and move a transform in 2D while keeping its other
 * coordinates.
 */
using UnityEngine;

namespace SolraVio
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Wraps the text in rich-text colour tags for the console.
        /// </summary>
        public static string StrColored(this string text, DebugColors color)
        {
            // "ok".StrColored(DebugColors.lime) gives <color=lime>ok</color>, as an enum prints
            // its member name.
            return $"<color={color}>{text}</color>";
        }

        public static void SetPos2D(this Transform trans, Vector2 pos)
        {
            // Keeps the current z.
            trans.position = new Vector3(pos.x, pos.y, trans.position.z);
        }

        public static void SetPosX(this Transform trans, float x)
        {
            trans.position = new Vector3(x, trans.position.y, trans.position.z);
        }
    }
}
