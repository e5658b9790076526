/*
 * A negative god buff that deals demon-source normal damage, which can be neither amplified nor
 * defended. It triggers when it is added to a player other than its caster, and again at each turn
 * end of its holder. Each trigger queues a god-activation display and then the damage. When
 * advanced, it also discards the first card in the holder's slot deck if there is one. The damage
 * data is built once, with the caster as its source, and reused.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
namespace FenleLin
{
    public class GodDemonBuff : GodBuffBase
    {
        int damageValue;

        DistanceStruct areaDistanceStruct;

        private DamageData damage;

        public GodDemonBuff(int casterIndex, int roundCount, DistanceStruct areaDistanceStruct, int damageValue, bool isAdvanced = false) : base(roundCount, isAdvanced, casterIndex)
        {
            godKey = EGodType.Demon;

            this.damageValue = damageValue;

            this.areaDistanceStruct = areaDistanceStruct;
            utilityType = EBuffUtilityType.Negative;
        }

        int DamageValue
        {
            get
            {
                // Example: damage 50 with a rate of 0.5 gives (int)(50*1.5) = 75 when advanced.
                return isAdvanced ? (int)(damageValue * (1 + GameDefinitions.Instance.ADVANCED_DEMON_ADDITIONAL_DAMAGE_RATE)) : damageValue;
            }
        }

        public override List<DisplayActionBase> OnTurnEnd(BattleModel model)
        {
            return GetDemonDamageDA(buffCarrier.ownerPlayer);
           
        }

        private DamageData GetDamageData(bool isAdvanced, int playerIndex)
        {
            DamageData damage = new DamageData()
            {
                damageType = EDamageType.NormalDamage,
                originValue = this.DamageValue,
                damageSource = EDamageSourceType.Demon,
                canBeAmplifie = false,
                canBeDefense = false,
                casterIndex = playerIndex,
            };

            return damage;
        }

        public override List<DisplayActionBase> OnAddThis(BattleModel model, int playerIndex)
        {
            // The caster is not hit when the buff is placed on itself; null is returned.
            if (playerIndex == this.casterIndex)
            {
                //施法者不會觸發
                return null;
            }

            //作用到其他玩家
            PlayerBase ownPlayer = model.getPlayer(playerIndex);
            return GetDemonDamageDA(ownPlayer);
        }

        private List<DisplayActionBase> GetDemonDamageDA(PlayerBase ownPlayer)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();

            if (this.damage == null)
            {
                // The caster index comes from the buff here, not from the holder.
                damage = GetDamageData(isAdvanced, casterIndex);
            }

            //觸發神buff動作
            GodActiveDA godActiveDA = new GodActiveDA(ownPlayer.playerIndex, buffId, this);
            actions.Add(godActiveDA);

            ReceiveDamageDA subReceiveDamageDA = new ReceiveDamageDA(ownPlayer.playerIndex, damage, string.Empty);
            actions.Add(subReceiveDamageDA);

            //強化 : 惡魔契約時，當前交界持卡會被丟棄。
            if (this.isAdvanced == true && !ownPlayer.IsSlotDeckEmpty())
            {
                actions.Add(new LoseCardDA(ownPlayer.playerIndex, ownPlayer.GetSlotDeckFirstCard().controlIndex, true));
            }

            return actions;
        }

        public override float GetBuffPoint()
        {
            // This buff scores negatively: RoundCount 3 gives -(180)/3f = -60.
            return -(this.RoundCount * 60) / 3f;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            return string.Format(desc, this.DamageValue);
        }
    }
}
