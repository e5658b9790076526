/*
 * Abstract generic base for display-action handlers: subclasses implement ExecuteDA, and Clone
 * returns a shallow member-wise copy of the handler.
 */
using System;
using FenleLin;
public abstract class DAHandlerBase<T, U> : IDAHandlerBase where T : DisplayActionBase where U : BattleController
{
    public abstract void ExecuteDA(DisplayActionBase cmd, BattleController controller, Action<DisplayActionBase> OnFinish);

    public IDAHandlerBase Clone()
    {
        return (IDAHandlerBase)this.MemberwiseClone();
    }
}
