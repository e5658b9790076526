/*
 * Raises one of the current player's own wonders by one level. GetAllPossibleInput locates the
 * wonder on the current player's slot and stores its id in otherParam1. checkUsing, useThisCard
 * and PreExecuteAtModel then read that id. useThisCard emits the display actions, while
 * PreExecuteAtModel increments the level on the model directly.
 */
using System.Collections.Generic;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    //建房卡
    public class HouseBuildCard : AbstractRichCardBase
    {
        public HouseBuildCard()
        {
        }

        public override GameOPResultCode checkUsing(BattleController controller, UsingCardInput useCardInput)
        {
            // A failed base check is returned as is, before the wonder is examined.
            GameOPResultCode gameOPResultCode = base.checkUsing(controller, useCardInput);
            if (!gameOPResultCode.IsGeneralSuccsess())
            {
                return gameOPResultCode;
            }

            SundryObjectBase sundryObject = controller.dataModel.mapData.GetSundryObject(useCardInput.otherParam1);
            WonderSundry wonderSundry = (WonderSundry)sundryObject;

            //建物存在，等級大於零，未滿三級
            if (wonderSundry.wonderType == EWonderType.Empty || wonderSundry.level == 0 || wonderSundry.level == GameDefinitions.Instance.BATTLE_MAX_WONDER_LEVEL)
            {
                return GameOPResultCode.BattleWonder_WonderNotSuitable;
            }

            return GameOPResultCode.Success;
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);

            SundryObjectBase sundryObject = controller.dataModel.mapData.GetSundryObject(input.otherParam1);
            WonderSundry wonderSundry = (WonderSundry)sundryObject;

            // The HouseBuild performance is queued at the wonder's position before the upgrade, so
            // it plays first.
            list.Add(new PerformanceDA("HouseBuild", wonderSundry.x, wonderSundry.y, wonderSundry.z));

            // For example, a level 2 wonder is rebuilt at level 3 with the same owner and type. A
            // level 3 wonder gets no rebuild action.
            if (wonderSundry.wonderType != EWonderType.Empty && wonderSundry.level < 3)
            {
                ReconstructWonderDA reconstructWonderDA = new ReconstructWonderDA(wonderSundry.ownerPlayer, wonderSundry.index, wonderSundry.wonderType, wonderSundry.level + 1);

                list.Add(reconstructWonderDA);
            }

            return list;
        }

        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            PlayerBase currentPlayer = battleModel.getCurrentPlayer();
            MapGridSlot currentSlot = currentPlayer.currentSlot;
            // Only the slot under the current player qualifies as a target.
            if (currentSlot.GetCoordinate != usecardInput.targetSlot)
            {
                return new List<UsingCardInput>();
            }

            MapSlotEffectBase slotEffect = currentSlot.slotEffect;
            // The exact type must match, so subclasses of MapSlotEffect_Wonder are rejected.
            if (slotEffect.GetType() != typeof(MapSlotEffect_Wonder))
            {
                return new List<UsingCardInput>();
            }

            int linkWonderId = ((MapSlotEffect_Wonder)slotEffect).linkWonderId;
            WonderSundry wonderObject = battleModel.mapData.GetWonderObject(linkWonderId);
            if (wonderObject == null)
            {
                return new List<UsingCardInput>();
            }
            //建物存在，等級大於零，未滿三級
            if (wonderObject.wonderType == EWonderType.Empty || wonderObject.level == 0 || wonderObject.level >= 3)
            {
                return new List<UsingCardInput>();
            }

            //建物屬於自己
            if (wonderObject.ownerPlayer != currentPlayer.playerIndex)
            {
                return new List<UsingCardInput>();
            }
            // The id is written into the caller's input so that the later steps act on the same
            // wonder.
            usecardInput.otherParam1 = linkWonderId;

            return base.GetAllPossibleInput(battleModel, usecardInput);
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            WonderSundry wonderObject = battleModel.mapData.GetWonderObject(usecardInput.otherParam1);

            // No cap is checked here, so the model relies on the earlier checks having limited the
            // level.
            wonderObject.level++;
        }
    }
}
