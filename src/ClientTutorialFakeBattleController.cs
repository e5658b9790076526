/*
 * Drives scripted tutorial battles against a bot. Player 0 is the bot and the other player is
 * local, and dice results can be forced for each player and turn. Each input from the local player
 * is checked against the current scripted action before the base check runs. Subclasses supply the
 * dice tables, the scripted actions through SetForceUseCardList, and the opponent's maximum life
 * in the fake battle settings. SetInputs must run before any check, because it records botID and
 * selfID and only then builds the scripted list that refers to them.
 */
using FenleLin;
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.PhotonClient;
using UnityEngine;
using UnityEngine.Rendering;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Photon;
using FenleLin.DisplayActionHandler;
using Dorvimex.SevenSouls;
using Dorvimex.SevenSouls.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Photon;
using Dorvimex.Game.EntityData;

/// <summary>
/// One scripted action the local player must make; -1 in a target field means that target is not
/// set.
/// </summary>
public class ForcePIAction
{
    public ETutorialPIAType piaType;
    public int cardID;
    public bool isFromDeck;
    public int targetPlayerID = -1;
    public int targetSlotX = -1;
    public int targetSlotY = -1;
}

public class ClientTutorialFakeBattleController : ClientBattleControllerBase
{
    /// <summary>
    /// The key into forcePIAcionDic for the action currently demanded; it is set from outside
    /// through SetCurrentForceActionID.
    /// </summary>
    private int currentForceActionID;
    protected int botID;
    protected int selfID;
    
    /// <summary>
    /// While true, the local player's inputs are checked against the scripted action; it starts on.
    /// </summary>
    private bool isForceActionState = true;
    /// <summary>
    /// Forced dice for each turn, keyed by turnCount minus one, with the die to show as the value.
    /// The player1 table applies to player index 0 and the player2 table to any other index.
    /// </summary>
    public Dictionary<int, int> player1DicePreBuf = new Dictionary<int, int>();
    public Dictionary<int, int> player2DicePreBuf = new Dictionary<int, int>();

    private Dictionary<int, ForcePIAction> forcePIAcionDic = new Dictionary<int, ForcePIAction>();

    public static ClientTutorialFakeBattleController SpecificInstance
    {
        get { return (ClientTutorialFakeBattleController) mInstance; }
    }
    
    public override bool IS_SYNCING
    {
        get { return false; }
    }
    public override bool IS_PLAYABLE_BATTLE { get { return true; } }
    
    public bool SetIsForceAction { set { isForceActionState = value; } }
    public bool GetIsForceAction { get { return isForceActionState; } }

    public int SetCurrentForceActionID { set { currentForceActionID = value; } }

