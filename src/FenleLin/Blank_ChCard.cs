/*
 * A character skill that does nothing: using it yields no display actions, not even the base
 * cut-in.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine;


namespace FenleLin
{

    public class Blank_ChCard : CharacterActiveSkillCardBase
    {
        public Blank_ChCard() : base()
        {

        }
        public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            // Returns null without calling the base, so no skill-use or cut-in action is created.
            return null;
        }

    }
}
