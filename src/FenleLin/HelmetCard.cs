/*
 * Puts a HelmetBuff built from param1 on a player, and refuses a second one while a Helmet buff is
 * present. checkUsing and GetAllPossibleInput both test the current player, so a held helmet
 * blocks the card in validation and in input listing alike. useThisCard adds the buff to
 * input.targetPlayerIndex through the controller. PreExecuteAtModel instead builds an AddBuffDA
 * for the current player and runs it on the model.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    //頭盔卡
    public class HelmetCard : AbstractRichCardBase
    {
        public HelmetCard()
        {
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);
            PlayerBase playerBase = controller.dataModel.getPlayer(input.targetPlayerIndex);
            // param1 is passed uncast here, unlike the int casts in the god cards.
            List<DisplayActionBase> collection = playerBase.buffCarrier.AddBuff(new HelmetBuff(base.cardLevelExcel.param1), controller.dataModel, -2147483648, true);
            list.AddRange(collection);
            return list;
        }

        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            PlayerBase player = battleModel.getCurrentPlayer();
            //防護罩存在時，停止使用
            if (player.buffCarrier.CheckHasThisBuff(EBuffType.Helmet))
            {
                return new List<UsingCardInput>();
            }
            return base.GetAllPossibleInput(battleModel, usecardInput);
        }

        /// <summary>
        /// This check runs before the base check, so a present Helmet returns
        /// BattleCard_AlreadyHaveSecret even if the base check would also fail.
        /// </summary>
        public override GameOPResultCode checkUsing(BattleController controller, UsingCardInput useCardInput)
        {
            PlayerBase currentPlayer = controller.dataModel.getCurrentPlayer();
            //防護罩存在時，停止使用
            if (currentPlayer.buffCarrier.CheckHasThisBuff(EBuffType.Helmet))
            {
                return GameOPResultCode.BattleCard_AlreadyHaveSecret;
            }
            return base.checkUsing(controller, useCardInput);
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            PlayerBase currentPlayer = battleModel.getCurrentPlayer();
            // This path adds the buff to the current player, not to
            // usecardInput.targetPlayerIndex.
            AbilityBuffBase buff = new HelmetBuff(base.cardLevelExcel.param1);
            // GetNextCounter supplies the counter that the AddBuffDA carries with the buff.
            int nextCounter = currentPlayer.buffCarrier.GetNextCounter();
            AddBuffDA addBuffDA = new AddBuffDA(currentPlayer.playerIndex, nextCounter, buff);
            addBuffDA.ExcuteOutside(battleModel);
        }
    }
}
