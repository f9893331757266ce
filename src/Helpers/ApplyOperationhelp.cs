using System;
using System.Collections.Generic;


namespace ValvoLio.Helpers
{
    public static class ApplyOperationhelp
    {
        /// <summary>
        /// 
        /// リストの直列演算
        /// 
        /// </summary>
        public static TResult ApplyAccumulateOperate<TSource, TResult>(
            this IEnumerable<TSource> source,
            Func<TSource, TResult> selector,
            Func<TResult, TResult, TResult> operate)
        {
            using (var ie = source.GetEnumerator())
            {
                if (!ie.MoveNext())
                {
                    throw (new InvalidOperationException("Empty sequence"));
                }

                // The first element seeds the result, so operate runs n-1 times. For example, 2,
                // 3, 4 with addition gives (2+3)+4 = 9.
                TResult result = selector(ie.Current);
                while (ie.MoveNext())
                {
                    result = operate(result, selector(ie.Current));
                }

                return (result);
            }
        }
    }
}
