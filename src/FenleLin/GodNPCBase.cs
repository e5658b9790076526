/*
 * Provides the base for god NPCs, which stay on the board for a limited number of turns and
 * possess a player who stops on them. Staying clears the god from its slot and then runs Possess.
 * ApplyPossess runs only the possession, without removing anything. Subclasses override Possess to
 * add a cut-in and a buff, and PreExecuteWhenTrigger to write their buff straight into a player's
 * buff dictionary. GetRealDesc treats its argument as a buff table ID and formats that entry's
 * text with the card level's param2.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 神NPC基类
    /// 部分只保持存在,没有实装的,也会作为待变换格子,后续实装卡牌的部分则进一步继承覆盖
    /// </summary>
    public abstract class GodNPCBase : NPCBase
    {
        #region public properties
        // NPC类型
        public override ENPCType npcType
        {
            // Every god shares one NPC type; godType tells them apart.
            get { return ENPCType.God; }
        }
        #endregion

        /// <summary>
        /// Stored from the subclass constructors.
        /// </summary>
        public int priorityIndex;               // 优先级编号
        public AbstractRichCardBase card;       // 对应的卡牌类
        public EGodType godType;                // 神类型
        /// <summary>
        /// Default lifetime, which subclass constructors overwrite with their own argument.
        /// </summary>
        public int aliveTurns = GameDefinitions.Instance.GOD_EXIST_COUNT;   // 存在时长
        public GodNPCBase(AbstractRichCardBase card)
        {
            this.card = card;
        }

        public override List<DisplayActionBase> OnTurnStart(MapGridSlot currentPos, BattleModel model, int ownerPlayerId)
        {
            // Only calls with a negative ownerPlayerId count down. The expiry check below runs on
            // every call, so a god already at 0 expires even on a call that does not decrement.
            if (ownerPlayerId < 0)
            {
                aliveTurns = aliveTurns - 1;
            }
            if (aliveTurns <= 0)
            {
                // On expiry this uses the explosion removal. With the base behaviour that is a
                // single NPCRemoveDA, or nothing if the god was already removed.
                return OnNPCExplosion(currentPos, model);
            }
            else
            {
                return base.OnTurnStart(currentPos, model, ownerPlayerId);
            }
        }

        public override List<DisplayActionBase> OnPlayerStayTriggerNPC(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();
            // Clearing comes first, so the removal action precedes the possession actions and
            // hasRemoved is set before Possess runs.
            actionList.AddRange(OnNPCClear(player.currentSlot, model));
            actionList.AddRange(Possess(player, model, true));
            return actionList;
        }

        public List<DisplayActionBase> ApplyPossess(PlayerBase player, BattleModel model, bool isPositive = true)
        {
            // Public entry to the protected Possess; unlike OnPlayerStayTriggerNPC it leaves the
            // NPC on the map.
            return Possess(player, model, isPositive);
        }

        protected virtual List<DisplayActionBase> Possess(PlayerBase player, BattleModel model, bool isPositive)
        {
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();
            PerformanceDA performanceDA = null;
            // The default relies on the enum's ordering around None: values above it give a
            // GodGood performance, values below give GodBad, and None itself gives an empty list.
            if (godType > EGodType.None)
            {
                performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.GodGood);
                actionList.Add(performanceDA);
            }
            else if (godType < EGodType.None)
            {
                performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.GodBad);
                actionList.Add(performanceDA);
            }
            else
            {
                // godType Error!
            }
            return actionList;
        }

        public virtual void PreExecuteWhenTrigger(BattleModel battleModel, int stepperIndex)
        {

        }

        public override string GetRealDesc(string desc)
        {
            // desc is used as a buff table ID; the entry's buffDesc is the template, with {0} =
            // param2.
            BuffExcelEntity buffExcelEntity = BuffExcelManager.Instance.GetDataByID(desc);
            return string.Format(buffExcelEntity.buffDesc, card.cardLevelExcel.param2);
        }
    }
}
