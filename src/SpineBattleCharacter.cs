/*
 * Billboarded battle character. On turn start and end it moves its mesh between the active and
 * inactive sorting layers and between the Outline and Player object layers, and switches the
 * player icon camera to match. SetRotation turns a facing into a billboard flip and passes that
 * flip on to buff markers, the dice marker and the HP bar. RefreshPossessObject rebuilds buff
 * markers from the player's buff dictionary and dice buff queue. It asks DisplayerHandler to spawn
 * the assets and finishes setup in callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpineBattleCharacter : BattleCharacter
{
    public SpineBillboard spineBillboard;

    private MeshRenderer mMeshRenderer;

    /// <summary>
    /// Looked up lazily from the animator's GameObject and cached; while no animator is set it
    /// stays null and is retried on later reads.
    /// </summary>
    public MeshRenderer meshRenderer
    {
        get
        {
            if (mMeshRenderer == null && animator != null)
            {
                mMeshRenderer = animator.GetComponent<MeshRenderer>();
            }

            return mMeshRenderer;
        }
    }

    public override void TurnStart()
    {
        // Without a mesh the whole turn change is skipped, including base.TurnStart.
        if (meshRenderer == null) return;
        base.TurnStart();
        
        meshRenderer.sortingLayerName = SortingLayerNames.ActivePlayer.ToString();

        meshRenderer.gameObject.layer = LayerMask.NameToLayer("Outline");
        FenleLin.DisplayerHandler.Instance.SetPlayerIconCamera(playerBaseData.playerIndex, "Outline");
    }

    public override void TurnEnd()
    {
        if (meshRenderer == null) return;
        base.TurnEnd();

        meshRenderer.sortingLayerName = SortingLayerNames.InactivePlayer.ToString();
        meshRenderer.gameObject.layer = LayerMask.NameToLayer("Player");
        FenleLin.DisplayerHandler.Instance.SetPlayerIconCamera(playerBaseData.playerIndex, "Player");
    }

    /// <summary>
    /// Right, Up and Middle flip the billboard, while Left and Down unflip it. Any other direction
    /// keeps the previous flip, and that flip is still pushed to the markers below.
    /// </summary>
    public override void SetRotation(FenleLin.EDirection direction)
    {
        if (direction == FenleLin.EDirection.Right ||
            direction == FenleLin.EDirection.Up ||
            direction == FenleLin.EDirection.Middle)
        {
            if (spineBillboard != null)
                spineBillboard.isFlip = true;
        }
        else if (direction == FenleLin.EDirection.Left ||
            direction == FenleLin.EDirection.Down)
        {
            if (spineBillboard != null)
                spineBillboard.isFlip = false;
        }

        foreach (var item in PossessBuffs.Values)
        {
            item.SetCountNumberDirection(spineBillboard.isFlip);
        }

        if (diceStep != null)
        {
            diceStep.SetTurnNumberDirection(spineBillboard.isFlip);
        }

        if (hpBar != null)
        {
            hpBar.SetSelfDirection(spineBillboard.isFlip);
        }

        SetArrowRotation(direction);
    }

    public override void EnterBattle(FenleLin.StartPointData pos)
    {
        base.EnterBattle(pos);
    }

    public override void RefreshPossessObject()
    {
        base.RefreshPossessObject();

        // Each buff kind is handled by its own branch, and buffs of other kinds are skipped.
        foreach (var kvp in playerBaseData.buffCarrier.buffDictionary)
        {
            // Unlike the bomb and JohnJoe branches, this one does not remove an existing god
            // marker before ShowPossessGod is called.
            if (kvp.Value.BuffType == FenleLin.EBuffType.SpiritCard && Dorvimex.Game.Utilities.GameDefinitions.Instance.SHOW_POSSESS_BUFF)
            {
                var godBuff = (FenleLin.GodBuffBase)kvp.Value;
                string godAssetsPath = string.Format("PossessGod{0}", godBuff.godKey.ToString());
                // Runs after the marker is shown and finds it in PossessBuffs by the buff key; if
                // nothing is stored under that key by then, it only logs an error.
                System.Action showActCallback = () =>
                {
                    if (PossessBuffs.ContainsKey(kvp.Key))
                    {
                        var godPossessObj = (PossessGodBase)PossessBuffs[kvp.Key];
                        godPossessObj.SetCountNumberDirection(spineBillboard.isFlip);
                        godPossessObj.SetCountNumSprite(kvp.Value.RoundCount);
                        SetPossessGodOrder();
                    }
                    else
                    {
                        Dorvimex.Core.Libraries.DorvimexLogger.LogError("add buff error");
                    }
                };
                FenleLin.DisplayerHandler.Instance.ShowPossessGod(godAssetsPath, this, kvp.Key, null, showActCallback);
            }
            //time bomb
            else if ((kvp.Value.BuffType == FenleLin.EBuffType.TimeBomb ||
                kvp.Value.BuffType == FenleLin.EBuffType.FatigueBomb) &&
                Dorvimex.Game.Utilities.GameDefinitions.Instance.SHOW_POSSESS_BUFF)
            {
                // An existing marker for the same key is destroyed and dropped from PossessBuffs
                // so that a fresh one replaces it.
                if (PossessBuffs.ContainsKey(kvp.Key))
                {
                    ((PossessBombTime)PossessBuffs[kvp.Key]).RemoveGameObj();
                    PossessBuffs.Remove(kvp.Key);
                }
                // Only TimeBomb carries a step count, so a FatigueBomb marker shows 0.
                int num = 0;
                if(kvp.Value.BuffType == FenleLin.EBuffType.TimeBomb)
                {
                    num = ((FenleLin.TimeBombBuff)kvp.Value).stepCount;
                }
                // The buff type name, TimeBomb or FatigueBomb, doubles as the asset path.
                string timeAssetsPath = kvp.Value.BuffType.ToString();
                System.Action showActCallback = () =>
                {
                    if (PossessBuffs.ContainsKey(kvp.Key))
                    {
                        var bombTimePossessObj = (PossessBombTime)PossessBuffs[kvp.Key];
                        bombTimePossessObj.SetCountNumberDirection(spineBillboard.isFlip);
                        bombTimePossessObj.SetCountNumSprite(num);
                    }
                    else
                    {
                        Dorvimex.Core.Libraries.DorvimexLogger.LogError("add buff error");
                    }
                };
                FenleLin.DisplayerHandler.Instance.ShowPossessNoAnimObj(timeAssetsPath, this, kvp.Key, null, showActCallback);
            }
            else if (kvp.Value.BuffType == FenleLin.EBuffType.JohnJoe)
            {
                if (PossessBuffs.ContainsKey(kvp.Key))
                {
                    ((PossessJohnJoe)PossessBuffs[kvp.Key]).RemoveGameObj();
                    PossessBuffs.Remove(kvp.Key);
                }
                string johnJoeAssetPath = kvp.Value.BuffType.ToString();
                // JohnJoe markers need no number setup, so no callback is passed.
                FenleLin.DisplayerHandler.Instance.ShowPossessNoAnimObj(johnJoeAssetPath, this, kvp.Key, null, null);
            }
        }

        //dice buff
        if (playerBaseData.diceBuffQueue.Count > 0 && Dorvimex.Game.Utilities.GameDefinitions.Instance.SHOW_POSSESS_DICESTEP)
        {
            string diceAssetsPath = string.Format("DiceStep");
            //Show number on dice obj
            int diceBuffTurn = 1;
            for (int i = 1; i < playerBaseData.diceBuffQueue.Count; i++)
            {
                if (playerBaseData.diceBuffQueue.ToArray()[0].diceValue == playerBaseData.diceBuffQueue.ToArray()[i].diceValue)
                {
                    diceBuffTurn++;
                }
                else
                    break;
            }
            // The turn count is fixed when the callback is built, but the queue's front value is
            // read when the callback runs.
            System.Action showActCallback = () =>
            {
                if (diceStep != null)
                {
                    diceStep.SetTurnNumberDirection(spineBillboard.isFlip);
                    diceStep.SetCountNumSprite(playerBaseData.diceBuffQueue.ToArray()[0].diceValue);
                    diceStep.SetTurnCountSprite(diceBuffTurn);
                }
                else
                {
                    Dorvimex.Core.Libraries.DorvimexLogger.LogError("add buff error");
                }
            };
            // An existing dice marker is updated directly; otherwise one is spawned under the
            // fixed key 99 and set up by the callback.
            if (diceStep != null)
            {
                showActCallback();
            }
            else
            {
                FenleLin.DisplayerHandler.Instance.ShowPossessNoAnimObj(diceAssetsPath, this, 99, null, showActCallback);
            }
        }
    }
}
