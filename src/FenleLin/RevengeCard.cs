/*
 * Gives a player a ReflectDamageBuff, refusing while the current player already carries a
 * Revenge-type buff. checkUsing and GetAllPossibleInput both enforce that refusal. useThisCard
 * adds the buff to the target player through the buff carrier and returns the resulting actions.
 * PreExecuteAtModel adds it to the current player by executing an AddBuffDA on the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System;

namespace FenleLin
{
    /// <summary>
    /// 回馬槍 - 看牌的 同回合獲得反射護盾 <--- 我參考這個
    /// </summary>
    public class RevengeCard : AbstractRichCardBase
    {
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);

            BattleModel dataModel = controller.dataModel;
            PlayerBase player = dataModel.getPlayer(input.targetPlayerIndex);
            // other 在 pre execute 已作過，不需再執行一次
            List<DisplayActionBase> buffDA_Other = player.buffCarrier.AddBuff(new ReflectDamageBuff(), controller.dataModel, Int32.MinValue, true);

            displayActionList.AddRange(buffDA_Other);
            return displayActionList;
        }

        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            PlayerBase player = battleModel.getCurrentPlayer();
            if (!player.buffCarrier.CheckHasThisBuff(EBuffType.Revenge))
            {
                return base.GetAllPossibleInput(battleModel, usecardInput);
            }
            return new List<UsingCardInput>();
        }

        /// <summary>
        /// The Revenge check runs before the base check. A player who already holds the buff gets
        /// BattleCard_AlreadyHaveSecret even if the base check would also fail.
        /// </summary>
        public override GameOPResultCode checkUsing(BattleController controller, UsingCardInput useCardInput)
        {
            PlayerBase player = controller.dataModel.getCurrentPlayer();
            if (player.buffCarrier.CheckHasThisBuff(EBuffType.Revenge))
            {
                return GameOPResultCode.BattleCard_AlreadyHaveSecret;
            }
            GameOPResultCode resultCode = base.checkUsing(controller, useCardInput);
            // Any base result other than Success is passed back unchanged.
            if (resultCode != GameOPResultCode.Success)
            {
                return resultCode;
            }
            return GameOPResultCode.Success;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            PlayerBase player = battleModel.getCurrentPlayer();
            AbilityBuffBase buff = new ReflectDamageBuff();
            // GetNextCounter supplies the counter for the new buff entry before the AddBuffDA is
            // built.
            int buffCounter = player.buffCarrier.GetNextCounter();
            AddBuffDA buffDA = new AddBuffDA(player.playerIndex, buffCounter, buff);
            buffDA.ExcuteOutside(battleModel);
        }
    }
}
