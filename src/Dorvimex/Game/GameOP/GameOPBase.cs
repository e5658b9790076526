using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// A game operation on a player's data.
    /// check tells whether the operation can be done, execute does it (the client runs it on its copy of the
    /// player data, the server on its own copy, so both end equal).
    /// </summary>
    public abstract class GameOPBase
    {
        /// <summary>
        /// Result of the last execute
        /// </summary>
        public GameOPResultCode result = GameOPResultCode.NotExcute;

        /// <summary>
        /// Derived operations keep what they find in fields that execute reuses. Execute therefore
        /// calls check first and changes data only on success.
        /// </summary>
        public abstract GameOPResultCode check(PlayerData playerData);

        /// <summary>
        /// The base execute only checks and records the result, and changes nothing.
        /// </summary>
        public virtual GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);
            return result;
        }
    }
}
