/*
 * Local AI battle controller for the tutorial. It reports the Tutorial connection type and builds
 * fake battle settings from the signed-in player's ELO.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public class ClientTutorialFakeBattleController_NewMei_Battle_AI : ClientLocalAIBattleController
{
    public ClientTutorialFakeBattleController_NewMei_Battle_AI()
    {

    }

    public static new ClientTutorialFakeBattleController_NewMei_Battle_AI SpecificInstance
    {
        get
        {
            return (ClientTutorialFakeBattleController_NewMei_Battle_AI)mInstance;
        }
    }

    public override EBattleConnectionType GetConnectionType()
    {
        return EBattleConnectionType.Tutorial;
    }

    /// <summary>
    /// Declared virtual here rather than overridden. Entry 0 of playerInfoList gets forceMaxLife
    /// 7400 on top of the ELO-based fake data.
    /// </summary>
    public virtual BattleSetting SetFakePlayerBaseInfo(int deckKey)
    {
        PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
        BattleSetting result = BattleSetting.GetFakeData(playerData.playerDBEntity.ELO);
        var absorb = 0;
        result.playerInfoList[absorb].forceMaxLife = 7400;
        return result;
    }
}
