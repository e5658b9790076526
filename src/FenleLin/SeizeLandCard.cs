/*
 * Lets the current player take ownership of another player's built wonder on the slot they stand
 * on. GetAllPossibleInput writes the wonder id into otherParam1, which checkUsing and useThisCard
 * read back. useThisCard shows a SeizeLand performance plus a ReconstructWonderDA that names the
 * caster as owner. PreExecuteAtModel sets ownerPlayer directly on the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 占土為王
    /// </summary>
    public class SeizeLandCard : AbstractRichCardBase
    {
        /// <summary>
        /// After the base checks, rejects wonders that are empty, at level 0, or already owned by
        /// the current player. otherParam1 must name a WonderSundry, since the cast fails for any
        /// other sundry object.
        /// </summary>
        public override GameOPResultCode checkUsing(BattleController controller, UsingCardInput useCardInput)
        {
            GameOPResultCode resultCode = base.checkUsing(controller, useCardInput);
            if (!resultCode.IsGeneralSuccsess())
                return resultCode;

            SundryObjectBase sundryObject = controller.dataModel.mapData.GetSundryObject(useCardInput.otherParam1);
            WonderSundry wonder = (WonderSundry)sundryObject;
            PlayerBase player = controller.dataModel.getCurrentPlayer();
            MapSlotEffectBase mapEffect = player.currentSlot.slotEffect;

            if (wonder.wonderType == EWonderType.Empty ||
                wonder.level == 0 ||
                wonder.ownerPlayer == player.playerIndex)
            {
                return GameOPResultCode.BattleWonder_WonderNotSuitable;
            }

            return GameOPResultCode.Success;
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);
            SundryObjectBase sundryObject = controller.dataModel.mapData.GetSundryObject(input.otherParam1);
            WonderSundry wonderLand = (WonderSundry)sundryObject;
            displayActionList.Add(new PerformanceDA("SeizeLand", wonderLand.x, wonderLand.y, wonderLand.z));
            DorvimexLogger.Log(wonderLand.ownerPlayer + " " + input.casterIndex);
            if (wonderLand.wonderType != EWonderType.Empty)
            {
                // Type and level are copied from the wonder, so only the owner changes.
                ReconstructWonderDA reconstructWonderDA = new ReconstructWonderDA(input.casterIndex, wonderLand.index, wonderLand.wonderType, wonderLand.level);
                displayActionList.Add(reconstructWonderDA);
            }

            return displayActionList;
        }

        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            PlayerBase player = battleModel.getCurrentPlayer();
            MapGridSlot currentSlot = player.currentSlot;
            // Only the slot the current player stands on can be targeted.
            if (currentSlot.GetCoordinate != usecardInput.targetSlot)
            {
                return new List<UsingCardInput>();
            }

            MapSlotEffectBase mapEffect = currentSlot.slotEffect;
            // The exact runtime type is compared, so subclasses of MapSlotEffect_Wonder are not
            // accepted.
            if (mapEffect.GetType() != typeof(MapSlotEffect_Wonder))
            {
                return new List<UsingCardInput>();
            }

            int linkWonderId = ((MapSlotEffect_Wonder)mapEffect).linkWonderId;
            WonderSundry wonderLand = battleModel.mapData.GetWonderObject(linkWonderId);
            if (wonderLand == null)
            {
                return new List<UsingCardInput>();
            }

            if (wonderLand.wonderType == EWonderType.Empty ||
                wonderLand.level == 0)
            {
                return new List<UsingCardInput>();
            }

            // A player cannot seize their own wonder, which matches the rule in checkUsing.
            if (wonderLand.ownerPlayer == player.playerIndex)
            {
                return new List<UsingCardInput>();
            }

            // The given input is modified in place, not copied, before it is passed to the base
            // method.
            usecardInput.otherParam1 = linkWonderId;
            return base.GetAllPossibleInput(battleModel, usecardInput);
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            WonderSundry wonderLand = battleModel.mapData.GetWonderObject(usecardInput.otherParam1);
            // Only the owner changes on the model; type and level stay.
            wonderLand.ownerPlayer = usecardInput.casterIndex;
        }
    }
}
