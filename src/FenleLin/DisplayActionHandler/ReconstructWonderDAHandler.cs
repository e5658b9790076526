/*
 * Updates a wonder whose level changed. It checks the acting character and that the target sundry
 * is exactly a WonderBehavior. It then reloads the wonder's data from the runtime map model and
 * rebinds every slot linked to it. A build or break effect plays at the wonder, and the action
 * finishes after one fixed update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace FenleLin.DisplayActionHandler
{
    public class ReconstructWonderDAHandler : ClientDAHandlerBase<ReconstructWonderDA>
    {
        protected override System.Collections.IEnumerator ExecuteDAInternal(ReconstructWonderDA cmd, ClientBattleControllerBase controller)
        {
            BattleCharacter controllerChar = controller.GetCharacter(cmd.controllerPlayerIndex);
            if (controllerChar == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }

            SundryBehaviorBase sundry = controller.getSundry(cmd.targetWonderIndex);
            if (sundry == null)
            {
                throw new BattleDisplayException(this, "Cannot found Sundry");
            }
            if (sundry.GetType() != typeof(WonderBehavior))
            {
                throw new BattleDisplayException(this, "Cannot found Wonder");
            }
            WonderBehavior wonderBeha = (WonderBehavior)sundry;
            int rememberLv = cmd.rememberLevel;
            wonderBeha.SetData(controller.runtimeModel.mapData.GetSundryObject(cmd.targetWonderIndex));
            foreach (Dictionary<int, MapSlotBehavior> row in controller.slotBehaTable.Values)
            {
                foreach (MapSlotBehavior slot in row.Values)
                {
                    // Matches only effects of the exact type MapSlotEffect_Wonder that link to
                    // this wonder's index.
                    if (slot.SlotData != null && slot.SlotData.slotEffect != null && slot.SlotData.slotEffect.GetType() == typeof(MapSlotEffect_Wonder))
                    {
                        MapSlotEffect_Wonder slotEffect = (MapSlotEffect_Wonder)slot.SlotData.slotEffect;
                        if (slotEffect.linkWonderId == wonderBeha.wonder.index)
                        {
                            slot.SetData(slot.SlotData, wonderBeha.wonder);
                        }
                    }
                }
            }

            TriggerEvent effectName = TriggerEvent.HouseBuild;
            // Example: with a remembered level of 2, a target of 3 or 2 plays the build effect,
            // while a target of 1 plays the break effect, so an unchanged level counts as a build.
            if (cmd.targetWonderLevel >= rememberLv)
            {
                effectName = TriggerEvent.HouseBuild;
            }
            else
            {
                effectName = TriggerEvent.HouseBreak;
            }
            DisplayerHandler.Instance.SetEffect(effectName, wonderBeha.gameObject.transform.position);

            yield return new WaitForFixedUpdate();
            FinishHandler(cmd);
        }

    }
}
