using System.Collections.Generic;
using System.Linq;

namespace FurFight.Framework.Helpers
{
    /// <summary>
    /// Random picks from collections, drawn with UnityEngine.Random.
    /// </summary>
    public static class CollectionExtensions
    {
        public static T SelectRandom<T>(this IEnumerable<T> source)
        {
            List<T> items = source.ToList();
            return items[UnityEngine.Random.Range(0, items.Count)];
        }

        public static T Random<T>(this IEnumerable<T> source)
        {
            return source.SelectRandom();
        }

        /// <summary>
        /// Returns up to count distinct elements in random order.
        /// </summary>
        public static IEnumerable<T> GetRandomElements<T>(this IList<T> source, int count)
        {
            List<T> left = new List<T>(source);
            List<T> picked = new List<T>();

            while (picked.Count < count && left.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, left.Count);
                picked.Add(left[index]);
                left.RemoveAt(index);
            }

            return picked;
        }
    }
}
