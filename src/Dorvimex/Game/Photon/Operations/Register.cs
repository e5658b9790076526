/*
 * Defines the register exchange. The request wraps LoginData, and the response returns a result
 * code together with a LoginData under the Register operation code.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class RegisterRequest : RequestBase
	{
		public override byte Code
		{
			get { return (byte)EOperation.Register; }
		}

		[ProtoMember (10)]public LoginData loginData;

		private RegisterRequest() : base() {}

		public RegisterRequest (LoginData inLoginData)
		{
			this.loginData = inLoginData;

			// Null input is replaced with a new LoginData, so every request built through this
			// constructor has a non-null login block.
			if (this.loginData == null)
			{
				this.loginData = new LoginData ();
			}
		}
	}

	[ProtoContract]
	public class RegisterResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.Register;}
		}

		[ProtoMember (10)]public GameOPResultCode Result;
		/// <summary>
		/// The response holds its own LoginData at tag 20, so the receiver gets back whatever the
		/// responding side chose to put there.
		/// </summary>
		[ProtoMember (20)]public LoginData loginData;

		private RegisterResponse() : base() {}

		public RegisterResponse(GameOPResultCode result, LoginData loginData)
		{
			this.Result = result;
			this.loginData = loginData;
		}
	}
}
