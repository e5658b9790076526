/*
 * Routes each accepted player action straight into the battle controller's player-input queue
 * through EnqueuePlayerInputAction.
 */
namespace FenleLin
{
    public class LocalPlayerInputHandler : PlayerInputHandlerBase
    {
        public LocalPlayerInputHandler(BattleInputExecutorBase executor) : base(executor)
        {
        }

        public override void HandleAction(PlayerInputActionBase playerAction)
        {
            base.executor.controller.EnqueuePlayerInputAction(playerAction);
        }
    }
}
