using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalsaLix.Common.Model;

namespace CalsaLix.Common
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Calls the action for every item, right away.
        /// </summary>
        public static void Run<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Any() that gives false for null.
        /// </summary>
        public static bool SafeAny<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }

        /// <summary>
        /// The items that are a T; all others are dropped.
        /// </summary>
        public static IEnumerable<T> CastOrDrop<T>(this IEnumerable source)
        {
            return source.OfType<T>();
        }

        public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                queue.Enqueue(item);
            }
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>
        /// One more than the highest id; 1 for an empty sequence.
        /// </summary>
        public static int NextId<T>(this IEnumerable<T> source) where T : IHasId
        {
            return source.Any() ? source.Max(item => item.Id) + 1 : 1;
        }

        public static bool IsOneOf<T>(this T value, params T[] candidates)
        {
            return candidates.Contains(value);
        }
    }
}
