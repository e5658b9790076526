/*
 * Declares an empty MonoBehaviour base and a counter that increments on each read.
 */
using FenleLin;
using UnityEngine;

namespace FenleLin
{
    public class DisplayerBase : MonoBehaviour
    {

    }

    public class Counter  
    {
        private int count = 0;

        public int Count
        {
            get { return count++; }
        }
    }
}
