/*
 * Slot effect that gives the stopping player the take-money card from GameDefinitions.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class MapSlotEffect_GainTakeMoneyCard : MapSlotEffect_GainCardBase
    {
        public MapSlotEffect_GainTakeMoneyCard()
            : base(GameDefinitions.Instance.CARD_ID_TakeMoneyCard) { }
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
