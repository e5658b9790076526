/*
 * Updates the counter on a buff's marker after its turn count drops, then refreshes the info UI
 * and finishes in the same step.
 */
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class BuffTurnCountDownDAHandler : ClientDAHandlerBase<BuffTurnCountDownDA>
    {
        protected override IEnumerator ExecuteDAInternal(BuffTurnCountDownDA cmd, ClientBattleControllerBase controller)
        {
            var battleCharacter = controller.GetCharacter(cmd.playerIndex);
            var player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            switch (cmd.buff.BuffType)
            {
                // A spirit-card marker shows cmd.buff.RoundCount; if no marker is stored, it is
                // skipped without logging.
                case EBuffType.SpiritCard:
                    if (battleCharacter.PossessBuffs.ContainsKey(cmd.buffId))
                    {
                        var possessGod = battleCharacter.PossessBuffs[cmd.buffId] as PossessGodBase;
                        possessGod.SetCountNumSprite(cmd.buff.RoundCount);
                    }
                    break;
                case EBuffType.ControlRelated:
                    break;
                // The time-bomb count comes from the buff stored in the runtime model's
                // buffCarrier under buffId, not from cmd.buff. ControlRelated and unlisted types
                // change nothing.
                case EBuffType.TimeBomb:
                    if (battleCharacter.PossessBuffs.ContainsKey(cmd.buffId))
                    {
                        var bombTimeBuff = (controller.runtimeModel.getPlayer(cmd.playerIndex).buffCarrier.buffDictionary[cmd.buffId] as TimeBombBuff);
                        var possessPSBomb = battleCharacter.PossessBuffs[cmd.buffId] as PossessBombTime;
                        possessPSBomb.SetCountNumSprite(bombTimeBuff.stepCount);
                    }
                    break;
            }
            controller.RefreshInputs(EUIType.Info);
            FinishHandler(cmd);

            yield return null;
        }
    }
}
