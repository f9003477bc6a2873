/*
 * Applies a Where filter only if the condition returns true. The condition runs once, at the call,
 * not when the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Wedding.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<TSource> WhereIf<TSource>(this IEnumerable<TSource> source, Func<bool> condition, Func<TSource, bool> predicate)
        {
            if (!condition())
                return source;

            return source.Where(predicate);
        }
    }
}
