using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

/// <summary>
/// The extension methods of GameOPResultCode. They are in the global namespace because their callers import
/// either Dorvimex.Game.Utilities or Dorvimex.Game.GameOP (GOPResultCodeExtension forwards to them).
/// </summary>
public static class GameOPResultCodeExtension
{
    /// <summary>
    /// Category name used in the localization data; it must match the data exactly as spelled.
    /// </summary>
    public const string GOP_RESULT_CODE_CATEGORY = "GOPResultCodeCatrgory";

    /// <summary>
    /// Whether the operation succeeded.
    /// </summary>
    public static bool IsGeneralSuccsess(this GameOPResultCode code)
    {
        // Only Success counts as success; every other code is a failure.
        return code == GameOPResultCode.Success;
    }

    /// <summary>
    /// The localized text of a result (localization category GOPResultCodeCatrgory, keyed by the enum name);
    /// the enum name while the localization is not loaded or has no text for it.
    /// </summary>
    public static string getDisplayString(this GameOPResultCode code)
    {
        string key = code.ToString();
        if (!Localizer.IsInitialized)
        {
            return key;
        }
        string text = Localizer.GetLocalization(GOP_RESULT_CODE_CATEGORY, key, false);
        // Empty text also falls back to the enum name.
        return string.IsNullOrEmpty(text) ? key : text;
    }
}
