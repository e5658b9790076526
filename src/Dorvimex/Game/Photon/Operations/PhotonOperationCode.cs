/*
 * Lists, by group, the operation codes the client handles responses for. Most members take a value
 * from OperationCode or EOperation through a byte cast. The cast is required because an enum
 * member does not convert to another enum's type implicitly. The remaining members are literals
 * that appear only here.
 */
using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// The operations the client takes responses of: the photon client drops a response whose code is not
    /// defined here, and each response handler registers under the code of its operation.
    /// Shares one numbering with OperationCode, EOperation, EEvent, PhotonEventCode and the literal codes
    /// of the operation classes (see OperationCode); each member is the Code of its request and response.
    /// </summary>
    public enum PhotonOperationCode : byte
    {
        // account
        VersionCheckOperation = (byte)OperationCode.VersionCheck,
        FailSequenceOperation = (byte)OperationCode.FailSequence,
        /// <summary>
        /// The account codes come from EOperation, so changing a value there moves the response
        /// code here as well.
        /// </summary>
        RegisterOperation = (byte)EOperation.Register,
        LogInOperation = (byte)EOperation.LogIn,
        LogOutOperation = (byte)EOperation.LogOut,
        GetAllDataOperation = (byte)EOperation.GetAllPlayerData,
        CheatGetAllPlayerDataOperation = (byte)EOperation.CheatGetAllPlayerData,
        GetLoginPlayersOperation = (byte)EOperation.GetLoginPlayers,
        BindingWithFacebookOperation = (byte)OperationCode.BindingWithFacebook,
        GetPreviusBindingAccountDataOperation = (byte)OperationCode.GetPreviusBindingAccountData,

        // profile
        SetPlayerFlagOperation = (byte)EOperation.SetPlayerFlag,
        SetPlayerMultiFlagOperation = (byte)EOperation.SetPlayerMultiFlag,
        ChangePlayerNameOperation = (byte)EOperation.ChangePlayerName,
        ChangePlayerPortraitOperation = (byte)EOperation.ChangePlayerPortrait,
        ChangePlayerSelfIntroductionOperation = (byte)EOperation.ChangePlayerSelfIntroduction,

        // chests
        OpenChestOperation = 12,
        GetChestOperation = (byte)OperationCode.GetChest,
        GetAndOpenChestOperation = (byte)OperationCode.GetAndOpenChest,
        ChestStartCountDownOperation = 18,
        OpenChestByDiamondOperation = 21,
        FinishOpenChestOperation = 29,

        // cards and decks
        LevelUpCardOperation = 15,
        ModifyDeckOperation = 16,
        CancelNewCardFlagOperation = 17,
        DeleteDeckOperation = 35,

        // friends
        SendAddFriendOperation = 19,
        GetFriendListOperation = 20,
        ReplyFriendInviteOperation = 22,
        DeleteFriendOperation = 23,

        // mail
        ReadNewMailOperation = 26,
        DeleteMailOperation = 27,
        ObtainMailAllRewardOperation = 28,
        SendMailAdminOperation = (byte)OperationCode.SendMailAdmin,
        /// <summary>
        /// 133 is the only literal above the test range. With byte as the underlying type, every
        /// code here must stay within 0 to 255.
        /// </summary>
        UserSendMailToAdminOperation = 133,

        // missions
        CompletePointMissionOperation = 41,
        CompleteNormalMissionOperation = 42,
        CompleteDailyFreeMissionOperation = 43,
        RenewNormalMissionOperation = 44,
        CancelNewMissionFlagOperation = 45,

        // union
        CreateUnionOperation = (byte)EOperation.CreateUnion,
        DeterminePendingUnionMemberOperation = (byte)EOperation.DeterminePendingUnionMember,
        AskForCardOperation = (byte)EOperation.AskForCard,
        DonateCardOperation = (byte)EOperation.DonateCard,
        SendJoinUnionOperation = 51,

        // matchmaking and online battle
        StartMatchmakingOperation = (byte)OperationCode.StartMatchmaking,
        CancelMatchmakingOperation = (byte)OperationCode.CancelStartMatchmaking,
        BattlePlayerInputOperation = (byte)OperationCode.BattlePlayerInput,
        ScAckOperation = (byte)OperationCode.ScAck,
        PassEmojiOperation = (byte)OperationCode.PlayerPassEmoji,
        ResumeGameOperation = (byte)OperationCode.ResumeGame,
        UpdatePayloadOperation = (byte)OperationCode.UpdatePayload,

        // replays
        GetListReplayOperation = (byte)EOperation.GetListReplay,
        GetReplayDetailOperation = (byte)EOperation.GetReplayDetail,

        // purchases
        GooglePlayPurchaseGetTokenOperation = (byte)OperationCode.GooglePlayPurchaseGetToken,
        GooglePlayPurchaseVerifyOperation = (byte)OperationCode.GooglePlayPurchaseVerify,
        IosPurchaseVerifyOperation = (byte)OperationCode.IosPurchaseVerify,

        // tutorial, tests and cheats
        TutorialCheatOperation = (byte)EOperation.TutorialCheat,
        Test_BattleOperation = (byte)EOperation.Test_Battle,
        Test_DayPassOperation = (byte)EOperation.Test_DayPass,
        Test_HourPassOperation = (byte)EOperation.Test_HourPass,
        Test_RevertToStartOperation = (byte)EOperation.Test_RevertToStart,
        Test_SendSomeMailOperation = (byte)EOperation.Test_SendSomeMail,
        SampleOperation = (byte)EOperation.Sample,
    }
}
