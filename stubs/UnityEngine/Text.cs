// Stand-in for the Unity engine's font and text measuring types (plain .NET replacement; not the engine).
using System;

namespace UnityEngine
{
    public enum HorizontalWrapMode
    {
        Overflow
    }

    public enum VerticalWrapMode
    {
        Overflow
    }

    public enum TextAnchor
    {
        MiddleLeft,
        MiddleCenter
    }

    public struct CharacterInfo
    {
        public int advance;
    }

    public class Font : Object
    {
        // Every character advances half the font size.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo();
            info.advance = (int)Math.Round(size * TextGenerator.CharWidthPerFontSize);
            // Always true here; Unity returns false for a character not yet in the font texture.
            return true;
        }
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public float lineSpacing;
        public float scaleFactor;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;

        /// <summary>
        /// Scale factor and line spacing start at 1 here; in Unity they start at zero.
        /// </summary>
        public TextGenerationSettings()
        {
            font = null;
            fontSize = 0;
            lineSpacing = 1f;
            scaleFactor = 1f;
            horizontalOverflow = HorizontalWrapMode.Overflow;
            verticalOverflow = VerticalWrapMode.Overflow;
        }
    }

    public class TextGenerator
    {
        internal const float CharWidthPerFontSize = 0.5f;

        public TextGenerator()
        {
        }

        // Plain estimate: every character is half the font size wide; the widest line counts.
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            return LongestLine(str) * settings.fontSize * CharWidthPerFontSize * settings.scaleFactor;
        }

        internal static int LongestLine(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            int longest = 0;
            foreach (string line in str.Split('\n'))
            {
                longest = Math.Max(longest, line.Length);
            }
            return longest;
        }
    }
}
