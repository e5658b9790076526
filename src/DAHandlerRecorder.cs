/*
 * Forwards battle history entries from display actions to a BattleController. Initial stores the
 * controller, and RecordDA then passes each executed action to AddHistory. AddHistory keeps only
 * actions whose exact runtime type is in a fixed list, asks them for their BattleHistory entries
 * and hands each entry to the controller in order. Any exception on this path is logged instead of
 * reaching RecordDA's caller.
 */
using System;
using System.Collections.Generic;
using FenleLin;
using Dorvimex.Core.Libraries;
using UnityEngine;

public class DAHandlerRecorder
{
    /// <summary>
    /// Null until Initial runs; if a listed action returns a non-empty history list before then,
    /// the call throws and RecordDA logs the exception.
    /// </summary>
    private BattleController controller; 

    //在顯示物件初始化時設定
    public DAHandlerRecorder()
    { 

    }
      
    //接收Controller用，設定資料
    public void Initial(BattleController controller)
    {
        this.controller = controller;
    } 


    //紀錄DA接口
    public void RecordDA(DisplayActionBase DA)
    {
        // Wrapping the call means a failing GetDAHistorys, a failing controller call or a null DA
        // is logged and does not interrupt whatever is executing the actions.
        try
        {
            //紀錄用
            AddHistory(DA);
        }
        catch (System.Exception e)
        {
            DorvimexLogger.LogError(e);
        }
    }
     
    //清除紀錄
    public void ClearHistory()
    {
    }

    //加入一則歷史紀錄
    public void AddHistory(DisplayActionBase DA)
    {        
        //這裡的DA會顯示當前執行中的DA類型資訊，加這裡是為了找出有帶情境資訊的DA
        DorvimexLogger.LogWarning(DA.GetType().ToString());
 
        // Types are compared with ==, so a subclass of a listed type does not match; every other
        // type is dropped without its histories being read.
        if  (DA.GetType() == typeof(FenleLin.SomeoneTurnStartDA)
            || DA.GetType() == typeof(FenleLin.InitPlayerDA)
            || DA.GetType() == typeof(FenleLin.InitMapDA)
            || DA.GetType() == typeof(FenleLin.PlayCardDA)
            || DA.GetType() == typeof(FenleLin.StayAtSlotDA)
            || DA.GetType() == typeof(FenleLin.ModifyStepDA)
            || DA.GetType() == typeof(FenleLin.TeleportToPosDA)
            || DA.GetType() == typeof(FenleLin.ApplyDiceBuffDA)
            || DA.GetType() == typeof(FenleLin.ReceiveDamageDA)
            || DA.GetType() == typeof(FenleLin.ModifyManaDA)
            || DA.GetType() == typeof(FenleLin.CreateNPCAtPosDA)
            || DA.GetType() == typeof(FenleLin.Missile_GroupDA)
            || DA.GetType() == typeof(FenleLin.Bomb_GroupDA)
            || DA.GetType() == typeof(FenleLin.Poison_GroupDA)
            || DA.GetType() == typeof(FenleLin.UseActiveSkillDA)
            || DA.GetType() == typeof(FenleLin.SetDirectionDA)
            || DA.GetType() == typeof(FenleLin.AddBuffDA)
            || DA.GetType() == typeof(FenleLin.GainOneCardDA)
            || DA.GetType() == typeof(FenleLin.TriggerNPCDA)
            || DA.GetType() == typeof(FenleLin.TriggerWonderDA)
            || DA.GetType() == typeof(FenleLin.BuildWonderDA)
            || DA.GetType() == typeof(FenleLin.ReconstructWonderDA)
            || DA.GetType() == typeof(FenleLin.WuMhiActiveSkillDA)
            || DA.GetType() == typeof(FenleLin.ReflectDamageDA)

            )
        {
            //把DA的資料取出來記錄
            List<BattleHistory> tmpHistories = DA.GetDAHistorys();
            // The base GetDAHistorys returns null, so actions without an override contribute
            // nothing.
            if (tmpHistories != null)
            {
                for (int i = 0; i < tmpHistories.Count; i++)
                {
                    controller.AddBattleHistroy(tmpHistories[i]);
                }
            }
        }
    }
     
}
