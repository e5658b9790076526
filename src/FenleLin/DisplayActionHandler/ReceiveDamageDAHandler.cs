/*
 * Shows a damage or heal hit on a player. On a killing hit it first, once per input panel, hides
 * the panel and cut-in, zooms the camera onto the victim and slows game time. Then, if the action
 * asks for it, it shows the signed amount and a hurt or happy animation. After that it refreshes
 * the info UI, runs sub actions, updates the HP bar and plays an effect sized by the amount,
 * restoring normal time after a killing hit.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using UnityEngine;
using FenleLin;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using System.Diagnostics;

namespace FenleLin.DisplayActionHandler
{
    public class ReceiveDamageDAHandler : ClientDAHandlerBase<ReceiveDamageDA>
    {
        private const float ZOOMIN = 0.6f;

        public ReceiveDamageDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(ReceiveDamageDA cmd, ClientBattleControllerBase controller)
        {
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            BattleCharacter character = controller.GetCharacter(player.playerIndex);
            if (player == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }
            if (cmd.isDeath)
            {
                BattleInputPanel1 panel1 = OverlapUIManager.Instance.GetPanel<BattleInputPanel1>(EUIPanelType.Panel);
                // hasPlayedEnd lives on the shared panel, so the death presentation plays only
                // once even if several killing hits arrive.
                if (!panel1.hasPlayedEnd)
                {
                    panel1.hasPlayedEnd = true;
                    OverlapUIManager.Instance.HideCutIn<NewCutInPanel>();
                    bool isAnimOver = false;
                    panel1.Anim_HidePanel(() =>
                    {
                        isAnimOver = true;
                    });
                    Stopwatch stopwatch = Stopwatch.StartNew();
                    // Waits for the hide animation but gives up after 2000 ms. Stopwatch measures
                    // real time, so this limit ignores Time.timeScale.
                    while (stopwatch.ElapsedMilliseconds < 2000 && !isAnimOver)
                    {
                        yield return null;
                    }
                    stopwatch.Stop();
                    CameraManipulation deathCam = controller.battleCamera.GetComponent<CameraManipulation>();
                    deathCam.InitCameras(controller.battleCamera);
                    deathCam.StartCameraAnimation(controller.battleCamera.orthographicSize * ZOOMIN, character.transform.position);
                    yield return new WaitForSeconds(deathCam.GetAnimationTime());
                    // Time runs at 0.3 until it is restored at the end of this method. Scaled
                    // waits slow down too: the 0.4 second WaitForSeconds below takes about 1.33
                    // real seconds.
                    Time.timeScale = 0.3f;
                }
            }

            yield return null;
            if (cmd.shouldShowAnimation)
            {
                UnityEngine.Debug.LogError(string.Format("{5}:Player-{0} {1} {2} life => {3} life {4}", cmd.playerIndex, cmd.damage.damageType, cmd.damage.originValue, player.currentLife, cmd.finalDamage.getFinalValue(),player.modelType.ToString()));
                // A heal shows "+" in heal colour; every other type shows "-" in hurt colour.
                // Normal and reflected damage play the hurt animation, heal plays the happy one,
                // and other types play none.
                string sign = cmd.damage.damageType == EDamageType.Heal ? "+" : "-";
                EWordType color = cmd.damage.damageType == EDamageType.Heal ? EWordType.Heal : EWordType.Hurt; 
                DisplayerHandler.Instance.ShowValue(player.playerIndex, sign + cmd.finalDamage.getFinalValue(), 1.3f, character.headPos.transform.position, color);
                switch (cmd.damage.damageType)
                {
                    case EDamageType.NormalDamage:
                    case EDamageType.ReflectDamage:
                        character.SetAnimHurt();
                        break;
                    case EDamageType.Heal:
                        character.SetAnimHappy();
                        break;
                }
                yield return new WaitForSeconds(0.4f); // just for delay for sync display effect
            }

            controller.RefreshInputs(EUIType.Info);
            // FinishHandler runs inside the sub action callback. The HP bar, effect and time
            // restore below run in this frame either way, so with no sub actions the finish is
            // reported before them.
            ExecuteAllSubDA(() =>
            {
                FinishHandler(cmd);
            });
            DisplayerHandler.Instance.SetPlayerHPBar(player);
            // The effect plays only when the player stands on a slot, and its size comes from the
            // final value, heals included. With thresholds of 10 and 50, a value of 5 picks small,
            // 30 picks middle and 50 picks big.
            if(player.currentSlot != null)
            {
                //Choose Right damage effect to show
                if (cmd.finalDamage.getFinalValue() < GameDefinitions.Instance.DAMAGE_EFFECT_SMALL)
                {
                    DisplayerHandler.Instance.SetEffect(TriggerEvent.MoneyChange_Small, new Vector2(player.currentSlot.x, player.currentSlot.y));
                }
                else if (cmd.finalDamage.getFinalValue() >= GameDefinitions.Instance.DAMAGE_EFFECT_SMALL && cmd.finalDamage.getFinalValue() < GameDefinitions.Instance.DAMAGE_EFFECT_MIDDLE)
                {
                    DisplayerHandler.Instance.SetEffect(TriggerEvent.MoneyChange_Middle, new Vector2(player.currentSlot.x, player.currentSlot.y));
                }
                else
                {
                    DisplayerHandler.Instance.SetEffect(TriggerEvent.MoneyChange_Big, new Vector2(player.currentSlot.x, player.currentSlot.y));
                }
            }
            if (cmd.isDeath)
            {
                // Time is restored on every killing hit, including one whose death presentation
                // was skipped because hasPlayedEnd was already set.
                Time.timeScale = 1;
            }
        }
    }
}
