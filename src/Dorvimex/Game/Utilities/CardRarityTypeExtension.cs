using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Utilities
{
    public static class CardRarityTypeExtension
    {
        public const string CARD_RARITY_CATEGORY = "CardRarityCategory";

        /// <summary>
        /// The localized name of a rarity (localization category CardRarityCategory, keyed by the enum name);
        /// the enum name while the localization is not loaded or has no text for it.
        /// </summary>
        public static string GetDisplayString(this CardRarityType rarity)
        {
            // The enum name is both the lookup key and the fallback text, so renaming a member
            // changes which localization entry it finds.
            string key = rarity.ToString();
            if (!Localizer.IsInitialized)
            {
                return key;
            }
            string text = Localizer.GetLocalization(CARD_RARITY_CATEGORY, key, false);
            return string.IsNullOrEmpty(text) ? key : text;
        }
    }
}
