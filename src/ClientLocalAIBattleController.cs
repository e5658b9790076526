/*
 * Sets up an offline battle against computer opponents. The first listed player is controlled on
 * this device and every other player gets the LocalAI input, with syncing off and the battle
 * marked playable.
 */
using Dorvimex.Core;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using UnityEngine;
using Random = UnityEngine.Random;
using FenleLin;
using Firebase.Analytics;
using System;
using Dorvimex.SevenSouls.Utilities.Localization;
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
        // UI is shown only when some input is LocalPlayer; with no inputs nothing matches and it
        // returns false.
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
            // Index 0 is the local human; for example, three players give LocalPlayer, LocalAI,
            // LocalAI.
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
