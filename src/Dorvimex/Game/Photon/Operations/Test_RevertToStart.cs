/*
 * Defines a test exchange that reverts player state by type. The request sends an integer
 * revertType, and the response echoes the type along with a result code and the player's decks
 * keyed by int.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class Test_RevertToStartRequest : RequestBase
	{
		public override byte Code
		{
			get { return (byte)EOperation.Test_RevertToStart; }
		}

		[ProtoMember (10)]public int revertType;

		private Test_RevertToStartRequest() : base() {}

		public Test_RevertToStartRequest(int revertType)
		{
			this.revertType = revertType;
		}
	}

	[ProtoContract]
	public class Test_RevertToStartResponse : ResponseBase
	{
		public override byte Code
		{
			get { return (byte)EOperation.Test_RevertToStart; }
		}

		[ProtoMember (10)]public GameOPResultCode result;
		[ProtoMember (20)]public int revertType;
		/// <summary>
		/// protobuf-net runs the private parameterless constructor, so this initializer gives a
		/// deserialized response an empty dictionary when tag 30 is absent. The public constructor
		/// overwrites it with the argument, which may be null.
		/// </summary>
		[ProtoMember (30)]public SortedDictionary<int, DeckDBEntity> decks = new SortedDictionary<int, DeckDBEntity>();

		private Test_RevertToStartResponse() : base() {}

		public Test_RevertToStartResponse(
			GameOPResultCode result, 
			int revertType, 
			SortedDictionary<int, DeckDBEntity> decks)
		{
			this.result = result;
			this.revertType = revertType;
			this.decks = decks;
		}
	}
}
