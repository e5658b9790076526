using FenleLin;
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.FirebaseClient;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Reference;
using Dorvimex.Game.Data;
using Dorvimex.PhotonClient;
using Dorvimex.SevenSouls.Core;
using Dorvimex.SevenSouls.UI;
using UnityEngine;
using UnityEngine.Rendering;
using Dorvimex.SevenSouls.Menu;
using Dorvimex.Game;
using Dorvimex.OperationTier;
using System;
using Dorvimex.SevenSouls.World;
using Dorvimex.SevenSouls.Animation.Anime;
using Dorvimex.SevenSouls.EntitySetting;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Menu.UI;
using Dorvimex.SevenSouls.UI.DescardSkill;
using Dorvimex.SevenSouls.AudioRelated;
using DG.Tweening;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Statuses;
using FenleLin.Operations;
using Dorvimex.SevenSouls.Handlers;
using System.Linq;
using Dorvimex.Core.Photon;
using Dorvimex.Core.EntityDataBase;
using Dorvimex.Game.AppsFlyerSDK;
using Dorvimex.SevenSouls.UI.BattleFunction;
using FenleLin.DisplayActionHandler;
using Dorvimex.Game.Utilities.Enum;
using Dorvimex.CsDataBase;
using Dorvimex.DorvimexCommon;
using Dorvimex.SevenSouls;
using Dorvimex.SevenSouls.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Photon;
using System.Reflection;

public class ClientReplayBattleController : ClientBattleControllerBase
{
    public Queue<PlayerInputActionBase> replayPIAQueue = new Queue<PlayerInputActionBase>();
    
    public override bool IS_SYNCING
    {
        get { return false; }
    }
    
    public override bool ShouldShowUI()
    {
        return false;
    }
    
    public override EBattleConnectionType GetConnectionType()
    {
        return EBattleConnectionType.Local;
    }
    
    void Awake()
    {
        mInstance = this;
    }

    public void DequeueReplayPIAToReal()
    {
        bool nextWhenReplay = true;
        List<PlayerInputActionBase> tempPIAs = new List<PlayerInputActionBase>();
        if (playerInputActionQueue.Count > 0)
        {
            return;
        }

        while (nextWhenReplay)
        {
            nextWhenReplay = false;
            PlayerInputActionBase pia = replayPIAQueue.Dequeue();
            if (pia != null)
            {
                nextWhenReplay = pia.getNextWhenReplay;
                tempPIAs.Add(pia);
            }
        }

        EnqueuePlayerInputActionList(tempPIAs);
    }

    public override void SetInputs(string yourAccountID)
    {
        base.SetInputs(yourAccountID);
        for (int i = 0; i < battleSetting.playerInfoList.Count; i++)
        {
            if (battleSetting.playerInfoList[i].playerAccountId == yourAccountID)
            {
                inputTypes.Add(BattleInputType.Replay_Self);
            }
            else
            {
                inputTypes.Add(BattleInputType.Replay_OtherPlayer);
            }
        }
    }

    public override void InitHandler()
    {
        base.InitHandler();
        var typelist = Assembly.GetAssembly(typeof(IDAHandlerBase)).GetTypes()
            .Where(myType =>
                myType.IsClass && !myType.IsAbstract &&
                myType.BaseType.IsGenericType &&
                myType.BaseType.GetGenericTypeDefinition() == typeof(ClientDAHandlerBase_Replay<>)
                    .GetGenericTypeDefinition());

        foreach (Type h in typelist)
        {
            Type genericType = h.BaseType.GetGenericArguments().First();
            var handler = (IDAHandlerBase) Activator.CreateInstance(h);
            handlerTable[genericType] = handler;
        }
    }
}
