/// <summary>
/// What a tutorial action does (TutorialActionData.ExecuteAction).
/// </summary>
public enum ETutorialActionType
{
    SetServerFlag,
    SetServerMultiFlag,
    SetClientFlag,
    SetTempFlag,
    RunSubFunction,
    TutorialCheat,
    InitPlayerPref,
    Battle_ForceAction,
}
