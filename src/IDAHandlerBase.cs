using System;
using FenleLin;

/// <summary>
/// A handler plays one kind of display action; it calls OnFinish when the action is over.
/// The controller keeps one instance per action type and runs a Clone of it for every action.
/// </summary>
public interface IDAHandlerBase
{
    void ExecuteDA(DisplayActionBase cmd, BattleController controller, Action<DisplayActionBase> OnFinish);

    /// <summary>
    /// Each action runs on its own clone, so state a handler keeps per action is not shared between
    /// actions.
    /// </summary>
    IDAHandlerBase Clone();
}
