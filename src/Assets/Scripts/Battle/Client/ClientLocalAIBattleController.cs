using Dorvimex.Core;
using Dorvimex.FirebaseClient;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Reference;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using Dorvimex.SevenSouls.Core;
using Dorvimex.SevenSouls.Menu;
using Dorvimex.SevenSouls.Menu.UI;
using Dorvimex.SevenSouls.UI;
using Dorvimex.SevenSouls.UI.DescardSkill;
using UnityEngine;
using Dorvimex.SevenSouls.Utilities.Brain;
using Random = UnityEngine.Random;
using FenleLin;
using FenleLin.Operations;
using DG.Tweening;
using Photon.Realtime;
using Firebase.Analytics;
using JetBrains.Annotations;
using System;
using Dorvimex.SevenSouls.Animation.Anime;
using Dorvimex.SevenSouls.AudioRelated;
using Dorvimex.SevenSouls.Database;
using Dorvimex.SevenSouls.EntitySetting;
using Dorvimex.SevenSouls.Handlers;
using Dorvimex.SevenSouls.Utilities.Brain.NetworkBrains;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.SevenSouls.World;
using Dorvimex.Core.Objects;
using Firebase;
using Dorvimex.Core.Libraries;

public class ClientLocalAIBattleController : ClientBattleControllerBase
{
    public override bool IS_SYNCING
    {
        get { return false; }
    }

    public override bool IS_PLAYABLE_BATTLE
    {
        get { return true; }
    }

    public override bool ShouldShowUI()
    {
        foreach (BattleInputType b in inputTypes)
        {
            if (b == BattleInputType.LocalPlayer)
            {
                return true;
            }
        }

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

    public override void SetInputs(string yourAccountID)
    {
        base.SetInputs(yourAccountID);
        for (int i = 0; i < battleSetting.playerInfoList.Count; i++)
        {
            if (i == 0)
            {
                inputTypes.Add(BattleInputType.LocalPlayer);
            }
            else
            {
                inputTypes.Add(BattleInputType.LocalAI);
            }
        }
    }
}
