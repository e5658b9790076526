using System.Collections.Generic;

namespace FenleLin
{
    public static class CollectionExtension
    {
        /// <summary>
        /// True when the collection is null (its default) or holds nothing.
        /// </summary>
        public static bool IsDefaultOrEmpty<T>(this ICollection<T> collection)
        {
            // Short-circuits, so Count is never read on null.
            return collection == null || collection.Count == 0;
        }
    }
}
