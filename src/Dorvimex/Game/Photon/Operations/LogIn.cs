/*
 * Defines the log-in exchange. The request wraps LoginData, and the response returns a result, a
 * LoginData, and the sending side's DateTime, all tagged with the LogIn operation code.
 */
using System;
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class LogInRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.LogIn;}
		}

		[ProtoMember (10)]public LoginData loginData;

		private LogInRequest() : base() {}

		public LogInRequest (LoginData inLoginData)
		{
			this.loginData = inLoginData;

			// A null argument becomes a new LoginData, so a request created through this
			// constructor never serializes a null login block.
			if (this.loginData == null)
			{
				this.loginData = new LoginData ();
			}
		}
	}

	[ProtoContract]
	public class LogInResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.LogIn;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;
		[ProtoMember (20)]public LoginData loginData;
		/// <summary>
		/// Carries a DateTime value chosen by whoever builds the response, letting the receiver see
		/// that side's clock.
		/// </summary>
		[ProtoMember (30)]public DateTime systemDateTime;

		private LogInResponse() : base() {}

		public LogInResponse(GameOPResultCode result, LoginData loginData, DateTime systemDateTime)
		{
			this.Result = result;
			this.loginData = loginData;
			this.systemDateTime = systemDateTime;
		}
	}
}
