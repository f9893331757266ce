using System;
using System.Collections.Generic;
using System.Linq;


namespace ValvoLio.Helpers
{
    /// <summary>
    /// 
    /// Takeの拡張定義
    /// 
    /// </summary>
    public static class Takehelp
    {
        /// <summary>
        /// 
        /// 指定したリストから、末尾にある指定数の要素を取得
        /// 
        /// </summary>
        public static IEnumerable<TSource> TakeLast<TSource>(
            this IEnumerable<TSource> source,
            int count)
        {
            // Because this is an iterator, these checks run only when enumeration begins, not at
            // the call. An empty source throws rather than yielding nothing, and each Count() may
            // walk the whole source again.
            if (source.Count() <= 0)
            {
                throw (new InvalidOperationException("Empty sequence"));
            }
            else if (count <= 0 ||
                source.Count() < count)
            {
                throw (new InvalidOperationException("Invalid parameters value"));
            }

            int totalCount = source.Count();
            using (var enumerator = source.GetEnumerator())
            {
                for (int index = 0; index < totalCount; ++index)
                {
                    enumerator.MoveNext();

                    // Yields only the last count items. For example, 5 items with count 2 yields
                    // indices 3 and 4.
                    if (index >= (totalCount - count))
                    {
                        yield return enumerator.Current;
                    }
                }
            }
        }



        /// <summary>
        /// 
        /// 指定したリストから、特定の番目の要素から指定数の要素を取得
        /// 
        /// </summary>
        public static IEnumerable<TSource> TakeRange<TSource>(
            this IEnumerable<TSource> source,
            int start,
            int count)
        {
            // Start must lie inside the source. Count may run past the end.
            if (source.Count() <= 0)
            {
                throw (new InvalidOperationException("Empty sequence"));
            }
            else if ((start < 0 ||
                start >= source.Count()) ||
                count <= 0)
            {
                throw (new InvalidOperationException("Invalid parameters value"));
            }

            int totalCount = source.Count();
            using (var enumerator = source.GetEnumerator())
            {
                for (int index = 0; index < totalCount; ++index)
                {
                    enumerator.MoveNext();

                    // Yields indices start through start+count-1, stopping at the end. For
                    // example, start 3 and count 5 on 5 items yields indices 3 and 4.
                    if (index >= start &&
                        index < (start + count))
                    {
                        yield return enumerator.Current;
                    }
                }
            }
        }
    }
}
