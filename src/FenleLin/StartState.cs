/*
 * Initial input state with dice and skill cards disabled and card drags ignored; the first
 * OnWaitingAction switches the panel to ActionState.
 */
using Dorvimex.Game.Utilities;
using UnityEngine;
namespace FenleLin
{
    public class StartState : BattleInputPanel1StateBase
    {
        public StartState(BattleInputPanel1 Panel) : base(Panel)
        {
            Panel.SetDice(false);
            Panel.SetSkillCard(false);
        }

        public override void OnWaitingAction()
        {
            Panel.SetState(new ActionState(Panel));
        }

        public override void BeginDragging(BattleCard1 cardBeh)
        {

        }

        public override void Dragging(BattleCard1 cardBeh)
        {

        }

        public override void EndDragging(BattleCard1 cardBeh)
        {

        }
    }
}
