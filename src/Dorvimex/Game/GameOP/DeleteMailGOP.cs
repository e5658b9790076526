/*
 * Deletes one mail from the player's mail collection by its key, after check confirms the key is
 * there; an unknown key gives CantFindMailError and changes nothing.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Deletes a mail of the player
    /// </summary>
    public class DeleteMailGOP : GameOPBase
    {
        public int mailKey;

        public DeleteMailGOP(int mailKey)
        {
            this.mailKey = mailKey;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.playerMail.ContainsKey(mailKey)) {
                return GameOPResultCode.CantFindMailError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                // Removal goes by key only; the mail's content is not looked at.
                playerData.playerMail.Remove(mailKey);
            }

            return result;
        }
    }
}
