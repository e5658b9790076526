/*
 * Checks and carries out a player's request to sell one card, from their hand or from the top of
 * their slot deck. It follows the same path as DiscardPIAction. CheckAction finds the current
 * player and the card and stores them in fields, and ExecuteAction then builds a SellCardDA from
 * that card, so the check must run first on the same instance. Unlike discarding, selling leaves
 * the turn running and does not override AllowBreakState. getRecord and AbsorbRecord convert the
 * action to and from a replay record.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
	[ProtoContract]
	public class SellCardPIAction : PlayerInputActionBase
	{
		#region properties

		[ProtoMember(20)]
		public int cardIndex;

		[ProtoMember(30)]
		public bool isFromSlotDeck;

		PlayerBase player;
		/// <summary>
		/// Set only inside CheckAction; ExecuteAction, GetPIALog and getRecord all read it.
		/// </summary>
		AbstractRichCardBase targetSoldCard;

		#endregion

		#region constructors

		SellCardPIAction()
			: base()
		{}

		public SellCardPIAction(int playerIndex, int cardIndex, bool isFromSlotDeck)
		    : base(playerIndex)
		{
			this.cardIndex = cardIndex;
			this.isFromSlotDeck = isFromSlotDeck;
		}

		#endregion

		#region override

		public override bool requirePlayerIndex
		{
			get { return true; }
		}

		public override GameOPResultCode CheckAction(BattleController controller)
		{
			// A sell from any player other than the current one is refused before the card is
			// looked up.
			int currentPlayerIndex = controller.dataModel.currentPlayerIndex;
			if (playerIndex != currentPlayerIndex)
				return GameOPResultCode.Battle_NotThisPlayersTurn;

			player = controller.dataModel.getCurrentPlayer();
			if (player == null)
				return GameOPResultCode.Battle_PlayerNotExist;

			if (!player.GetAbleToControlChar())
				return GameOPResultCode.BattlePIA_CannotControlCharacter;

			if (!isFromSlotDeck)
			{
				// For a hand sell, a missing key is caught here, so the indexer on the next line
				// cannot throw.
				if (!player.cardControl.allCards.ContainsKey(cardIndex))
					return GameOPResultCode.Battle_CardDoesNotExist;

				targetSoldCard = player.cardControl.allCards[cardIndex];
				if (targetSoldCard.controllStatus != ECardControllStatus.Hands)
					return GameOPResultCode.Battle_CardIsNotInHands;
			}
			else
			{
				// In a slot-deck sell, cardIndex must match the top card's controlIndex; deeper
				// cards are refused even if they exist.
				if (player.GetSlotDeckFirstCard().controlIndex != cardIndex)
					return GameOPResultCode.BattleCard_CardIsNotOnTheTopOfTheSlotDeck;

				targetSoldCard = player.slotDeck.allCards[cardIndex];
				if (targetSoldCard.controllStatus != ECardControllStatus.SlotDeck)
					return GameOPResultCode.BattleCard_CardIsNotInSlotDeck;
			}
			

			return GameOPResultCode.Success;
		}

		public override GameOPResultCode ExecuteAction(BattleController controller)
		{    
			GameOPResultCode resultCode = base.ExecuteAction(controller);
			// A failure from the base class stops the sale before any display action is queued.
			if (!resultCode.IsGeneralSuccsess())
				return resultCode;

			// The card's own controlIndex is used, which CheckAction has already matched to
			// cardIndex.
			SellCardDA da = new SellCardDA(playerIndex, targetSoldCard.controlIndex, isFromSlotDeck);
            controller.EnqueueDisplayAction(da);

			return GameOPResultCode.Success;
		}

		public override string GetPIALog()
		{
			string str;
			try{
				// If the format call throws, a fixed message is used instead, so the log still
				// returns text.
				str = string.Format("[playerIndex = {0}, Card = {1}]", playerIndex, targetSoldCard);
			}
			catch{
				str = "SellCardPIAction log error";
			}
			return base.GetPIALog() + str;
		}

		#endregion

		#region Replay function

		public override BattleRecordPIADBEntity getRecord()
		{
			BattleRecordPIADBEntity entity = base.getRecord();
			entity.intParam1 = playerIndex;
			entity.intParam2 = cardIndex;
			entity.intParam3 = targetSoldCard.cardBaseExcel.id;
			entity.intParam3 = targetSoldCard.GetSellValue();
			entity.otherParam1 = isFromSlotDeck.ToString();

			return entity;
		}

		public override void AbsorbRecord(BattleRecordPIADBEntity record)
		{
			base.AbsorbRecord(record);

			// The record holds only the player, index and source flag; the card itself is found
			// again by CheckAction.
			this.playerIndex = record.intParam1;
			this.cardIndex = record.intParam2;
			// A missing or unreadable otherParam1 makes this a hand sell, because TryParse sets
			// false on failure.
			bool.TryParse(record.otherParam1, out this.isFromSlotDeck);
		}

		#endregion
	}
}