    /// <summary>
    /// Returns null when no action is registered under the current ID, unlike CheckForcePIAction,
    /// which indexes the dictionary directly.
    /// </summary>
    public ForcePIAction CurrentForceAction
    {
        get
        {
            if (forcePIAcionDic.ContainsKey(currentForceActionID))
            {
                return forcePIAcionDic[currentForceActionID];
            }

            return null;
        }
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
        return EBattleConnectionType.Tutorial;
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
                // Two players give botID 0 and selfID 1; with more players, selfID ends as the
                // last index.
                botID = i;
                inputTypes.Add(BattleInputType.WalkingBot);
            }
            else
            {
                selfID = i;
                inputTypes.Add(BattleInputType.LocalPlayer);
            }
        }

        // Called after the IDs are set, so overrides can target botID and selfID.
        SetForceUseCardList();
    }

    protected virtual void SetForceUseCardList() { }

    protected void AddOneForceAction(int actionID, ETutorialPIAType piaType, int cardID, bool isFromDeck = false,
        int targetSlotX = -1, int targetSlotY = -1, int targetPlayerID = -1)
    {
        // Dictionary.Add throws on a repeated actionID, so each ID can be registered only once per
        // instance.
        forcePIAcionDic.Add(actionID, new ForcePIAction()
        {
            piaType = piaType,
            cardID = cardID,
            isFromDeck = isFromDeck,
            targetSlotX = targetSlotX,
            targetSlotY = targetSlotY,
            targetPlayerID = targetPlayerID
        });
    }

    public override bool EnqueueDisplayAction(DisplayActionBase da)
    {
        if (da.GetType() == typeof(RollDiceDA))
        {
            RollDiceDA rollDA = (RollDiceDA) da;

            // For example, player 0 on turnCount 2 looks up key 1, and under the Hora table the
            // die becomes 5; without an entry the rolled value is kept.
            int currentIndex = dataModel.currentPlayerIndex;
            int currentTurnCount = dataModel.turnCount - 1;
            int forceDiceValue = rollDA.diceValue;

            if (currentIndex == 0)
            {
                if (player1DicePreBuf.ContainsKey(currentTurnCount))
                {
                    forceDiceValue = player1DicePreBuf[currentTurnCount];
                }
            }
            else
            {
                if (player2DicePreBuf.ContainsKey(currentTurnCount))
                {
                    forceDiceValue = player2DicePreBuf[currentTurnCount];
                }
            }

            // The display action itself is changed before it is queued.
            rollDA.diceValue = forceDiceValue;

            return base.EnqueueDisplayAction(rollDA);
        }

        return base.EnqueueDisplayAction(da);
    }

    public override GameOPResultCode CheckForcePIAction(PlayerInputActionBase pia)
    {
        // Only the local player's actions are checked, and only while forcing is on; if no entry
        // exists for currentForceActionID, the lookup here throws.
        if (isForceActionState && pia.playerIndex == selfID)
        {
            ForcePIAction forcePIA = forcePIAcionDic[currentForceActionID];

            if (forcePIA.piaType == ETutorialPIAType.RollDice)
            {
                // An exact type comparison, so subclasses of the expected action type are
                // rejected.
                if (pia.GetType() != typeof(RollDicePIAction))
                {
                    return GameOPResultCode.BattleTutorial_WrongAction;
                }
            }
            else if (forcePIA.piaType == ETutorialPIAType.UseCard ||
                     forcePIA.piaType == ETutorialPIAType.UseSlotDeckCard)
            {
                if (pia.GetType() != typeof(UseCardPIAction))
                {
                    return GameOPResultCode.BattleTutorial_WrongAction;
                }
                else
                {
                    UseCardPIAction useCardPIA = (UseCardPIAction) pia;
                    // Checks run in the order deck flag, card ID, target, and each returns its own
                    // error code at the first mismatch.
                    if (useCardPIA.useCardInput.isFromDeck != forcePIA.isFromDeck)
                    {
                        return GameOPResultCode.BattleTutorial_WrongDeck;
                    }
                    else
                    {
                        int checkCardID = 0;
                        // When isFromDeck is set, the card is read from the current player's
                        // cardControl cards, otherwise from the slot deck; cardIndex indexes the
                        // chosen list.
                        if (useCardPIA.useCardInput.isFromDeck)
                        {
                            checkCardID = dataModel.getCurrentPlayer()
                                .cardControl.allCards[useCardPIA.useCardInput.cardIndex].cardBaseExcel.ID;
                        }
                        else
                        {
                            checkCardID = dataModel.getCurrentPlayer().slotDeck
                                .allCards[useCardPIA.useCardInput.cardIndex].cardBaseExcel.ID;
                        }

                        if (checkCardID != forcePIA.cardID)
                        {
                            return GameOPResultCode.BattleTutorial_WrongCard;
                        }
                        else
                        {
                            // With no target player set the slot must match exactly; otherwise
                            // only the player index is compared.
                            if (forcePIA.targetPlayerID == -1)
                            {
                                if (useCardPIA.useCardInput.targetSlot.x == forcePIA.targetSlotX &&
                                    useCardPIA.useCardInput.targetSlot.y == forcePIA.targetSlotY)
                                {
                                }
                                else
                                {
                                    return GameOPResultCode.BattleTutorial_WrongTarget;
                                }
                            }
                            else
                            {
                                if (useCardPIA.useCardInput.targetPlayerIndex != forcePIA.targetPlayerID)
                                {
                                    return GameOPResultCode.BattleTutorial_WrongTarget;
                                }
                            }
                        }
                    }
                }
            }
            else if (forcePIA.piaType == ETutorialPIAType.UseActiveSkill)
            {
                if (pia.GetType() != typeof(UseActiveSkillPIAction))
                {
                    return GameOPResultCode.BattleTutorial_WrongAction;
                }
                else
                {
                    UseActiveSkillPIAction useSkill = (UseActiveSkillPIAction) pia;
                    // Rejected only when both the player and the slot differ. For example, with
                    // target player 1 and slot 0,0, a skill aimed at player 1 passes whatever its
                    // slot.
                    if (useSkill.useCardInput.targetPlayerIndex != forcePIA.targetPlayerID)
                    {
                        if (useSkill.useCardInput.targetSlot.x != forcePIA.targetSlotX ||
                            useSkill.useCardInput.targetSlot.y != forcePIA.targetSlotY)
                        {

                            return GameOPResultCode.BattleTutorial_WrongTarget;
                        }

                    }
                    
                }
            }
        }

        // Reached when every scripted check passes or none applies; the base check then decides.
        return base.CheckForcePIAction(pia);
    }

    public override void EnqueuePlayerInputAction(PlayerInputActionBase pia)
    {
        base.EnqueuePlayerInputAction(pia);
    }

    protected override void ExecutePlayerInputAction(PlayerInputActionBase pia)
    {
        base.ExecutePlayerInputAction(pia);
        // After the base runs, a dice roll by the local player stores "1" under RollDice in the
        // client's temporary flag table.
        if (pia.playerIndex == selfID && pia.GetType() == typeof(RollDicePIAction))
        {
            ClientDataController.Instance.clientLocalData.tempFlagTable["RollDice"] = "1";
        }
    }

    public virtual BattleSetting SetFakePlayerBaseInfo(int deckKey)
    {
        PlayerData selfPlayerData = ClientDataController.Instance.fromServerData.playerData;
        // Starts from fake settings built from the player's ELO, then fills entry 1 with the local
        // account and entry 0 with the opponent, matching SetInputs, where index 0 is the bot.
        BattleSetting newBattleSetting = BattleSetting.GetFakeData(selfPlayerData.playerDBEntity.ELO);
        int ForceNPC = 0;
        int PLAYER = 1;
        newBattleSetting.playerInfoList[PLAYER].playerAccountId = selfPlayerData.playerDBEntity.PlayerKey;
        newBattleSetting.playerInfoList[PLAYER].playerAccountName = selfPlayerData.playerDBEntity.AccountName;
        // Uses the deck stored under deckKey among the player's decks.
        newBattleSetting.playerInfoList[PLAYER].playerDeck = selfPlayerData.playerDeck[deckKey];
        newBattleSetting.gameMode = EGameMode.Local;
        Dictionary<int, int> playerCardsLevel = new Dictionary<int, int>();
        // Card levels are copied by card key; the same dictionary is then given to both entries,
        // so both read the player's levels.
        foreach (KeyValuePair<int, CardDBEntity> pair in selfPlayerData.playerCard)
        {
            playerCardsLevel.Add(pair.Key, pair.Value.CardLevel);
        }

        newBattleSetting.playerInfoList[PLAYER].playerCardsLevelTable = playerCardsLevel;
        newBattleSetting.playerInfoList[PLAYER].elo = selfPlayerData.playerDBEntity.ELO;
        newBattleSetting.playerInfoList[PLAYER].playerAccountLevel = selfPlayerData.playerDBEntity.AccountLevel;
        // The opponent's character and display name both come from TUTORIAL_OPPONENT_CHAR_ID, with
        // the name looked up under CardNameCategory.
        newBattleSetting.playerInfoList[ForceNPC].playerDeck.CharacterCardId = GameDefinitions.Instance
            .TUTORIAL_OPPONENT_CHAR_ID;
        newBattleSetting.playerInfoList[ForceNPC].playerAccountName = Localizer.GetLocalization("CardNameCategory",
            GameDefinitions.Instance.TUTORIAL_OPPONENT_CHAR_ID.ToString());
        // The opponent's ELO and account level mirror the local player's.
        newBattleSetting.playerInfoList[ForceNPC].elo = selfPlayerData.playerDBEntity.ELO;
        newBattleSetting.playerInfoList[ForceNPC].playerAccountLevel = selfPlayerData.playerDBEntity.AccountLevel;
        newBattleSetting.playerInfoList[ForceNPC].playerCardsLevelTable = playerCardsLevel;
        return newBattleSetting;
    }
}

