/*
 * Ends a battle with a server-sent action that holds the winning race and whether time ran out,
 * and queues a game-over display action when executed. Only the winning race goes into replay
 * records and comes back out of them.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
	[ProtoContract]
	public class GameOverPIAction : PlayerInputActionBase
	{
		#region properties

		[ProtoMember(10)]
		public int winningRace;

		[ProtoMember(20)]
		public bool isTimeUp;

		#endregion

		#region constructors

		GameOverPIAction()
			: base()
		{}

		/// <summary>
		/// Passes -1 as the player index. requirePlayerIndex stays false, so the base ToString
		/// prints no player.
		/// </summary>
		public GameOverPIAction( int winningRace, bool isTimeUp = false ) : base(-1)
		{
			this.winningRace = winningRace;
			this.isTimeUp = isTimeUp;
		}

		#endregion

		#region override

		public override bool IsServerSendOnly
		{
			get { return true; }
		}

		public override EBattleModelState AllowBreakState
		{
			get { return EBattleModelState.NearFinish; }
		}

		public override GameOPResultCode CheckAction(BattleController controller)
		{
			return GameOPResultCode.Success;
		}

		public override GameOPResultCode ExecuteAction(BattleController controller)
		{   
			GameOPResultCode resultCode = base.ExecuteAction(controller);
			// CheckAction always returns Success here, so the base call only stamps the turn
			// number and the game-over display is queued every time.
			GameOverDA da = new GameOverDA(winningRace, isTimeUp);
			controller.EnqueueDisplayAction(da);

			return resultCode;
		}

		public override string GetPIALog()
		{
			return base.GetPIALog() + string.Format("[Winning race = {0}]", winningRace);
		}

		#endregion

		#region Replay function

		public override BattleRecordPIADBEntity getRecord()
		{
			BattleRecordPIADBEntity entity = base.getRecord();
			entity.intParam1 = winningRace;

			return entity;
		}

		public override void AbsorbRecord(BattleRecordPIADBEntity record)
		{
			base.AbsorbRecord(record);
			this.winningRace = record.intParam1;
		}

		#endregion
	}
}
