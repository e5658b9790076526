/*
 * Root of all buffs. Each buff formats its own description, and name defaults to the runtime class
 * name.
 */
using UnityEngine;

namespace FenleLin
{
    public abstract class BuffBase
    {
        public abstract string GetRealDesc(string desc, PlayerBase player);

        public virtual string name => this.GetType().Name;
    }
}