public class ClientTutorialFakeBattleController_Hora : ClientTutorialFakeBattleController
{
    /// <summary>
    /// Hides the base accessor to return mInstance cast to this subtype; the cast throws if a
    /// different controller type is stored there.
    /// </summary>
    public static new ClientTutorialFakeBattleController_Hora SpecificInstance
    {
        get { return (ClientTutorialFakeBattleController_Hora) mInstance; }
    }

    public override void SetInputs(string yourAccountID)
    {
        // base.SetInputs runs first and, through the virtual call, registers this class's scripted
        // actions. The dice entries follow, and calling SetInputs again would throw on the
        // duplicate keys.
        base.SetInputs(yourAccountID);
        player1DicePreBuf.Add(0, 1);
        player1DicePreBuf.Add(1, 5);

        player1DicePreBuf.Add(2, 3);
        player1DicePreBuf.Add(3, 3);

        player2DicePreBuf.Add(0, 2);
        player2DicePreBuf.Add(1, 2);
    }

    protected override void SetForceUseCardList()
    {
        // IDs 0 to 3, then 200: slot-deck card 2 at the bot, deck card 4 at the local player, deck
        // card 1 at slot 7,6, an active skill at player 1, then a dice roll.
        AddOneForceAction(0, ETutorialPIAType.UseSlotDeckCard, 2, false, -1, -1, botID);
        AddOneForceAction(1, ETutorialPIAType.UseCard, 4, true, -1, -1, selfID);
        AddOneForceAction(2, ETutorialPIAType.UseCard, 1, true, 7, 6, -1);
        AddOneForceAction(3, ETutorialPIAType.UseActiveSkill, 0, false, 0, 0, 1);
        AddOneForceAction(200, ETutorialPIAType.RollDice, 0, false, 0, 0, 1);
    }

