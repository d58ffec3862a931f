// Stand-in for UniLinq, Unity's LINQ: hands on to System.Linq.
using System;
using System.Collections.Generic;

namespace UniLinq
{
    public static class Enumerable
    {
        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate) => System.Linq.Enumerable.Where(source, predicate);

        public static List<T> ToList<T>(this IEnumerable<T> source) => System.Linq.Enumerable.ToList(source);
    }
}
