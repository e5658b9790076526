/*
 * Defines a test exchange that has mail sent. The request carries a single int field, and the
 * response returns a result code and a MailDBEntity under the Test_SendSomeMail operation code.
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
	public class Test_SendSomeMailRequest : RequestBase
	{
		public override byte Code {
			get{ return (byte)EOperation.Test_SendSomeMail;}
		}

		[ProtoMember (10)]public int revertType;

		private Test_SendSomeMailRequest() : base() {}

		public Test_SendSomeMailRequest(int revertType)
		{
			this.revertType = revertType;
		}
	}

	[ProtoContract]
	public class Test_SendSomeMailResponse : ResponseBase
	{
		public override byte Code {
			get{ return (byte)EOperation.Test_SendSomeMail;}
		}

		[ProtoMember (10)]public GameOPResultCode result;
		/// <summary>
		/// A single MailDBEntity is returned, and the constructor stores whatever is passed,
		/// including null.
		/// </summary>
		[ProtoMember (20)]public MailDBEntity Mail;

		private Test_SendSomeMailResponse() : base() {}

		public Test_SendSomeMailResponse(GameOPResultCode result, MailDBEntity Mail)
		{
			this.result = result;
			this.Mail = Mail;
		}
	}
}
