/*
 * Defines the exchange that fetches all player data. The request wraps LoginData, and the response
 * returns a result with the full PlayerData. A separate log contract copies out only the result
 * and the player's DB entity, and having no operation code it is not sent as a message.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetAllPlayerDataRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.GetAllPlayerData;}
		}

		[ProtoMember (10)]public LoginData loginData;

		private GetAllPlayerDataRequest() : base() {}

		public GetAllPlayerDataRequest (LoginData inLoginData)
		{
			this.loginData = inLoginData;

			// Substituting an empty LoginData for null means a request built through this
			// constructor always has a login block to serialize.
			if (this.loginData == null)
			{
				this.loginData = new LoginData ();
			}
		}
	}

	[ProtoContract]
	public class GetAllPlayerDataResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.GetAllPlayerData;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;
		[ProtoMember (30)]public PlayerData retData;

		private GetAllPlayerDataResponse() : base() {}

		public GetAllPlayerDataResponse (GameOPResultCode result, PlayerData playerData)
		{
			this.Result = result;
			this.retData = playerData;
		}
	}

	[ProtoContract]
	public class GetAllPlayerDataResponseLog
	{
		[ProtoMember (10)]public GameOPResultCode Result;
		[ProtoMember (30)]public PlayerDBEntity playerDBEntity;

		private GetAllPlayerDataResponseLog() {}

		public GetAllPlayerDataResponseLog (GameOPResultCode result, PlayerData playerData)
		{
			this.Result = result;
			// Only playerDBEntity is taken from playerData, under the same tag 30 the response
			// uses. Passing a null playerData throws NullReferenceException.
			this.playerDBEntity = playerData.playerDBEntity;
		}
	}
}
