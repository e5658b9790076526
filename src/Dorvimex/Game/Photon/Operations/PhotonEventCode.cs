using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// The events the client takes: the photon client drops an event whose code is not defined here, and
    /// each event handler registers under the code of its event.
    /// Shares one numbering with OperationCode, EOperation, EEvent, PhotonOperationCode and the literal codes
    /// of the operation classes (see OperationCode); each member is the Code of its event class.
    /// </summary>
    public enum PhotonEventCode : byte
    {
        /// <summary>
        /// Each trailing comment names the event class whose Code must equal the member.
        /// </summary>
        SampleEvent = 0,                                                    // SampleEvent
        SendFriendListEvent = 4,                                            // GetFriendListEvent
        SendAddFriendEvent = 5,                                             // SendAddFriendEvent
        /// <summary>
        /// The acceptance event is handled by ReplyFriendInviteEvent.
        /// </summary>
        PlayerAcceptFriendEvent = 6,                                        // ReplyFriendInviteEvent
        /// <summary>
        /// 25 and 26 must match UpdateUnionDataEvent.Code and ReceiveDonationEvent.Code.
        /// </summary>
        UpdateUnionDataEvent = 25,                                          // UpdateUnionDataEvent
        ReceiveDonationEvent = 26,                                          // ReceiveDonationEvent
        /// <summary>
        /// Members cast from OperationCode follow that enum, so changing it moves these events.
        /// </summary>
        StartMatchmakingEvent = (byte)OperationCode.StartMatchmaking,       // StartMatchmakingEvent
        BattlePlayerInputEvent = (byte)OperationCode.BattlePlayerInput,     // BattlePlayerInputEvent
        /// <summary>
        /// DuplicatePlayerEvent takes the ForceLogOut code and is handled by ForceLogOutEvent.
        /// </summary>
        DuplicatePlayerEvent = (byte)OperationCode.ForceLogOut,             // ForceLogOutEvent
        /// <summary>
        /// FinishBattleEvent reuses the StartBattle code.
        /// </summary>
        FinishBattleEvent = (byte)OperationCode.StartBattle,                // FinishBattleEvent
        GetChestEvent = (byte)OperationCode.UpdateChest,                    // GetChestEvent
        SendMailAdminEvent = (byte)OperationCode.UpdateMail,                // SendMailAdminEvent
        PlayerLeaveGameEvent = (byte)OperationCode.PlayerLeaveGame,         // PlayerLeaveGameEvent
        PassEmoji = (byte)OperationCode.PlayerReceiveEmoji,                 // PlayerPassEmojiEvent
        ResumeGameEvent = (byte)OperationCode.PlayerResumeGame,             // ResumeGameEvent
        SCAckEvent = (byte)OperationCode.ScMessage,                         // SCAckEvent
        UpdateNewMissionEvent = (byte)EEvent.UpdateNewMission,              // UpdateNewMissionEvent
        StartAIvsAIMatchmakingEvent = 110,                                  // StartAIvsAIMatchmakingEvent
        /// <summary>
        /// These two are marked local: the client raises them itself.
        /// </summary>
        ClientDisconnectEvent = (byte)OperationCode.PhotonClientDisconnect, // ClientDisconnectEvent (local)
        ClientFailToConnectEvent = (byte)OperationCode.PhotonFailToConnect, // ClientFailToConnectEvent (local)
    }
}
