/*
 * Character UI that mirrors itself with a 180-degree turn about Y when flipped, and resets to no
 * rotation otherwise.
 */
using UnityEngine;

public class PossessUI_Base : FenleLinObject
{
    public void SetSelfDirection(bool isFlip)
    {
        if (isFlip)
        {
            transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.transform.localRotation = Quaternion.identity;
        }
    }
}
