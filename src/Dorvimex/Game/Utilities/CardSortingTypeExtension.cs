using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Utilities
{
    public static class CardSortingTypeExtension
    {
        public const string CARD_SORTING_CATEGORY = "CardSortingCategory";

        /// <summary>
        /// The localized name of a card order (localization category CardSortingCategory, keyed by the enum name);
        /// the enum name while the localization is not loaded or has no text for it.
        /// </summary>
        public static string GetDisplayString(this CardSortingType sortingType)
        {
            // The enum name is both the lookup key and the fallback text, so renaming a member
            // changes which localization entry it finds.
            string key = sortingType.ToString();
            if (!Localizer.IsInitialized)
            {
                return key;
            }
            string text = Localizer.GetLocalization(CARD_SORTING_CATEGORY, key, false);
            return string.IsNullOrEmpty(text) ? key : text;
        }
    }
}
