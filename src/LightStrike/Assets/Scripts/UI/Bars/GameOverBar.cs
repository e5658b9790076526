using Dorvimex.Core.Managers;
using Dorvimex.Game;
using Dorvimex.Game.Battle;
using Dorvimex.Game.EntityData;
using Dorvimex.SevenSouls.Protocol.Parameters;
using UnityEngine;
using UnityEngine.UI;

public class GameOverBar : UIBarBase {
    public override void OnShowAnimationOver() {
        base.OnShowAnimationOver();
    }
}
