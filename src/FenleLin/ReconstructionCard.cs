/*
 * Lets the current player change the type of a built wonder on their slot to another of three
 * types, keeping its owner and level. GetAllPossibleInput produces one input per alternative type,
 * with the wonder id in otherParam1 and the new type in otherParam2. checkUsing and useThisCard
 * read those two fields back, and PreExecuteAtModel writes the new type straight into the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace FenleLin
{
    /// <summary>
    /// 積木
    /// 都市計畫
    /// 魔法櫃
    /// </summary>
    public class ReconstructionCard : AbstractRichCardBase
    {
        /// <summary>
        /// Runs the base checks first, then rejects empty or level-0 wonders. otherParam1 must name
        /// a WonderSundry, since the cast fails for any other sundry object.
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
                wonder.level == 0)
            {
                return GameOPResultCode.BattleWonder_WonderNotSuitable;
            }

            return GameOPResultCode.Success;
        }

        /// <summary>
        /// Queues the HouseRebuild performance at the wonder's position, then a ReconstructWonderDA
        /// that keeps the current owner and level and takes the new type from otherParam2.
        /// </summary>
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);
            SundryObjectBase sundryObject = controller.dataModel.mapData.GetSundryObject(input.otherParam1);
            WonderSundry wonderLand = (WonderSundry)sundryObject;
            displayActionList.Add(new PerformanceDA("HouseRebuild", wonderLand.x, wonderLand.y, wonderLand.z));
            EWonderType wonderType = (EWonderType)input.otherParam2;
            ReconstructWonderDA reconstructWonderDA = new ReconstructWonderDA(wonderLand.ownerPlayer, input.otherParam1, wonderType, wonderLand.level);
            displayActionList.Add(reconstructWonderDA);
            return displayActionList;
        }

        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            PlayerBase player = battleModel.getCurrentPlayer();
            MapGridSlot currentSlot = player.currentSlot;
            // Inputs are only produced when the target slot is the one the current player stands
            // on.
            if (currentSlot.GetCoordinate != usecardInput.targetSlot)
            {
                return new List<UsingCardInput>();
            }

            MapSlotEffectBase mapEffect = currentSlot.slotEffect;
            // The exact runtime type is compared, so a subclass of MapSlotEffect_Wonder does not
            // qualify.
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

            // Candidates are the three listed types minus the current one. A FinancialCenter
            // yields MissileBase and TacticCenter; a type outside the set removes nothing and
            // yields all three.
            HashSet<EWonderType> wonderSets = new HashSet<EWonderType>();
            wonderSets.Add(EWonderType.FinancialCenter);
            wonderSets.Add(EWonderType.MissileBase);
            wonderSets.Add(EWonderType.TacticCenter);
            wonderSets.Remove(wonderLand.wonderType); //address the original one. so remove it

            List<UsingCardInput> newUseCardInputList = new List<UsingCardInput>();
            for (int i = 0; i < wonderSets.Count; i++)
            {
                // Each candidate gets its own copy of the input, so the caller's input is left
                // unchanged.
                UsingCardInput newUseCardInput = usecardInput.Copy();
                newUseCardInput.otherParam1 = linkWonderId;
                newUseCardInput.otherParam2 = (int)(wonderSets.ElementAt(i));
                newUseCardInputList.Add(newUseCardInput);
            }

            return newUseCardInputList;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            // Only the type changes on the model; owner and level stay as they are.
            WonderSundry wonderLand = battleModel.mapData.GetWonderObject(usecardInput.otherParam1);
            wonderLand.wonderType = (EWonderType)usecardInput.otherParam2;
        }
    }
}
