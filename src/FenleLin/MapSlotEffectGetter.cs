/*
 * Builds, once, a table holding one instance of every concrete slot effect class found by
 * reflection, keyed by its class, so callers can look up an effect prototype by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FenleLin
{
    /// <summary>
    /// One prototype of every slot effect that can be painted on a map, by its type.
    /// </summary>
    public class MapSlotEffectGetter
    {
        private static MapSlotEffectGetter mInstance;
        public static MapSlotEffectGetter Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new MapSlotEffectGetter();
                }
                return mInstance;
            }
        }

        public Dictionary<Type, MapSlotEffectBase> mapTypeEffectsTable;

        public MapSlotEffectGetter()
        {
            mapTypeEffectsTable = new Dictionary<Type, MapSlotEffectBase>();

            // Only concrete classes that derive from MapSlotEffectBase, sit in the assembly that
            // declares it and have a public parameterless constructor are kept. A class without
            // such a constructor is left out of the table instead of making Activator fail.
            IEnumerable<Type> effectTypes = Assembly.GetAssembly(typeof(MapSlotEffectBase)).GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && typeof(MapSlotEffectBase).IsAssignableFrom(t)
                            && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.Name);

            foreach (Type t in effectTypes)
            {
                mapTypeEffectsTable.Add(t, (MapSlotEffectBase)Activator.CreateInstance(t));
            }
        }
    }
}
