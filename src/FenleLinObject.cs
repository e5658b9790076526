/*
 * Base for objects on the battle grid. It converts grid slots into local positions and maps
 * FenleLin.EDirection facings to turns about the Y axis. Both setters are virtual, so derived
 * classes can replace them while still reusing GetRotation.
 */
using UnityEngine;

public class FenleLinObject : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Sets the local position, so the slot position is relative to the parent transform.
    /// </summary>
    public virtual void SetToFenleLinPosition(int x, int y)
    {
        this.gameObject.transform.localPosition = BattleDisplayUtilities.getPositionByGridSlot(x, y);
    }

    public virtual void SetRotation(FenleLin.EDirection direction)
    {
        this.gameObject.transform.localRotation = GetRotation(direction);
    }

    /// <summary>
    /// Middle and Up both give 0 degrees, while Right, Down and Left give 90, 180 and 270 degrees
    /// about Y. Any other value falls through to no rotation.
    /// </summary>
    public Quaternion GetRotation(FenleLin.EDirection direction)
    {
        if (direction == FenleLin.EDirection.Middle)
        {
            return Quaternion.Euler(0, 0, 0);
        }
        else if (direction == FenleLin.EDirection.Up)
        {
            return Quaternion.Euler(0, 0, 0);
        }
        else if (direction == FenleLin.EDirection.Right)
        {
            return Quaternion.Euler(0, 90, 0);
        }
        else if (direction == FenleLin.EDirection.Down)
        {
            return Quaternion.Euler(0, 180, 0);
        }
        else if (direction == FenleLin.EDirection.Left)
        {
            return Quaternion.Euler(0, 270, 0);
        }
        return Quaternion.Euler(0, 0, 0);
    }
}
