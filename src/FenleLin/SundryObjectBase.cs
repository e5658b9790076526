/*
 * Map decorations that protobuf-net can serialize, each holding a position, a facing and a prefab
 * name, plus a hook that returns display actions when a player stops on it. The wonder subtype
 * passes its stay handling to WonderActionGetter, and its prefab name is fixed.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;

namespace FenleLin
{
    /// <summary>
    /// protobuf-net uses tags 1 and 2 to tell the subtype in serialized data, and the member tags
    /// below to identify the shared fields.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(1, typeof(UselessSundryObject))]
    [ProtoInclude(2, typeof(WonderSundry))]
    public abstract class SundryObjectBase
    {
        [ProtoMember(10)]
        public int index;

        [ProtoMember(20)]
        public float x;

        [ProtoMember(30)]
        public float y;

        [ProtoMember(40)]
        public float z;

        [ProtoMember(45)]
        public EDirection direction = EDirection.Up;

        [ProtoMember(50)]
        protected string prefabName = string.Empty;

        protected SundryObjectBase()
        {
           
        }

        public virtual void init()
        {

        }

        public virtual void SetPrefabName(string value)
        {
            prefabName = value;
        }

        public virtual string GetPrefabName()
        {
            return prefabName;
        }

		/// <summary>
		/// MemberwiseClone copies the fields. In both classes shown, every field is a value type or
		/// a string, so the clone shares no mutable object with the source.
		/// </summary>
		public virtual SundryObjectBase Clone ()
		{
			return (SundryObjectBase)this.MemberwiseClone ();
		}

        /// <summary>
        /// By default a stay produces no actions, returned as a new empty list rather than null.
        /// </summary>
        public virtual List<DisplayActionBase> OnPlayerStay(PlayerBase player, BattleModel model)
        {
            return new List<DisplayActionBase>();
        }
    }

    #region Useless Object
    public class UselessSundryObject : SundryObjectBase
    {
        public UselessSundryObject()
        {
            prefabName = "UselessObject";
        }
    }
    #endregion Useless Object

    #region Wonder object

    public class WonderSundry : SundryObjectBase
    {
        /// <summary>
        /// Unlike the base fields, level, ownerPlayer and wonderType carry no ProtoMember
        /// attribute.
        /// </summary>
        public int level;
        public int ownerPlayer = -1;
        public EWonderType wonderType = EWonderType.Empty;

        public WonderSundry()
        { }

        public override List<DisplayActionBase> OnPlayerStay(PlayerBase player, BattleModel model)
        {
            // Regular stay actions come first, then the upgrade list. OnPlayerStay_WithoutUpgrade
            // returns only the first part.
            List<DisplayActionBase> result = new List<DisplayActionBase>();
            result.AddRange(WonderActionGetter.Instance.OnStay(player, model, this));
            result.AddRange(WonderActionGetter.Instance.OnStay_GetUpgradeList(player, model, this));
            return result;
        }

        public List<DisplayActionBase> OnPlayerStay_WithoutUpgrade(PlayerBase player, BattleModel model)
        {
            return WonderActionGetter.Instance.OnStay(player, model, this);
        }

        public override string GetPrefabName()
        {
            // Ignores prefabName, so SetPrefabName has no effect on what this returns.
            return "WonderObject";
        }

        public virtual float GetAttackRatio(int playerID)
        {
            // Returns 0 for every playerID in this class; GetDefenceRatio behaves the same way.
            if (ownerPlayer == playerID)
            {

            }
            return 0;
        }

        public virtual float GetDefenceRatio(int playerID)
        {
            if (ownerPlayer == playerID)
            {

            }
            return 0;
        }

		public override SundryObjectBase Clone ()
		{
			return (SundryObjectBase)this.MemberwiseClone ();
		}
    }

    #endregion Wonder object
}
