namespace Dorvimex.Core.Photon.Operations
{
    /// <summary>
    /// Operation and event codes of the core protocol.
    /// OperationCode, EOperation, EEvent, PhotonOperationCode, PhotonEventCode and the literal codes of the
    /// operation classes share one numbering: no two operations have the same code, and an event code is
    /// used by one event only (requests/responses and events are separate channels).
    /// Literal codes in use: operations 12, 15-23, 26-29, 35, 41-45, 51, 133; events 0, 4, 5, 6, 25, 26, 110.
    /// </summary>
    public enum OperationCode : byte
    {
        // operations
        VersionCheck = 1,
        /// <summary>
        /// A new operation code must differ from every operation code here and in the literal list
        /// above, and a new event code from every event code. Operations and events may share
        /// numbers, as 37 and 39 do. The byte type limits codes to 0..255.
        /// </summary>
        FailSequence = 2,
        GetChest = 13,
        GetAndOpenChest = 14,
        BindingWithFacebook = 34,
        GetPreviusBindingAccountData = 36,
        StartMatchmaking = 37,          // also the event that starts the matched battle
        CancelStartMatchmaking = 38,
        BattlePlayerInput = 39,         // also the event that carries an input
        ScAck = 40,
        PlayerPassEmoji = 50,
        ResumeGame = 52,
        UpdatePayload = 53,
        SendMailAdmin = 56,
        GooglePlayPurchaseGetToken = 60,
        GooglePlayPurchaseVerify = 61,
        IosPurchaseVerify = 62,

        // events
        ForceLogOut = 70,
        StartBattle = 71,               // FinishBattleEvent
        UpdateChest = 72,
        UpdateMail = 73,
        PlayerLeaveGame = 74,
        PlayerReceiveEmoji = 75,
        PlayerResumeGame = 76,
        ScMessage = 77,
        PhotonClientDisconnect = 120,   // raised by the client itself
        PhotonFailToConnect = 121,      // raised by the client itself
    }
}
