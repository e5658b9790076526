/*
 * Extension helpers on EDirection. One turns a direction's underlying value into grid offsets, and
 * the others map the four cardinal directions to their opposite and to quarter turns. In the
 * mapping methods, any value other than Up, Down, Left or Right falls through to Middle.
 */
namespace FenleLin
{
    public static class EDirectionExtension 
    {
        /// <summary>
        /// Get the aset of offset on Map directed by EDirection
        /// </summary>
        /// <param name="x">output(-1 = left, 0 = middle, 1 = right)</param>
        /// <param name="y">output(-1 = down, 0 = middle, 1 = up)</param>
        public static void GetOffset(this EDirection direction, out int x, out int y)
        {
            // The underlying value holds the two offsets as decimal digits, each shifted by 2. A
            // value of 23 gives x = 3 - 2 = 1 and y = 2 - 2 = 0. A value outside that layout, such
            // as 5, gives offsets beyond -1..1 (x = 3, y = -2).
            int index = ((int)direction);
            x = (index % 10) - 2;
            y = (index / 10) - 2;
        }

        public static EDirection GetOppositeDirection(this EDirection direction)
        {
            if (direction == EDirection.Up) 
            {
                return EDirection.Down;
            }
            else if (direction == EDirection.Down) 
            {
                return EDirection.Up;
            }
            else if(direction == EDirection.Right) 
            {
                return EDirection.Left;
            }
            else if (direction == EDirection.Left) 
            {
                return EDirection.Right;
            }
            return EDirection.Middle;
        }

        /// <summary>
        /// Turns a quarter clockwise: Up to Right, Right to Down, Down to Left, Left to Up.
        /// </summary>
        public static EDirection GetRightHandSideDirection(this EDirection direction)
        {
            if (direction == EDirection.Up) 
            {
                return EDirection.Right;
            }
            else if (direction == EDirection.Down) 
            {
                return EDirection.Left;
            }
            else if (direction == EDirection.Right) 
            {
                return EDirection.Down;
            }
            else if (direction == EDirection.Left) 
            {
                return EDirection.Up;
            }
            return EDirection.Middle;
        }

        /// <summary>
        /// Reverses GetRightHandSideDirection, so applying one after the other returns the starting
        /// cardinal direction.
        /// </summary>
        public static EDirection GetLeftHandSideDirection(this EDirection direction)
        {
            if (direction == EDirection.Up) 
            {
                return EDirection.Left;
            }
            else if (direction == EDirection.Down) 
            {
                return EDirection.Right;
            }
            else if (direction == EDirection.Right) 
            {
                return EDirection.Up;
            }
            else if (direction == EDirection.Left) 
            {
                return EDirection.Down;
            }
            return EDirection.Middle;
        }

        /// <summary>
        /// Returns a fixed enum value and takes no input; unlike the other helpers, this is not an
        /// extension method.
        /// </summary>
        public static EDirection GetClockwiseDirection()
        {
            return EDirection.Clockwise;
        }

        public static EDirection GetCounterclockwiseDirection()
        {
            return EDirection.Counterclockwise;
        }
    }
}
