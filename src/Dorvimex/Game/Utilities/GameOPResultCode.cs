/*
 * Numbers the outcomes a game operation can report, each with a fixed value so that a number and
 * its name stay paired. The values are grouped by area in runs that start at multiples of ten,
 * with gaps left for new codes.
 */
namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The result of a game operation (GOP check/execute, server responses, battle inputs).
    /// None (0) means "not checked yet"; Success is the only general success.
    /// The localization category GOPResultCodeCatrgory holds a text for each name.
    /// </summary>
    public enum GameOPResultCode
    {
        /// <summary>
        /// Zero is the default of an unset GameOPResultCode field, so a result that was never
        /// assigned reads as None and not as Success.
        /// </summary>
        None = 0,
        /// <summary>
        /// Every member has an explicit value, so inserting or reordering members leaves the other
        /// numbers unchanged. A member written without a value would take the previous value plus
        /// one.
        /// </summary>
        Success = 1,
        NotExcute = 2,
        ThisFunctionIsNotExist = 3,
        InvalidRewardError = 4,

        // account and flags
        NoAccountOrPasswordError = 10,
        FlagIsExist = 11,
        SampleRequestNeedsPositiveNumber = 12,

        // chests and currencies
        CantFindChestError = 20,
        ChestNotOpenningError = 21,
        ChestCountDownNotFinishError = 22,
        ChestCountDownFinishError = 23,
        ChestAlreadyActiveError = 24,
        OtherChestIsCountingDown = 25,
        ThisChestCannotCountDown = 26,
        NotEnoughDiamondError = 27,
        NotEnoughMoneyError = 28,

        // cards and decks
        CantFindCardError = 40,
        IDontHaveThatCardError = 41,
        CardLevelMaxError = 42,
        NotEnoughCardPieceError = 43,
        TooManyDeckError = 44,
        EmptyDeckError = 45,
        PlayerDontHaveDeckError = 46,
        CharacterCardNotRightError = 47,
        DeckCardNoData = 48,
        DeckCardIndexError = 49,
        ExceedSingleCardInDeckError = 50,
        /// <summary>
        /// The card and deck group has run past 49 into 50 and 51, so the next card code is 52, and
        /// only 52 to 59 are left before the missions at 60.
        /// </summary>
        ExceedRarityCardInDeckError = 51,

        // missions
        CantFindMissionError = 60,
        MissionTypeError = 61,
        MissionNotFinishError = 62,
        MissionAlreadyFinishError = 63,
        DailyFreeNotAvailableError = 64,
        NoFreeRenewMissionError = 65,

        // mail
        CantFindMailError = 70,
        MailHasNoRewardError = 71,
        MailRewardAlreadyReceivedError = 72,

        // friends
        CantFindFriendError = 80,
        CantFindPendingFriendError = 81,

        // union
        NotInUnionError = 90,
        UnionMemberFullError = 91,
        CantFindPendingMemberError = 92,
        AlreadyAskingCardError = 93,
        CannotAskThisCardError = 94,
        CantFindAskingCardError = 95,
        AskingCardFulfilledError = 96,
        CannotDonateToSelfError = 97,
        ExceedSingleDonateLimitError = 98,
        /// <summary>
        /// The union group uses every value from 90 to 99. Another union code cannot go here
        /// without taking 100, which Battle_UnknownError already holds.
        /// </summary>
        ExceedDailyDonateLimitError = 99,

        // battle
        Battle_UnknownError = 100,
        Battle_InputHasNotHandler = 101,
        Battle_NotThisPlayersTurn = 102,
        Battle_PlayerNotExist = 103,
        Battle_NoSlot = 104,
        Battle_NotDirectionPhase = 105,
        Battle_CardDoesNotExist = 106,
        Battle_CardIsNotInHands = 107,
        Battle_CannotPlayCard_ManaNotEnough = 108,
        Battle_CannotDrawCard_HandsFull = 109,
        Battle_CannotDrawCard_ManaNotEnough = 110,
        Battle_CannotDrawCard_NoNextCard = 111,
        Battle_ActiveSkillIsNull = 112,
        Battle_ActiveSkillIsInCD = 113,
        Battle_SlotHasNPC = 114,
        Battle_SlotHasBuilding = 115,
        Battle_SundryIndexNotExist = 116,
        Battle_SundryIsNotWonder = 117,
        Battle_WonderCannotConstructOrUpgrade = 118,
        Battle_NoEnoughMoneyToConstructWonder = 119,

        /// <summary>
        /// The battle codes are split by subsystem: general battle input uses 100 to 119, then 120
        /// to 129 are skipped, and this block and each later one start on a new ten.
        /// </summary>
        BattlePIA_ErrorState = 130,
        BattlePIA_ErrorPlayer = 131,
        BattlePIA_CannotControlCharacter = 132,

        BattleCard_NoInput = 140,
        BattleCard_NoCaster = 141,
        BattleCard_TargetNotViable = 142,
        BattleCard_DistanceNotViable = 143,
        BattleCard_AlreadyHaveSecret = 144,
        BattleCard_NoCardInSlotDeck = 145,
        BattleCard_CardIsNotInSlotDeck = 146,
        BattleCard_CardIsNotOnTheTopOfTheSlotDeck = 147,
        BattleCard_CallUpGod_NoGodToInvite = 148,

        BattleWonder_WonderNotSuitable = 160,

        /// <summary>
        /// The tutorial codes are 170 to 173, and 174 to 179 stay free before the replay code at
        /// 180.
        /// </summary>
        BattleTutorial_WrongAction = 170,
        BattleTutorial_WrongCard = 171,
        BattleTutorial_WrongDeck = 172,
        BattleTutorial_WrongTarget = 173,

        // replays
        CantFindReplayError = 180,
    }
}
