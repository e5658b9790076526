/*
 * Serves as the common base for battle actions: it serializes subtypes through protobuf, times
 * each action and turns it into a replay record. Subclasses override CheckAction to validate and
 * ExecuteAction to act. Every override shown calls base.ExecuteAction first, which runs
 * CheckAction once and caches its result, and most then stop unless that result is a general
 * success. getRecord fills the shared record fields that subclasses extend, and AbsorbRecord is
 * the hook that reads them back.
 */
using System;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
	/// <summary>
	/// Each ProtoInclude number tags one subtype in the serialized data, so existing numbers must
	/// not change or be reused once messages or records exist.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(1010, typeof(InitGamePIAction))]
	[ProtoInclude(1020, typeof(RollDicePIAction))]
	[ProtoInclude(1030, typeof(SelectDirectionPIAction))]
	[ProtoInclude(1040, typeof(SellCardPIAction))]
	[ProtoInclude(1050, typeof(UseCardPIAction))]
	[ProtoInclude(1060, typeof(BuyCardPIAction))]
	[ProtoInclude(1070, typeof(StartTurnPIAction))]
	[ProtoInclude(1080, typeof(ConstructWonderPIAction))]
	[ProtoInclude(1090, typeof(PlayerStartTurnPIAction))]
	[ProtoInclude(1100, typeof(UseActiveSkillPIAction))]
	[ProtoInclude(1110, typeof(GameOverPIAction))]
	[ProtoInclude(1120, typeof(SyncChangeTurnPIAction))]
	[ProtoInclude(1130, typeof(RefreshTurnTimePIAction))]
	[ProtoInclude(1140, typeof(ConcedePIAction))]
	[ProtoInclude(1150, typeof(DiscardPIAction))]
	public class PlayerInputActionBase
	{
		/// <summary>
		/// The constructor stamps time and FinishTime sets mSecond, while ExecuteAction copies turn
		/// from the data model; getRecord writes all three.
		/// </summary>
		protected DateTime time;
		protected int mSecond;
		protected int turn;

		#region properties
		
		[ProtoMember(1)]
		public bool isServerForceAction = false;
		
		//Result
		GameOPResultCode resultCode;

		[ProtoMember(10)]
		public int playerIndex;

		#endregion

		#region constructors

		public PlayerInputActionBase()
		{
			this.time = DateTime.Now;
		}

		public PlayerInputActionBase(int playerIndex)
		{
			this.playerIndex = playerIndex;
			this.time = DateTime.Now;
		}

		#endregion

		#region class run_time interface

		public virtual Boolean IsServerSendOnly
		{
			get { return false; }
		}

		public virtual Boolean ShouldRecordInReplay
		{
			get { return true; }
		}

		public virtual Boolean getNextWhenReplay
		{
			get { return false; }
		}

		public virtual EBattleModelState AllowBreakState
		{
			get { return EBattleModelState.WaitingSystemAction; }
		}

		public virtual Boolean requirePlayerIndex
		{
			get { return false; }
		}

		public void FinishTime()
		{
			// Gives the elapsed milliseconds since construction, rounded down; for example, 1234.7
			// ms becomes 1234.
			mSecond = (int)(Math.Floor( (DateTime.Now - time).TotalMilliseconds));
		}

		public virtual void DetermineRandomValue( BattleController controller )
		{
			//Nothing to do
		}

		public virtual GameOPResultCode CheckAction(BattleController controller)
		{
			return GameOPResultCode.Success;
		}

		public virtual GameOPResultCode ExecuteAction(BattleController controller)
		{
			// CheckAction runs only while the cached code is None, so once a check result is
			// stored, later calls reuse it instead of checking again.
			if (resultCode == GameOPResultCode.None)
			{
				resultCode = this.CheckAction(controller);
			}

			//Turn data
			this.turn = controller.dataModel.turnCount;
			// The turn is stamped on every call, even when the check failed, before the cached
			// result is returned.
			return resultCode;
		}

		#endregion

		#region Replay function

		public virtual BattleRecordPIADBEntity getRecord()
		{
			BattleRecordPIADBEntity entity = new BattleRecordPIADBEntity()
			{
				className = this.GetType().ToString(),

				turn = this.turn,
				otherParam1 = "NULL",
				otherParam2 = "NULL",

				time = time,
				mSecond = mSecond,

				isForecedByServer = this.isServerForceAction
			};
			return entity;
		}

		#endregion

		/// <summary>
		/// For a forced action with requirePlayerIndex true and player 2, this yields
		/// "DiscardPIAction [FORCE, player = 2]"; with neither flag, it yields the type name and
		/// empty brackets.
		/// </summary>
		public override string ToString()
		{
			string isForceString = string.Empty;
			isForceString += (this.isServerForceAction ? "FORCE, " : string.Empty);
			isForceString += (this.requirePlayerIndex ? string.Format("player = {0}", this.playerIndex) : string.Empty);

			return string.Format("{0} [{1}]", this.GetType().Name, isForceString);
		}

        public virtual string GetPIALog()
        {
            return this.GetType().Name + " ";
        }

		public virtual void AbsorbRecord(BattleRecordPIADBEntity record)
		{
			
		}
	}
}
