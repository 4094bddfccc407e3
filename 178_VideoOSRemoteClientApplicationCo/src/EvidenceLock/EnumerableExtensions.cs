/*
 * Runs the action on each item in enumeration order, walking the sequence once; an exception from
 * the action ends the loop.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items) action(item);
        }
    }
}
