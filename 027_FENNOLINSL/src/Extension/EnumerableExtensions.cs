/*
 * Lazily yields every item of the first sequence, then every item of the second, keeping
 * duplicates and order.
 */
using System.Collections.Generic;

namespace FENNOLIN.SL.Extension
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> Merge<T>(this IEnumerable<T> source1, IEnumerable<T> source2)
        {
            foreach(var item in source1) {
                yield return item;
            }
            foreach(var item in source2) {
                yield return item;
            }
        }
    }
}