    public override BattleSetting SetFakePlayerBaseInfo(int deckKey)
    {
        BattleSetting tem = base.SetFakePlayerBaseInfo(deckKey);
        int ForceNPC = 0;
        // Only the opponent entry gets forceMaxLife; the local entry keeps the base settings.
        tem.playerInfoList[ForceNPC].forceMaxLife = 6000;
        return tem;
    }
}

public class ClientTutorialFakeBattleController_Mei : ClientTutorialFakeBattleController
{
    public static new ClientTutorialFakeBattleController_Mei SpecificInstance
    {
        get { return (ClientTutorialFakeBattleController_Mei) mInstance; }
    }

    public override void SetInputs(string yourAccountID)
    {
        // Player 0 gets forced dice for keys 0 to 3 and the other player for keys 0 to 2; later
        // turns keep the rolled values.
        base.SetInputs(yourAccountID);
        player1DicePreBuf.Add(0, 1);
        player1DicePreBuf.Add(1, 5);

        player1DicePreBuf.Add(2, 3);
        player1DicePreBuf.Add(3, 3);

        player2DicePreBuf.Add(0, 3);
        player2DicePreBuf.Add(1, 3);
        player2DicePreBuf.Add(2, 6);
    }

    protected override void SetForceUseCardList()
    {
        // Dice rolls alternate with deck card 2 at the bot and slot-deck card 1 at slot 7,6; the
        // card ID -1 on rolls is never compared.
        AddOneForceAction(0, ETutorialPIAType.RollDice, -1, false, -1, -1, -1);
        AddOneForceAction(1, ETutorialPIAType.UseCard, 2, true, -1, -1, botID);
        AddOneForceAction(2, ETutorialPIAType.RollDice, -1, false, -1, -1, -1);
        AddOneForceAction(3, ETutorialPIAType.UseSlotDeckCard, 1, false, 7, 6, -1);
        AddOneForceAction(4, ETutorialPIAType.RollDice, -1, false, -1, -1, -1);
    }

    public override BattleSetting SetFakePlayerBaseInfo(int deckKey)
    {
        BattleSetting tem = base.SetFakePlayerBaseInfo(deckKey);
        int ForceNPC = 0;
        tem.playerInfoList[ForceNPC].forceMaxLife = 2300;
        return tem;
    }
}

public class ClientTutorialFakeBattleController_NewMei_Battle_1 : ClientTutorialFakeBattleController
{

    public static new ClientTutorialFakeBattleController_NewMei_Battle_1 SpecificInstance
    {
        get { return (ClientTutorialFakeBattleController_NewMei_Battle_1) mInstance; }
    }

    public override void SetInputs(string yourAccountID)
    {
        // Player 0 gets forced dice for keys 0 to 2 and the other player for keys 0 and 1.
        base.SetInputs(yourAccountID);
        player1DicePreBuf.Add(0, 6);
        player1DicePreBuf.Add(1, 3);

        player1DicePreBuf.Add(2, 1);

        player2DicePreBuf.Add(0, 4);
        player2DicePreBuf.Add(1, 1);
    }

    protected override void SetForceUseCardList()
    {
        // The scripted sequence matches the Mei tutorial's; only the dice and the opponent's life
        // differ.
        AddOneForceAction(0, ETutorialPIAType.RollDice, -1, false, -1, -1, -1);
        AddOneForceAction(1, ETutorialPIAType.UseCard, 2, true, -1, -1, botID);
        AddOneForceAction(2, ETutorialPIAType.RollDice, -1, false, -1, -1, -1);
        AddOneForceAction(3, ETutorialPIAType.UseSlotDeckCard, 1, false, 7, 6, -1);
        AddOneForceAction(4, ETutorialPIAType.RollDice, -1, false, -1, -1, -1);
    }

    public override BattleSetting SetFakePlayerBaseInfo(int deckKey)
    {
        BattleSetting tem = base.SetFakePlayerBaseInfo(deckKey);
        int ForceNPC = 0;
        tem.playerInfoList[ForceNPC].forceMaxLife = 4300;
        return tem;
    }

}
