/*
 * A server-sent action passes a new turn time to the controller and is left out of replays.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
	[ProtoContract]
	public class RefreshTurnTimePIAction : PlayerInputActionBase
	{
		#region properties

		[ProtoMember(10)]			
		public float turnTime;
		
		#endregion

		#region constructors

		private RefreshTurnTimePIAction() : base()
		{
		}

		public RefreshTurnTimePIAction (int playerIndex, float turnTime) : base (playerIndex)
		{
			this.playerIndex = playerIndex;
			this.turnTime = turnTime;
		}

		#endregion

		#region PIA override

		public override bool IsServerSendOnly
		{
			get { return true; }
		}

		public override bool ShouldRecordInReplay
		{
			get { return false; }
		}

		public override GameOPResultCode ExecuteAction (BattleController controller)
		{
			// CheckAction is not overridden, so the base call only stamps the turn, and the
			// refresh always runs and reports Success.
			GameOPResultCode resultCode = base.ExecuteAction (controller);
			//Refresh Turn Time			
			controller.RefreshTurnTime (turnTime);
			return GameOPResultCode.Success;
		}
		#endregion
	}
}
