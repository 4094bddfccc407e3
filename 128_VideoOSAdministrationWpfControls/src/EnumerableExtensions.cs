using System;
using System.Collections.Generic;

namespace VideoOS.Administration.WpfControls
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action on each element, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var element in source)
            {
                action(element);
            }
        }
    }
}
