/*
 * Shows the result of a wonder build. It validates the acting character and the target sundry, and
 * warns the local player if mana was short. It then refreshes the wonder's data from the runtime
 * map model and rebinds every slot linked to that wonder. For server-forced actions it closes the
 * build panel, and unless the type is Empty it plays a build effect. It finishes after one fixed
 * update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;

namespace FenleLin.DisplayActionHandler
{
    public class BuildWonderDAHandler : ClientDAHandlerBase<BuildWonderDA>
    {
        protected override System.Collections.IEnumerator ExecuteDAInternal(BuildWonderDA cmd, ClientBattleControllerBase controller)
        {
            BattleCharacter controllerChar = controller.GetCharacter(cmd.controllerPlayerIndex);
            if (controllerChar == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }

            // The shortage message is shown only when the controlling player is the local one, and
            // the wonder refresh below still runs either way.
            if (cmd.manaNotEnoughToBuild)
            {
                // 錢不夠，錢不夠，錢不夠。
                if (controller.playerInputs[cmd.controllerPlayerIndex].isSelf)
                {
                    OverlapUIManager.Instance.ShowLifeTimeMessage(GOPResultCodeExtension.getDisplayString(GameOPResultCode.Battle_NoEnoughMoneyToConstructWonder), 1f);
                }
            }

            SundryBehaviorBase sundry = controller.getSundry(cmd.targetWonderIndex);
            if (sundry == null)
            {
                throw new BattleDisplayException(this, "Cannot found Sundry");
            }
            // The check is on the exact type, so a subclass of WonderBehavior would also be
            // rejected here.
            if (sundry.GetType() != typeof(WonderBehavior))
            {
                throw new BattleDisplayException(this, "Cannot found Wonder");
            }
            WonderBehavior wonderBeha = (WonderBehavior)sundry;
            wonderBeha.SetData(controller.runtimeModel.mapData.GetSundryObject(cmd.targetWonderIndex));
            foreach (Dictionary<int, MapSlotBehavior> row in controller.slotBehaTable.Values)
            {
                foreach (MapSlotBehavior slot in row.Values)
                {
                    // Only slots whose effect is exactly of type MapSlotEffect_Wonder and whose
                    // link matches this wonder's index are rebound to the refreshed wonder object.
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

                // 若為Server決策(回合時間倒數)
            if (cmd.isServerForceAction)
            {
                OverlapUIManager.Instance.ClosePopupDirectly<BattleWonderBuildPanel>();
            }

            if (cmd.buildWonderType != EWonderType.Empty)
            {
                DisplayerHandler.Instance.SetEffect(Dorvimex.Game.Utilities.TriggerEvent.HouseBuild, wonderBeha.gameObject.transform.position);
            }

            yield return new WaitForFixedUpdate();
            FinishHandler(cmd);
        }

    }
}
