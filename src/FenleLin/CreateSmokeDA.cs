/*
 * Carries a map position and a trigger event for a smoke effect; it adds no Execute logic of its
 * own beyond DisplayActionBase.
 */
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class CreateSmokeDA : DisplayActionBase
    {
        public CreateSmokeDA(int x, int y, Dorvimex.Game.Utilities.TriggerEvent triggerEvent)
        {
            this.x = x;
            this.y = y;
            this.triggerEvent = triggerEvent;
        }

        public int x;
        public int y;

        public Dorvimex.Game.Utilities.TriggerEvent triggerEvent = Dorvimex.Game.Utilities.TriggerEvent.NONE;
    }
}
