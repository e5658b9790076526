/*
 * A positive god buff that boosts two gains for its holder: the heal percentage of incoming heals
 * and the displayed amount of incoming mana. Both hooks queue a god-activation display and change
 * the passed-in data in place rather than returning new data. When advanced, each value gets the
 * same flat bonus from GameDefinitions.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
namespace FenleLin
{
    public class GodWealthBuff : GodBuffBase
    {
        int moneyBuffValue;

        int manaBuffValue;

        public GodWealthBuff(int casterIndex, int roundCount, int moneyBuffValue, int manaBuffValue,bool isAdvanced = false) : base(roundCount, isAdvanced, casterIndex)
        {
            godKey = EGodType.Wealth;

            this.moneyBuffValue = moneyBuffValue;
            this.manaBuffValue = manaBuffValue;
            utilityType = EBuffUtilityType.Positive;
        }

        int MoneyBuffValue
        {
            get
            {
                return this.isAdvanced ? (int)(this.moneyBuffValue + GameDefinitions.Instance.ADVANCED_GOD_ADDITIONAL_BUFF_VALUE) : this.moneyBuffValue;
            }
        }

        int ManaBuffValue
        {
            get
            {
                return this.isAdvanced ? (int)(this.manaBuffValue + GameDefinitions.Instance.ADVANCED_GOD_ADDITIONAL_BUFF_VALUE) : this.manaBuffValue;
            }
        }
        public override List<DisplayActionBase> OnReceiveHeal(PlayerBase player, DamageData damage, BattleModel model)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();

            GodActiveDA godActiveDA = new GodActiveDA(player.playerIndex, buffId, this);
            actions.Add(godActiveDA);

            // MoneyBuffValue is the value that feeds the heal percentage.
            damage.healPercentage += MoneyBuffValue;

            return actions;
        }

        public override List<DisplayActionBase> OnGetMana(PlayerBase player, ModifyManaDA modifyManaData, BattleModel model)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();

            GodActiveDA godActiveDA = new GodActiveDA(player.playerIndex, buffId, this);
            actions.Add(godActiveDA);

            // Integer arithmetic: 45 mana with a value of 20 gives 45 + 45*20/100 = 45 + 9 = 54,
            // and any fraction is dropped.
            modifyManaData.displayManaValue += (modifyManaData.displayManaValue) * ManaBuffValue / 100;

            return actions;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            // Each value gets a plus when non-negative; {0} receives the mana value and {1} the
            // heal-side value.
            string maValue = (ManaBuffValue >= 0) ? "+" + ManaBuffValue : "-" + ManaBuffValue;
            string moneyValue = (MoneyBuffValue >= 0) ? "+" + MoneyBuffValue : "-" + MoneyBuffValue;

            return string.Format(desc, maValue, moneyValue);
        }

        public override float GetBuffPoint()
        {
            // RoundCount 3 scores 3*40/3f = 40.
            return this.RoundCount * 40 / 3f;
        }
    }
}
