/*
 * Starts a battle. Before sending, it draws a seed; on execution it builds the battle models and
 * then queues the map display followed by player set-up seeded with that value. The seed is
 * written to the first integer parameter of the replay record and read back by AbsorbRecord, so a
 * replayed game sets up its players with the same seed.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
	[ProtoContract]
	public class InitGamePIAction : PlayerInputActionBase
	{
		#region properties

		[ProtoMember(10)]
		public int seed;

		#endregion

		#region constructors

		public InitGamePIAction()
		    : base()
		{}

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
        
		public override EBattleModelState AllowBreakState
		{
			get { return EBattleModelState.Start; }
		}

		public override void DetermineRandomValue( BattleController controller )
		{   
			base.DetermineRandomValue(controller);

			CheckAction(controller);

			// The seed is drawn here and then travels with the action, both as protobuf member 10
			// and in replay records.
			this.seed = RandomGenerator.nextInt(0, 40320);
		}


		public override GameOPResultCode ExecuteAction(BattleController controller)
		{   
			GameOPResultCode resultCode = base.ExecuteAction(controller);
			if (!resultCode.IsGeneralSuccsess())
				return resultCode;

			
			// The models are built before either display action is queued, and the map display
			// goes in ahead of the player set-up that receives the seed.
			controller.initModels();

			//Enqueue DAs

			//Init Map
			controller.EnqueueDisplayAction(new InitMapDA(controller.battleSetting.mapData));

			//Init Player
			controller.EnqueueDisplayAction(new InitPlayerDA(controller.battleSetting.playerInfoList, seed));
			
			return GameOPResultCode.Success;
		}

		#endregion

		#region Replay function

		public override BattleRecordPIADBEntity getRecord()
		{
			BattleRecordPIADBEntity entity = base.getRecord();
			entity.intParam1 = seed;
			return entity;
		}

		public override void AbsorbRecord(BattleRecordPIADBEntity record)
		{
			base.AbsorbRecord(record);
			this.seed = record.intParam1;
		}

		#endregion
	}
}
