/*
 * Reading Count returns the current value and then increments it (0, 1, 2…). Copy keeps the
 * position.
 */
namespace FenleLin
{
    public class BuffCounter
    {
        private int count;
        public int Count => count++;

        public BuffCounter()
        {
        }

        public BuffCounter Copy()
        {
            return new BuffCounter() { count = this.count };
        }
    }
}
