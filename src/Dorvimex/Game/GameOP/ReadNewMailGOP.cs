/*
 * Validates and marks one mail as read. check refuses a key that is missing or maps to null, and
 * execute sets isMailRead only after check passes. Reading a mail that is already read succeeds
 * again with no change.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Marks a mail as read
    /// </summary>
    public class ReadNewMailGOP : GameOPBase
    {
        public int mailKey;

        public ReadNewMailGOP(int mailKey)
        {
            this.mailKey = mailKey;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.playerMail.ContainsKey(mailKey) || playerData.playerMail[mailKey] == null) {
                return GameOPResultCode.CantFindMailError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                playerData.playerMail[mailKey].isMailRead = true;
            }

            return result;
        }
    }
}
