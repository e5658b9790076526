/*
 * Defines the tutorial cheat exchange. The request sends a cheat string and a skip flag, and the
 * response echoes the cheat string with a result code, an optional chest, and a flag named
 * addSkipFlag.
 */
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class TutorialCheatRequest : RequestBase
	{
		public override byte Code 
		{
			get{ return (byte)EOperation.TutorialCheat;}
		}

		private TutorialCheatRequest()
		{
			// The deserialization constructor starts cheatCode as string.Empty, so a message
			// without tag 10 yields an empty string instead of null.
			this.cheatCode = string.Empty;
		}

		/// <summary>
		/// skipFlag is declared before cheatCode but has tag 20, so on the wire cheatCode at tag 10
		/// comes first; declaration order has no effect.
		/// </summary>
		[ProtoMember (20)]public bool skipFlag;
		[ProtoMember (10)]public string cheatCode;

		public TutorialCheatRequest(string cheatCode, bool skipFlag) : base() 
		{
			this.cheatCode = cheatCode;
			this.skipFlag = skipFlag;
		}
	}

	[ProtoContract]
	public class TutorialCheatResponse : ResponseBase
	{
		public override byte Code 
		{
			get{ return (byte)EOperation.TutorialCheat;}
		}

		[ProtoMember (10)]public GameOPResultCode result;
		[ProtoMember (20)]public string cheatCode;
		/// <summary>
		/// The explicit null initializer only matters for instances built by the private
		/// constructor; the public constructor always assigns the argument.
		/// </summary>
		[ProtoMember (30)]public ChestDBEntity chest = null;
		[ProtoMember (40)]public bool addSkipFlag;

		private TutorialCheatResponse() : base() {}

		public TutorialCheatResponse(GameOPResultCode result, string cheatCode, ChestDBEntity chest, bool addSkipFlag) : base() 
		{
			this.result = result;
			this.cheatCode = cheatCode;
			this.chest = chest;
			this.addSkipFlag = addSkipFlag;
		}
	}
}
