/*
 * Waits one frame, then starts all sub actions at once. The poison action is reported finished
 * after every sub action has reported back, or at once when there are none.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using System.Collections;
using UnityEngine;
using FenleLin;
using System.Collections.Generic;
using Dorvimex.Game.EntityData;

namespace FenleLin.DisplayActionHandler
{
    /// <summary>
    /// 這是輔助分派器，運行在播放端，讓一個動畫演出設定檔可以分派出一個動態的特效、動畫、或指令
    /// </summary>
    /// 

    public  class Poison_GroupDAHandler:ClientDAHandlerBase<Poison_GroupDA>
    {
        public Poison_GroupDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(Poison_GroupDA cmd, ClientBattleControllerBase controller)
        {

            yield return null;

            base.ExecuteAllSubDA(() =>
            {
                FinishHandler(cmd);

            });
        }
    }
}
