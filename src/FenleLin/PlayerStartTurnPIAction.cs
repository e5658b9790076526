/*
 * Starts a player's turn at the server's command. Before sending, it draws three random doubles,
 * and execution stores them in the data model for later use. It queues a reminder cut-in and any
 * turn-start effects, then the player's own turn-start display actions. If those cause no state
 * change, it also queues a turn-start action carrying this turn's mana gain, which is zero under a
 * funds-blocking buff and a separate amount on periodic late-game turns. The random values go into
 * replay records as colon-separated text.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Linq;
using System.Collections.Generic;
using System;

namespace FenleLin
{
	[ProtoContract]
	public class PlayerStartTurnPIAction : PlayerInputActionBase
	{
		#region properties

		/// <summary>
		/// DetermineRandomValue fills this with three values, each drawn with bounds 0 and 1, and
		/// AbsorbRecord replaces it with a new list. ExecuteAction assigns the list itself to the
		/// data model, so both share one list.
		/// </summary>
		[ProtoMember(10)]
		List<double> randomValues = new List<double>();
		
		#endregion

		#region constructors

		PlayerStartTurnPIAction()
			: base()
		{}

		public PlayerStartTurnPIAction( int playerIndex ) : base(playerIndex)
		{   
		}

		#endregion

		#region override

		public override bool IsServerSendOnly
		{
			get { return true; }
		}
        
		public override bool getNextWhenReplay
		{
			get { return true; }
		}

		public override void DetermineRandomValue( BattleController controller )
		{   
			base.DetermineRandomValue(controller);

			CheckAction(controller);

			for (int i =0 ;i < 3; i++)
				this.randomValues.Add(RandomGenerator.nextDouble(0, 1));
		}

		public override GameOPResultCode ExecuteAction(BattleController controller)
		{   
			GameOPResultCode resultCode = base.ExecuteAction(controller);
			if (!resultCode.IsGeneralSuccsess())
				return resultCode;

			//Store random value for future usage
			controller.dataModel.storedRandomValues = this.randomValues;

			PlayerBase player = controller.dataModel.getPlayer(playerIndex);

			List<DisplayActionBase> cutInList = new List<DisplayActionBase>();
			//Cut in
			CutInDA cutInDA = new CutInDA(ECutInType.Reminder, GameDefinitions.Instance.CUTIN_DATAID_PLAYERSTARTTURN, playerIndex, playerIndex, 1);
			cutInList.Add(cutInDA);

			// The reminder cut-in stays first, followed by whatever OnTurnStart returns for this
			// player, and each entry is queued separately.
			cutInList.AddRange( controller.dataModel.OnTurnStart(player.playerIndex) );
			if (cutInList != null)
			{
				foreach (DisplayActionBase da in cutInList)
					controller.EnqueueDisplayAction(da);
			}

			//First gain mana from previous turn
			List<DisplayActionBase> DAList = player.CreateTurnStartDA(controller.dataModel);
			// EnqueueDisplayActionList reports whether the queued actions changed state; the turn
			// is started automatically below only when they did not.
			bool stateChange = controller.EnqueueDisplayActionList(DAList);

			if (!stateChange)
			{
				List<DisplayActionBase> autoStartTurnDAList = new List<DisplayActionBase>();

				//No State change, so send a startTurn now ( and gain mana )
				SomeoneTurnStartDA startActionDa = new SomeoneTurnStartDA(player.playerIndex, controller.battleSetting.turnTime);

				// Check if player have the Debuff - No Gain Mana
                bool isPlayerHasDebuff = player.buffCarrier.buffDictionary.Values.Any(x => x.BuffType == EBuffType.BlockFunds);
				int gainManaValue = isPlayerHasDebuff ? 0 : GameDefinitions.Instance.BATTLE_GAIN_MANA_AT_TURN_START;

                // From BATTLE_LATE_GAME_START_TURN onward, the late-game amount replaces the
                // normal one every BATTLE_LATE_GAME_GAIN_MANA_COUNT turns. With a start turn of 10
                // and a count of 5, turns 10, 15 and 20 use it and turns 11 to 14 do not. The
                // blocking buff forces 0 in both cases.
                if (controller.dataModel.turnCount >= GameDefinitions.Instance.BATTLE_LATE_GAME_START_TURN &&
                    ((controller.dataModel.turnCount - GameDefinitions.Instance.BATTLE_LATE_GAME_START_TURN) % GameDefinitions.Instance.BATTLE_LATE_GAME_GAIN_MANA_COUNT == 0))
                {
                    gainManaValue = isPlayerHasDebuff ? 0 : GameDefinitions.Instance.BATTLE_LATE_GAME_GAIN_MANA;
                }

				ModifyManaDA modManaDa = new ModifyManaDA(player.playerIndex, gainManaValue, EModifyManaSourceType.TurnStart, false, false);
				// The mana change rides as a sub-action of the turn-start action rather than as a
				// separate queue entry.
				startActionDa.subActions.Add(modManaDa);

				autoStartTurnDAList.Add(startActionDa);
				controller.EnqueueDisplayActionList(autoStartTurnDAList);
			}
		
			return GameOPResultCode.Success;
		}

        public override string GetPIALog()
        {
			return base.GetPIALog() + string.Format("------------------ Player {0} ------------------", playerIndex);
        }

		#endregion

		#region Replay function

		public override BattleRecordPIADBEntity getRecord()
		{
			BattleRecordPIADBEntity entity = base.getRecord();
			entity.intParam1 = playerIndex;
			entity.otherParam1 = string.Empty;

			foreach(double value in this.randomValues)
			{
				// A colon follows each value, so three values give text ending in a colon.
				entity.otherParam1 += value.ToString() + ":";
			}

			return entity;
		}

		public override void AbsorbRecord(BattleRecordPIADBEntity record)
		{
			base.AbsorbRecord(record);

			this.playerIndex = record.intParam1;
			this.randomValues = new List<double>();
			// Splitting that text leaves an empty last piece, which fails to parse and adds 0, so
			// three recorded values come back as four with the last being 0. Any other piece that
			// fails to parse also becomes 0.
			string[] valuesString = record.otherParam1.Split(':');
			foreach (string value in valuesString)
			{
				try
				{
					double realValue = double.Parse(value);
					randomValues.Add(realValue);
				}
				catch (Exception)
				{
					randomValues.Add(0);
				}
			}
		}

		#endregion
	}
}
