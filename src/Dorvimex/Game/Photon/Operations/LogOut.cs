/*
 * Defines the log-out exchange. The request carries no data fields, and the response returns only
 * a result code under the LogOut operation code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class LogOutRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.LogOut;}
		}

		private LogOutRequest() : base() {}

		/// <summary>
		/// The optional int is never stored, so callers can write new LogOutRequest() from outside
		/// while the private parameterless constructor stays available for deserialization.
		/// </summary>
		public LogOutRequest(int IDontUnderstandWhyINeedThis = 1)
		{
		}
	}

	[ProtoContract]
	public class LogOutResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.LogOut;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;

		private LogOutResponse() : base() {}

		public LogOutResponse(GameOPResultCode result)
		{
			this.Result = result;
		}
	}
}
