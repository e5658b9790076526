using UnityEngine;

// Reads the dice: the faces of the dice model, numbered like the pips they show by default
// (see the default face values of CreateDiceFromValue_FlipVer), and 1..6 like the numbers
// at the end of the roll animation clip names.
public class GetDiceValue : MonoBehaviour
{
    /// <summary>
    /// Values run 1..6 with no 0 face, so they line up with the 1..6 in the animation clip names.
    /// </summary>
    public enum DiceFace
    {
        Front = 1,
        Top = 2,
        Left = 3,
        Right = 4,
        Bottom = 5,
        Back = 6,
    }
}
