/*
 * Replaces each occurrence of a substring with text wrapped in a Unity rich-text color tag.
 */
namespace Dorvimex.Core.Utilities
{
    using UnityEngine;
    public static class StringExtension
    {
        public static string Replace( this string origin, string target, string replaceBy, string color )
        {
            // Example: ("HP 10", "10", "10", "red") gives "HP <color=red>10</color>".
            return origin.Replace( target, "<color=" + color + ">" + replaceBy + "</color>" );
        }
    }
}
