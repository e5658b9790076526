using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shortens a string to the room of its Text, ending it with an ellipsis.
/// The room is counted in half-width characters: a full-width (CJK) character takes two.
/// </summary>
[RequireComponent(typeof(Text))]
public class TruncateTextToEllipsis : MonoBehaviour
{
    public int maxWidth = 12;
    public string ellipsis = "...";

    /// <summary>
    /// Example: maxWidth 12 with "..." leaves 9 for the text, so "Hello wonderful world" (width 21)
    /// becomes "Hello won...".
    /// </summary>
    public string Truncate(string source)
    {
        if (string.IsNullOrEmpty(source))
            return string.Empty;

        if (GetWidth(source) <= maxWidth)
            return source;

        // An ellipsis wider than maxWidth makes room negative, and then only the ellipsis is
        // returned.
        int room = maxWidth - GetWidth(ellipsis);
        StringBuilder builder = new StringBuilder();
        int width = 0;
        for (int i = 0; i < source.Length; i++)
        {
            int charWidth = GetCharWidth(source[i]);
            // Stops at the first character that does not fit, so a two-wide character may leave
            // one place unused.
            if (width + charWidth > room)
                break;
            builder.Append(source[i]);
            width += charWidth;
        }

        return builder.ToString().TrimEnd() + ellipsis;
    }

    static int GetWidth(string text)
    {
        int width = 0;
        for (int i = 0; i < text.Length; i++)
        {
            width += GetCharWidth(text[i]);
        }
        return width;
    }

    static int GetCharWidth(char c)
    {
        // CJK, full-width forms and Hangul take the room of two latin characters
        if ((c >= '\u1100' && c <= '\u11FF') ||
            (c >= '\u2E80' && c <= '\uA4CF') ||
            (c >= '\uAC00' && c <= '\uD7A3') ||
            (c >= '\uF900' && c <= '\uFAFF') ||
            (c >= '\uFE30' && c <= '\uFE4F') ||
            (c >= '\uFF00' && c <= '\uFF60') ||
            (c >= '\uFFE0' && c <= '\uFFE6'))
        {
            return 2;
        }
        return 1;
    }
}
