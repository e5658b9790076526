/*
 * A god buff that heals with spirit-source healing. It triggers when it is added to a player other
 * than its caster, and again at each turn end of its holder. Each trigger queues a god-activation
 * display followed by a heal, and when advanced also a fixed mana gain of 30. The heal data is
 * built on the first trigger and reused after that. HealValue raises the base heal by the advanced
 * rate from GameDefinitions and also fills the description.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
namespace FenleLin
{
    public class GodAngelBuff : GodBuffBase
    {
        int healValue;

        DistanceStruct areaDistanceStruct;

        private DamageData damage; 

        public GodAngelBuff(int casterIndex, int roundCount, DistanceStruct areaDistanceStruct, float healValue,bool isAdvanced = false) : base(roundCount, isAdvanced, casterIndex)
        {
            godKey = EGodType.Angel;

            this.areaDistanceStruct = areaDistanceStruct;
            // The float heal value is truncated, so 12.9 is stored as 12.
            this.healValue = (int)healValue;
            utilityType = EBuffUtilityType.Positive;
        }

        int HealValue
        {
            get
            {
                // Example: a base of 100 with a rate of 0.2 gives (int)(100*1.2) = 120 when
                // advanced.
                return this.isAdvanced ? (int)(this.healValue * (1 + GameDefinitions.Instance.ADVANCED_ANGEL_ADDITIONAL_HEAL_RATE)) : this.healValue;
            }
        }

        public override List<DisplayActionBase> OnTurnEnd(BattleModel model)
        {
            return GetAngelDamageDA(buffCarrier.ownerPlayer);
        }

        private DamageData getDamageData(bool isAdvanced, int playerIndex)
        {
            // The heal may be amplified but is not reduced by defence, and its caster is the
            // player passed in.
            DamageData healData = new DamageData()
            {
                damageType = EDamageType.Heal,
                originValue = this.HealValue,
                damageSource = EDamageSourceType.Spirit,
                canBeAmplifie = true,
                canBeDefense = false,
                casterIndex = playerIndex,
            };

            return healData;
        }

        public override List<DisplayActionBase> OnAddThis(BattleModel model, int playerIndex)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();
                // When the holder is the caster, null is returned instead of an empty list, so
                // callers get no actions.
                if(playerIndex == this.casterIndex)
            {
                //施法者不會觸發
                return null;
            }

            //作用到其他玩家
            PlayerBase ownPlayer = model.getPlayer(playerIndex);
            return GetAngelDamageDA(ownPlayer);


        }

        private List<DisplayActionBase> GetAngelDamageDA(PlayerBase ownPlayer)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();

            // The heal data is cached after the first call, so a change to isAdvanced after the
            // first trigger does not alter the healed amount.
            if (this.damage == null)
            {
                damage = getDamageData(this.isAdvanced, ownPlayer.playerIndex);
            }

            //觸發神buff動作
            GodActiveDA godActiveDA = new GodActiveDA(ownPlayer.playerIndex, buffId, this);
            actions.Add(godActiveDA);

            ReceiveDamageDA receiveDamageDA = new ReceiveDamageDA(ownPlayer.playerIndex, damage, string.Empty);
            actions.Add(receiveDamageDA);

            //強化 : 天使轉生 : 在天使靈棍判定結後，追加魔法。
            if (this.isAdvanced == true)
            {
                // Advanced only: a mana change of 30 from the God source, queued after the heal.
                actions.Add(new ModifyManaDA(ownPlayer.playerIndex, 30, EModifyManaSourceType.God));
            }

            return actions;
        }

        public override float GetBuffPoint()
        {
            // The score grows with the remaining rounds: RoundCount 3 gives 3*45/3f = 45, and 1
            // gives 15.
            return this.RoundCount * 45 / 3f;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            return string.Format(desc, this.HealValue);
        }
    }
}
