/*
 * Waits one frame, then plays the named missile effect at the action's x and y along with a
 * drop-down effect. The camera shake and the sub actions wait for the effect's trigger callback.
 * The action is reported finished only after that callback has run and every sub action has
 * reported back.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using System.Collections;
using UnityEngine;
using FenleLin;
using System.Collections.Generic;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;

namespace FenleLin.DisplayActionHandler
{
    /// <summary>
    /// 這是輔助分派器，運行在播放端，讓一個動畫演出設定檔可以分派出一個動態的特效、動畫、或指令
    /// </summary>
    /// 

    public  class Missile_GroupDAHandler:ClientDAHandlerBase<Missile_GroupDA>
    {
        public Missile_GroupDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(Missile_GroupDA cmd, ClientBattleControllerBase controller)
        {

            yield return null;

            DisplayerHandler.Instance.SetEffect(cmd.missileName, new Vector2(cmd.x, cmd.y), OnAnimationTrigger, null);
            DisplayerHandler.Instance.SetEffect(Dorvimex.Game.Utilities.TriggerEvent.DropDown);
        }

        /// <summary>
        /// The callback carries no action, so it finishes with the stored currentAction.
        /// </summary>
        private void OnAnimationTrigger(int index)
        {

            DisplayerHandler.Instance.SetCameraShake(0.5f, 350f, 60);
            base.ExecuteAllSubDA(() =>
            {
                FinishHandler(currentAction);

            });
        }
    }
}
