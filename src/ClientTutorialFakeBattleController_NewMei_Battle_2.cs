/*
 * Sets up a scripted tutorial battle. After the base input setup it preloads dice entries for both
 * players. It queues six forced actions that alternate dice rolls with a card play, a slot-deck
 * card play and an active skill. It also adjusts the fake battle settings for the first two player
 * entries.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClientTutorialFakeBattleController_NewMei_Battle_2 : ClientTutorialFakeBattleController
{
    public ClientTutorialFakeBattleController_NewMei_Battle_2()
    {

    }

    /// <summary>
    /// Hides the base accessor and casts the shared mInstance to this type; the explicit cast
    /// throws if a controller of another type is stored there.
    /// </summary>
    public static new ClientTutorialFakeBattleController_NewMei_Battle_2 SpecificInstance
    {
        get
        {
            return (ClientTutorialFakeBattleController_NewMei_Battle_2)mInstance;
        }
    }

    public override void SetInputs(string yourAccountID)
    {
        base.SetInputs(yourAccountID);

        // Entries go in after base.SetInputs, with keys 0 to 3 for player one and 0 to 2 for
        // player two.
        player1DicePreBuf.Add(0, 1);
        player1DicePreBuf.Add(1, 5);
        player1DicePreBuf.Add(2, 3);
        player1DicePreBuf.Add(3, 5);

        player2DicePreBuf.Add(0, 3);
        player2DicePreBuf.Add(1, 3);
        player2DicePreBuf.Add(2, 6);
    }

    protected override void SetForceUseCardList()
    {
        // Indices 0 to 5 are queued in order, and every even index is a dice roll.
        AddOneForceAction(0, ETutorialPIAType.RollDice, -1);
        AddOneForceAction(1, ETutorialPIAType.UseCard, 2, true, -1, -1, botID);
        AddOneForceAction(2, ETutorialPIAType.RollDice, -1);
        AddOneForceAction(3, ETutorialPIAType.UseSlotDeckCard, 1, false, 7, 6);
        AddOneForceAction(4, ETutorialPIAType.RollDice, -1);
        AddOneForceAction(5, ETutorialPIAType.UseActiveSkill, 0, false, 0, 0, 1);
    }

    public override BattleSetting SetFakePlayerBaseInfo(int deckKey)
    {
        BattleSetting result = base.SetFakePlayerBaseInfo(deckKey);
        var absorb = 0;
        // Entry 0 gets a fixed max life and entry 1 gets a fixed eight-card deck list, both on top
        // of the base result.
        result.playerInfoList[absorb].forceMaxLife = 3300;

        var damage = 1;
        var deckData = new List<int>
        {
            1,2,4,6,10,12,15,22,
        };
        result.playerInfoList[damage].SetFakeDeckData(deckData);
        return result;
    }
}
