using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Static forms of the GameOPResultCode extension methods (GameOPResultCodeExtension).
    /// They are not extension methods themselves, so that calls on a code stay unambiguous.
    /// </summary>
    public static class GOPResultCodeExtension
    {
        /// <summary>
        /// Each method only forwards to GameOPResultCodeExtension, so both forms always give the
        /// same result.
        /// </summary>
        public static bool IsGeneralSuccsess(GameOPResultCode code)
        {
            return GameOPResultCodeExtension.IsGeneralSuccsess(code);
        }

        public static string getDisplayString(GameOPResultCode code)
        {
            return GameOPResultCodeExtension.getDisplayString(code);
        }
    }
}
