/*
 * Base class for battle buffs. It holds a buff's type, remaining round count, sustain rule, id and
 * the BuffCarrier it belongs to. Every hook here is a no-op default: event hooks return null,
 * check methods return false with pass-through outputs, and permission checks return true.
 * Subclasses override only the hooks they need. Init binds the carrier and id, so it must run
 * before any override that reads buffCarrier. TurnCountDown lowers the round count unless the
 * sustain rule is Infinity.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenleLin
{
    public class AbilityBuffBase : BuffBase
    {
        protected EBuffType buffType;
        protected int roundCount;
        protected EBuffSustainRule mBuffSustainRule;
        protected int buffId;
        /// <summary>
        /// Stays null until Init is called.
        /// </summary>
        protected BuffCarrier buffCarrier;

        public AbilityBuffBase()
        {
        }

        public EBuffType BuffType => buffType;
        public int RoundCount => roundCount;
        public EBuffSustainRule buffSustainRule => mBuffSustainRule;
        public int BuffId => buffId;
        public int casterIndex { get; protected set; }
        public EBuffUtilityType utilityType { get; protected set; }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone points at the same BuffCarrier object as the
        /// original until Init rebinds it.
        /// </summary>
        public AbilityBuffBase Clone()
        {
            return (AbilityBuffBase) this.MemberwiseClone();
            //If buff class contains the other classes type(integer, float type not), You should override clone
        }

        public override string ToString()
        {
            // Infinity buffs print "infinity" instead of a number, because their roundCount is
            // never decremented.
            string resultTurnCount = (buffSustainRule == EBuffSustainRule.Infinity) ? "infinity" : roundCount.ToString();
            return
                $"Buff = {this.GetType().Name}, ID = {buffId}, turn count = {resultTurnCount}, Type = {buffType.ToString()}";
        }

        /// <summary>
        /// Subtracts one per call and does no floor check. For example, roundCount 2 becomes 1 and
        /// then 0 after two calls. This method does not decide when a buff ends.
        /// </summary>
        public virtual void TurnCountDown()
        {
            if (buffSustainRule == EBuffSustainRule.Infinity)
            {
                return;
            }

            roundCount--;
        }

        /// <summary>
        /// Called after construction to attach the buff to its carrier and give it an id. Derived
        /// hooks that read buffCarrier depend on this call.
        /// </summary>
        public virtual void Init(BuffCarrier buffCarrier, int buffId)
        {
            this.buffCarrier = buffCarrier;
            this.buffId = buffId;
        }

        /// <summary>
        /// The three damage hooks change the passed DamageData in place and return nothing. Their
        /// effect is whatever they write into damage.
        /// </summary>
        public virtual void BuffAttack(DamageData damage, PlayerBase player)
        {
        }

        public virtual void BuffDefense(DamageData damage, PlayerBase player)
        {
        }

        public virtual void SecondBuffDefense(DamageData damage, PlayerBase player)
        {
        }

        /// <summary>
        /// Event hooks return a list of display actions, or null when there is nothing to show.
        /// Callers must handle null.
        /// </summary>
        public virtual List<DisplayActionBase> OnTurnStart(BattleModel model)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnTurnEnd(BattleModel battleModel)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnPlayerMoveThrough(BattleModel model)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnOtherPlayerPassBy(BattleModel model)
        {
            return null;
        }

        /// <summary>
        /// Permission checks default to true, so a buff restricts the character only when it
        /// overrides them.
        /// </summary>
        public virtual bool AbleToControlChar()
        {
            return true;
        }

        public virtual bool AbleToTriggerGrid()
        {
            return true;
        }

        public virtual bool AbleToTriggerNPC()
        {
            return true;
        }

        /// <summary>
        /// By default no replacement happens: the result is false and outputId equals inputId.
        /// </summary>
        public virtual bool CheckToChangeCard(int inputId, out int outputId)
        {
            outputId = inputId;
            return false;
        }

        public virtual void AdvanceBuff(AbilityBuffBase buff)
        {
        }

        public virtual List<DisplayActionBase> OnTakeDamage(PlayerBase player, DamageData damage, BattleModel model)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnReceiveHeal(PlayerBase player, DamageData damage, BattleModel model)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnGetMana(PlayerBase player, ModifyManaDA modifyManaData, BattleModel model)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnUseCard(PlayerBase player, int cardID, BattleModel model, bool isFromDeck)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnAddThis(BattleModel model, int playerIndex)
        {
            return null;
        }

        /// <summary>
        /// By default nothing is resisted: the result is false and subActions is null.
        /// </summary>
        public virtual bool CheckAbleToResistDamage(int currentTurnIndex, int recievePlayerIndex, DamageData damage, out List<DisplayActionBase> subActions)
        {
            subActions = null;
            return false;
        }

        /// <summary>
        /// Same default as the resist check: the result is false and subActions is null.
        /// </summary>
        public virtual bool CheckAbleToReflectDamage(int playerIndex, DamageData damage, out List<DisplayActionBase> subActions)
        {
            subActions = null;
            return false;
        }

        public virtual bool CheckAbleToWakeUp()
        {
            return false;
        }

        public virtual List<DisplayActionBase> OnGetAdditionCard(PlayerBase player, AbstractCardBase card, BattleModel model)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnDiscard(PlayerBase player, AbstractRichCardBase card)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnStaySlot(PlayerBase player, MapSlotCoordinate coordinate, BattleModel model)
        {
            return null;
        }

        /// <summary>
        /// By default the result is false and outputBuff is the incoming buff unchanged.
        /// </summary>
        public virtual bool CheckToReplaceBuff(AbilityBuffBase buff, out AbilityBuffBase outputBuff)
        {
            outputBuff = buff;
            return false;
        }

        /// <summary>
        /// The description is returned untouched. Subclasses fill format placeholders in it.
        /// </summary>
        public override string GetRealDesc(string desc, PlayerBase player)
        {
            return desc;
        }

        /// <summary>
        /// The weight of a buff, 0 unless overridden. The shown subclasses return fixed weights
        /// such as 50 or 65.
        /// </summary>
        public virtual float GetBuffPoint()
        {
            return 0f;
        }
    }
}
