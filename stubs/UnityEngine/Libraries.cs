// Stand-ins for two libraries that Unity projects ship: the standard assets' Blur image effect
// (UnityStandardAssets.ImageEffects, which blurs nothing here: the renderer is not rebuilt) and
// UniLinq, Unity's LINQ, which forwards to System.Linq.
using System;
using System.Collections.Generic;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : UnityEngine.MonoBehaviour
    {
        public float blurSpread = 0.6f;
    }
}

namespace UniLinq
{
    public static class Enumerable
    {
        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return System.Linq.Enumerable.Where(source, predicate);
        }

        public static T[] ToArray<T>(this IEnumerable<T> source) { return System.Linq.Enumerable.ToArray(source); }

        public static IEnumerable<T> OrderByDescending<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return System.Linq.Enumerable.OrderByDescending(source, keySelector);
        }

        public static Dictionary<TKey, TValue> ToDictionary<T, TKey, TValue>(this IEnumerable<T> source, Func<T, TKey> keySelector, Func<T, TValue> valueSelector)
        {
            return System.Linq.Enumerable.ToDictionary(source, keySelector, valueSelector);
        }
    }
}
