/*
 * Slot effect that gives the stopping player the poison card from GameDefinitions.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class MapSlotEffect_GainPoisonCard : MapSlotEffect_GainCardBase
    {
        public MapSlotEffect_GainPoisonCard()
            : base(GameDefinitions.Instance.CARD_ID_Poison) { }

        #region  mapSlotEffectBase interface
        /// <summary>
        /// Fixed AI score, the same value the other card-gain slots use.
        /// </summary>
        public override float GetSlotEffectPoint(BattleModel battleModel, int targetID, AIPlayerData aIPlayerData)
        {
            return 50f;
        }
        #endregion
    }

}
