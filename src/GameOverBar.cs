/*
 * Bar whose show-animation hook adds nothing to the base behavior.
 */
using Dorvimex.Game;
using Dorvimex.Game.EntityData;
using UnityEngine;
using UnityEngine.UI;

public class GameOverBar : UIBarBase {
    public override void OnShowAnimationOver() {
        base.OnShowAnimationOver();
    }
}
