/*
 * Applies a direction choice by the current player to a target player during the direction phase.
 * CheckAction requires the sender to be the current player, the model to be in
 * AcceptDirectionAction and both indices to lie within the player list. ExecuteAction then queues
 * a set-direction display and either resumes the target's movement or returns the model to
 * WaitingSystemAction. The sender, target and direction go into replay records as three integers.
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
	public class SelectDirectionPIAction : PlayerInputActionBase
	{
		#region properties

		[ProtoMember(20)]
		public int targetIndex;
		
		[ProtoMember(30)]
		public EDirection direction = EDirection.Middle;
				
		#endregion

		#region constructors

		SelectDirectionPIAction()
			: base()
		{}

		public SelectDirectionPIAction (int controllerIndex, int targetIndex, EDirection direction ) : base(controllerIndex)
		{
			this.targetIndex = targetIndex;
			this.direction = direction;
		}

		#endregion

		#region override

		public override EBattleModelState AllowBreakState
		{
			get { return EBattleModelState.AcceptDirectionAction; }
		}

		public override bool requirePlayerIndex
		{
			get { return true; }
		}

		public override GameOPResultCode CheckAction(BattleController controller)
		{
			int currentPlayerIndex = controller.dataModel.currentPlayerIndex;
			if (playerIndex != currentPlayerIndex)
				return GameOPResultCode.Battle_NotThisPlayersTurn;

			if (controller.dataModel.modelState != EBattleModelState.AcceptDirectionAction)
				return GameOPResultCode.Battle_NotDirectionPhase;

			// Both indices must lie in [0, players.Count); with 4 players, only 0 to 3 pass, which
			// keeps the list indexing in ExecuteAction in range.
			if (playerIndex < 0 || playerIndex >= controller.dataModel.players.Count)
				return GameOPResultCode.Battle_PlayerNotExist;

			if (targetIndex < 0 || targetIndex >= controller.dataModel.players.Count)
				return GameOPResultCode.Battle_PlayerNotExist;

			return GameOPResultCode.Success;
		}

		public override GameOPResultCode ExecuteAction(BattleController controller)
		{	
			GameOPResultCode resultCode = base.ExecuteAction(controller);
			if (!resultCode.IsGeneralSuccsess())
				return resultCode;

			SetDirectionDA da = new SetDirectionDA(targetIndex, direction, false, false);
			controller.EnqueueDisplayAction(da);

			// A target that is still moving continues its steps; otherwise this choice ends the
			// direction phase by setting the model state.
			if (controller.dataModel.players[targetIndex].isMoving)
				controller.MainSequence_StartMoveSteps(controller.dataModel.players[targetIndex]);
			else
				controller.dataModel.modelState = EBattleModelState.WaitingSystemAction;
			
			return GameOPResultCode.Success;
		}

		public override string ToString()
		{
			string isForceString = this.isServerForceAction ? "FORCE" : string.Empty;
			// Prints the target index as p, not the sender's index.
			return string.Format("SeleteDirectionPIAction [p={0}, direction={1}] {2}", targetIndex, direction, isForceString);
		}

		#endregion

		#region Replay function

		public override BattleRecordPIADBEntity getRecord()
		{
			BattleRecordPIADBEntity entity = base.getRecord();
			entity.intParam1 = this.playerIndex;
			entity.intParam2 = this.targetIndex;
			// The enum is stored as its integer value and cast back in AbsorbRecord, so existing
			// EDirection members must keep their numbers.
			entity.intParam3 = (int)this.direction;
            
			return entity;
		}

		public override void AbsorbRecord(BattleRecordPIADBEntity record)
		{
			base.AbsorbRecord(record);

			this.playerIndex = record.intParam1;
			this.targetIndex = record.intParam2;
			this.direction = (EDirection)record.intParam3;
		}

		#endregion
	}
}
