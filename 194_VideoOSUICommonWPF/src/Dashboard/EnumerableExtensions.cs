using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    /// <summary>
    /// Runs an action on each item of a sequence, in order.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
