/*
 * Deletes one of the player's decks after check confirms that its id exists in playerDeck.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Core;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;


namespace Dorvimex.Game.GameOP {
    public class DeleteDeckGOP : GameOPBase {
        public int deckID;

        public DeleteDeckGOP(int deckID) {
            this.deckID = deckID;
        }


        public override GameOPResultCode check(PlayerData playerData) {
            if (!playerData.playerDeck.ContainsKey(deckID)) {
                return GameOPResultCode.PlayerDontHaveDeckError;
            }

            return GameOPResultCode.Success;
        }

        /// <summary>
        /// execute reruns check, so it never mutates data that failed validation.
        /// </summary>
        public override GameOPResultCode execute(Data.PlayerData playerData) {
            result = check(playerData);
            if (result.IsGeneralSuccsess()) {
                // The card map is cleared before removal, so anything else still holding this
                // DeckDBEntity also sees an empty deck.
                playerData.playerDeck[deckID].CardsInDeck.Clear();
                playerData.playerDeck.Remove(deckID);
            }

            return result;
        }

    }

}
