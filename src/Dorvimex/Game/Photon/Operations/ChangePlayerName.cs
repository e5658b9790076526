/*
 * Defines the change-player-name exchange. The request carries the new name as a string and the
 * response carries only a result code, and both report the ChangePlayerName operation code so a
 * reply lines up with its request.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class ChangePlayerNameRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.ChangePlayerName;}
		}

		[ProtoMember (10)]public string nameToChange;

		/// <summary>
		/// protobuf-net creates instances through this private parameterless constructor when it
		/// deserializes, so it has to stay even though callers use the public one.
		/// </summary>
		private ChangePlayerNameRequest() : base() {}

		public ChangePlayerNameRequest(string nameToChange)
		{
			this.nameToChange = nameToChange;
		}
	}

	[ProtoContract]
	public class ChangePlayerNameResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.ChangePlayerName;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;

		private ChangePlayerNameResponse() : base() {}

		public ChangePlayerNameResponse(GameOPResultCode result)
		{
			this.Result = result;
		}
	}
}
