/*
 * Defines a cheat form of the fetch-all-player-data exchange. The request wraps login data, and
 * the response returns a result with the full PlayerData. A third contract keeps just the result
 * and the player's DB entity; it is not a ResponseBase and has no operation code, so it serializes
 * as a plain record rather than a message.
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
	public class CheatGetAllPlayerDataRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.CheatGetAllPlayerData;}
		}

		[ProtoMember (10)]public LoginData loginData;

		private CheatGetAllPlayerDataRequest() : base() {}

		public CheatGetAllPlayerDataRequest (LoginData inLoginData)
		{
			this.loginData = inLoginData;

			// A null argument is replaced with a new LoginData, so an instance built here never
			// carries a null login block. Deserialization goes through the private constructor and
			// skips this guard.
			if (this.loginData == null)
			{
				this.loginData = new LoginData ();
			}
		}
	}

	[ProtoContract]
	public class CheatGetAllPlayerDataResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.CheatGetAllPlayerData;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;
		[ProtoMember (30)]public PlayerData retData;

		private CheatGetAllPlayerDataResponse() : base() {}

		public CheatGetAllPlayerDataResponse (GameOPResultCode result, PlayerData playerData)
		{
			this.Result = result;
			this.retData = playerData;
		}
	}

	[ProtoContract]
	public class CheatGetAllPlayerDataResponseLog
	{
		[ProtoMember (10)]public GameOPResultCode Result;
		[ProtoMember (30)]public PlayerDBEntity playerDBEntity;

		private CheatGetAllPlayerDataResponseLog() {}

		public CheatGetAllPlayerDataResponseLog (GameOPResultCode result, PlayerData playerData)
		{
			this.Result = result;
			// Takes only the playerDBEntity member of playerData and keeps tags 10 and 30 the same
			// as the response. A null playerData throws NullReferenceException here.
			this.playerDBEntity = playerData.playerDBEntity;
		}
	}
}
