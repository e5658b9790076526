/*
 * Defines an event that pushes mission updates. It carries a list of PlayerMissionDBEntity items
 * and a bool named shouldRefrenRemainMissionTime, reports its code from EEvent.UpdateNewMission,
 * and can be built from one mission or a whole list.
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
	public class UpdateNewMissionEvent : EventBase
	{
		public override byte Code {
			get{ return (byte)EEvent.UpdateNewMission;}
		}

		/// <summary>
		/// The initializer runs in every constructor, so a deserialized event with no missions has
		/// an empty list, not null.
		/// </summary>
		[ProtoMember (10)]public List<PlayerMissionDBEntity> missions = new List<PlayerMissionDBEntity> ();
		[ProtoMember (20)]public bool shouldRefrenRemainMissionTime;

		private UpdateNewMissionEvent() : base() {}

		public UpdateNewMissionEvent(PlayerMissionDBEntity mission, bool shouldRefrenRemainMissionTime)
		{
			// A single mission is wrapped in a one-element list, so receivers always read a list.
			// A null mission still gives a list of one null entry.
			this.missions = new List<PlayerMissionDBEntity>(){ mission };
			this.shouldRefrenRemainMissionTime = shouldRefrenRemainMissionTime;
		}

		public UpdateNewMissionEvent(List<PlayerMissionDBEntity> missions, bool shouldRefrenRemainMissionTime)
		{
			// Stores the caller's list reference as is, replacing the initialized empty list, so
			// passing null leaves missions null.
			this.missions = missions;
			this.shouldRefrenRemainMissionTime = shouldRefrenRemainMissionTime;
		}
	}
}
