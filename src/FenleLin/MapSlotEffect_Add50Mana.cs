/*
 * Mana slot effect that grants 50 mana when a player stops on the slot.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class MapSlotEffect_Add50Mana : MapSlotEffect_AddMana
    {
        public MapSlotEffect_Add50Mana()
            : base(50) { }

        #region  mapSlotEffectBase interface
        /// <summary>
        /// The AI score matches the mana granted.
        /// </summary>
        public override float GetSlotEffectPoint(BattleModel battleModel, int targetID, AIPlayerData aIPlayerData)
        {
            return 50f;
        }
        #endregion
    }

}
