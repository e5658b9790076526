namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Operation codes of the game operations.
    /// Shares one numbering with OperationCode, EEvent, PhotonOperationCode, PhotonEventCode and the
    /// literal codes of the operation classes (see OperationCode).
    /// </summary>
    public enum EOperation : byte
    {
        /// <summary>
        /// Several PhotonOperationCode members are cast from these values, so changing one changes
        /// the code sent on the wire.
        /// </summary>
        Register = 3,
        LogIn = 7,
        LogOut = 8,
        GetAllPlayerData = 9,
        CheatGetAllPlayerData = 10,
        GetLoginPlayers = 11,
        SetPlayerFlag = 24,
        ChangePlayerName = 30,
        ChangePlayerPortrait = 31,
        ChangePlayerSelfIntroduction = 32,
        SetPlayerMultiFlag = 33,
        CreateUnion = 46,
        DeterminePendingUnionMember = 47,
        AskForCard = 48,
        DonateCard = 49,
        GetListReplay = 54,
        GetReplayDetail = 55,
        TutorialCheat = 57,

        // tests and cheats
        Test_Battle = 90,
        Test_DayPass = 91,
        Test_HourPass = 92,
        Test_RevertToStart = 93,
        Test_SendSomeMail = 94,
        Sample = 100,
    }
}
