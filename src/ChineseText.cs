using UnityEngine.UI;

/// <summary>
/// A Text for Chinese descriptions: plain spaces are turned into no-break spaces,
/// so that a line is never broken at a space inside a sentence but only between characters.
/// </summary>
public class ChineseText : Text
{
    public static readonly string no_breaking_space = "\u00A0";

    public override string text
    {
        get
        {
            return base.text;
        }
        set
        {
            // A null value is passed through as is. Only U+0020 is replaced; other whitespace
            // stays.
            base.text = value == null ? value : value.Replace(" ", no_breaking_space);
        }
    }
}
