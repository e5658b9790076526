/*
 * Slot effect that gives the stopping player the basic bomb card from GameDefinitions.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class MapSlotEffect_GainBombCard : MapSlotEffect_GainCardBase
    {
        public MapSlotEffect_GainBombCard()
            : base(GameDefinitions.Instance.CARD_ID_BasicBomb) { }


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
