/*
 * Wraps a sequence in a read-only list, and tells which automatic dimensions a size method covers;
 * AUTOSIZE counts as both auto-width and auto-length.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace IxnoRel.Primitives
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// A null sequence gives an empty collection instead of throwing, and the elements are
        /// copied into a new list.
        /// </summary>
        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> sequence) =>
            new ReadOnlyCollection<T>(sequence == null ? new List<T>() : new List<T>(sequence));

        public static bool HasAutoWidth(this SizeMethodType sizeMethod)
        {
            if (sizeMethod == SizeMethodType.AUTOWIDTH || sizeMethod == SizeMethodType.AUTOSIZE)
                return true;
            return false;
        }

        public static bool HasAutoLength(this SizeMethodType sizeMethod)
        {
            if (sizeMethod == SizeMethodType.AUTOLENGTH || sizeMethod == SizeMethodType.AUTOSIZE)
                return true;
            return false;
        }
    }
}
