/*
 * Dice buff marker that shows two numbers: the dice step value and the number of turns it still
 * lasts. BuffTurnCountDown lowers the turn count. At zero it either removes the marker or moves on
 * to the next run of equal values in the supplied buff list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PossessDiceStep : PossessBehaviorBase
{
    public SpriteRenderer turnCount;
    private int turnNumber;

    /// <summary>
    /// Unlike the base class, this uses step-dice number art and logs nothing when the sprite is
    /// missing.
    /// </summary>
    public override void SetCountNumSprite(int num)
    {
        countNumber = num;
        if (countNumberSprite != null)
        {
            var numberSprite = StaticDataGetter.LoadDiceNum_Step(num);
            countNumberSprite.sprite = numberSprite;
            countNumberSprite.size = Vector2.one;
        }
    }

    public void SetTurnCountSprite(int num)
    {
        turnNumber = num;
        if (turnCount != null)
        {
            var numberSprite = StaticDataGetter.LoadNumber_Green(num);
            turnCount.sprite = numberSprite;
            turnCount.size = Vector2.one;
        }
        else
        {
            Debug.LogError("TurnCount on Dice Not Set To Possess Object!!");
        }
    }

    /// <summary>
    /// Dice Buff Turn Count -1
    /// </summary>
    public void BuffTurnCountDown(List<int> diceBuffValues = null)
    {
        // turnNumber is updated inside SetTurnCountSprite, so the check below sees the lowered
        // value; a count that starts at 0 becomes -1 and skips the block.
        SetTurnCountSprite(turnNumber - 1);
        if (turnNumber == 0)
        {
            if(diceBuffValues == null)
            {
                RemoveGameObj();
                return;
            }
            if (diceBuffValues.Count == 0)
            {
                RemoveGameObj();
            }
            else if(diceBuffValues.Count > 0)
            {
                // Counts how many leading entries share the first value; e.g. 4, 4, 6 shows step 4
                // for 2 turns.
                int diceBuffTurn = 1;
                for (int i = 1; i < diceBuffValues.Count; i++)
                {
                    if (diceBuffValues[0] == diceBuffValues[i])
                    {
                        diceBuffTurn++;
                    }
                    else
                        break;
                }
                SetCountNumSprite(diceBuffValues[0]);
                SetTurnCountSprite(diceBuffTurn);
            }
        }
    }

    public void SetTurnNumberDirection(bool isFlip)
    {
        if (turnCount != null)
        {
            if (isFlip)
            {
                turnCount.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                turnCount.transform.transform.localRotation = Quaternion.identity;
            }
        }
    }

    /// <summary>
    /// Clear Buff Queue
    /// </summary>
    public void ClearBuffQueue()
    {
        RemoveGameObj();
    }
}
