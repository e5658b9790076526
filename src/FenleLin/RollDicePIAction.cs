/*
 * Rolls the dice for the current player and starts their movement. The dice value and a second
 * random double are drawn before sending. Execution checks that the sender is the current player,
 * stores the double in the data model, lets the player roll with the drawn value, queues the
 * roll's display and begins the move-step sequence. The value actually rolled goes into replay
 * records with the player index and the random double.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
	[ProtoContract]
	public class RollDicePIAction : PlayerInputActionBase
	{
		#region properties

		[ProtoMember(20)]
		public int diceValue;

		[ProtoMember(30)]
		public double modelRandomValue;

		/// <summary>
		/// CheckAction sets this field and ExecuteAction uses it, so execution relies on the check
		/// the base class runs first.
		/// </summary>
		PlayerBase player;

		#endregion

		#region constructors

		RollDicePIAction()
			: base()
		{}

		public RollDicePIAction(int playerIndex) : base(playerIndex)
		{
			this.diceValue = 1;	//Server have never gave me correct diceValue, so set to logic 1
		}

		#endregion

		#region override

		public override bool getNextWhenReplay
		{
			get{ return true; }
		}

		public override bool requirePlayerIndex
		{
        	get { return true; }
		}

        public override void DetermineRandomValue(BattleController controller)
        {
            base.DetermineRandomValue(controller);
            // The lower bound is the configured minimum itself, and the upper argument is the
            // configured maximum plus one.
            diceValue = RandomGenerator.nextInt(GameDefinitions.Instance.BATTLE_DICE_MINVALUE, GameDefinitions.Instance.BATTLE_DICE_MAXVALUE + 1);
            modelRandomValue = RandomGenerator.nextDouble(0, 1);
            DorvimexLogger.Log("RollDicePIAction => DetermineRandomValue => " + diceValue);
        }

		public override GameOPResultCode CheckAction(BattleController controller)
		{
			int currentPlayerIndex = controller.dataModel.currentPlayerIndex;
			if (playerIndex != currentPlayerIndex)
				return GameOPResultCode.Battle_NotThisPlayersTurn;

			player = controller.dataModel.getCurrentPlayer();
			if (player == null)
				return GameOPResultCode.Battle_PlayerNotExist;

			return GameOPResultCode.Success;
		}

		public override GameOPResultCode ExecuteAction(BattleController controller)
		{			
			GameOPResultCode resultCode = base.ExecuteAction(controller);
			if (!resultCode.IsGeneralSuccsess())
				return resultCode;
			
			// This is stored in the data model before the roll is made.
			controller.dataModel.storeRandomValue = this.modelRandomValue;

			RollDiceDA da = player.RollDice(this.diceValue);
			
			controller.EnqueueDisplayAction(da);

			// The value is overwritten with the display action's dice value, so ToString and
			// getRecord report the value from the roll rather than the one passed in.
			this.diceValue = da.diceValue;

			// Movement starts only after the roll display has been queued.
			controller.MainSequence_StartMoveSteps(player);

			return GameOPResultCode.Success;
		}

		public override string ToString()
		{
			string isForceString = this.isServerForceAction ? "FORCE" : string.Empty;
			return string.Format("RollDicePIAction [p={0},dice={1}] {2}", this.playerIndex, this.diceValue, isForceString);
		}

		#endregion

		#region Replay function

		public override BattleRecordPIADBEntity getRecord()
		{
			BattleRecordPIADBEntity entity = base.getRecord();
			entity.intParam1 = this.playerIndex;
			entity.intParam2 = this.diceValue;
			entity.otherParam1 = this.modelRandomValue.ToString();

			return entity;
		}

		public override void AbsorbRecord(BattleRecordPIADBEntity record)
		{
			base.AbsorbRecord(record);

			this.playerIndex = record.intParam1;
			this.diceValue = record.intParam2;

			// otherParam1 holds the double that getRecord wrote; text that does not parse, such as
			// the base default "NULL", yields 0.
			try{
				this.modelRandomValue  = double.Parse(record.otherParam1 );	
						
			}
			catch (System.Exception)
			{
				this.modelRandomValue = 0;
			}
		}

		#endregion
	}
}
