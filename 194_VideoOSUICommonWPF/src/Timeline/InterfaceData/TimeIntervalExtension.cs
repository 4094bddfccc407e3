using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using C5;

namespace VideoOS.UI.Common.WPF.Timeline.InterfaceData
{
    public static class TimeIntervalExtension
    {
        /// <summary>
        /// Not synchronised, so under concurrent calls the slow-path warning may be written more
        /// than once.
        /// </summary>
        static bool _warningGiven;

        /// <summary>
        /// <para>Given a collection of items get items intersecting now <paramref name="now"/> and items after.
        /// clones the first item found intersecting now with <paramref name="cloneFunc"/> 
        /// and sets the timespan on the clone to end of the item.</para>
        /// <para>This method is primarily for getting all sequences until now (into the future),
        /// where items before 'now' is interesting.</para>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="now"></param>
        /// <param name="cloneFunc">Function that handles cloning an item.</param>
        /// <returns></returns>
        public static ISortedEnumerable<T> GetAllIntersecting<T>(this IEnumerable<T> collection, DateTime now, Func<T, T> cloneFunc) where T : TimeInterval, new()
        {
            return GetAllIntersectingImpl(collection, now, cloneFunc).ToSortedEnumerable();
        }

        /// <summary>
        /// The collection must be sorted by BeginTime; the loop stops at the first item starting at
        /// or after now. An item already over at now is returned as it is, and the one spanning now
        /// is returned as an open-ended clone.
        /// </summary>
        private static IEnumerable<T> GetAllIntersectingImpl<T>(this IEnumerable<T> collection, DateTime now, Func<T, T> cloneFunc) where T : TimeInterval, new()
        {
            foreach (var item in collection)
            {
                if (item.BeginTime >= now)
                {
                    yield break;
                }

                if (item.EndTime <= now)
                {
                    yield return item;
                }
                else
                {
                    var maxTimespanItem = cloneFunc(item);
                    maxTimespanItem.TimeSpan = TimeSpan.MaxValue;
                    yield return maxTimespanItem;
                }
            }
        }

        public static ISortedEnumerable<T> GetAllIntersecting<T>(this IEnumerable<T> collection, TimeInterval interval) where T : TimeInterval, new()
        {
            return GetAllIntersecting(collection, interval.BeginTime, interval.EndTime);
        }

        public static ISortedEnumerable<T> GetAllIntersecting<T>(this IEnumerable<T> collection, TimeInterval interval, bool beginInclusive, bool endInclusive) where T : TimeInterval, new()
        {
            return GetAllIntersecting(collection, interval.BeginTime, interval.EndTime, beginInclusive, endInclusive);
        }

        public static ISortedEnumerable<T> GetAllIntersecting<T>(this IEnumerable<T> collection, DateTime beginTime, TimeSpan timeSpan) where T : TimeInterval, new()
        {
            return GetAllIntersecting(collection, beginTime, beginTime.Add(timeSpan));
        }

        public static ISortedEnumerable<T> GetAllIntersecting<T>(this IEnumerable<T> collection, DateTime beginTime, DateTime endTime) where T : TimeInterval, new()
        {
            return GetAllIntersecting(collection, beginTime, endTime, false, false);
        }

        /// <summary>
        /// Uses the C5 successor search when the collection is a C5.ISorted, or a SortedEnumerable
        /// wrapping one. Otherwise it scans every item.
        /// </summary>
        public static ISortedEnumerable<T> GetAllIntersecting<T>(this IEnumerable<T> collection, DateTime beginTime, DateTime endTime, bool beginInclusive, bool endInclusive) where T : TimeInterval, new()
        {
            ISorted<T> array = collection as ISorted<T>;
            // Check if collection is decorator
            if( array == null)
            {
                var sortedEnumerable = collection as SortedEnumerable<T>;

                if( sortedEnumerable != null )
                {
                    array = sortedEnumerable.WrappedEnumerable as ISorted<T>;
                }
            }

            if( array != null )
            {
                return DoGetAllIntersectingFast(array, beginTime, endTime, beginInclusive, endInclusive).ToSortedEnumerable();
            }

            return DoGetAllIntersectingSlow(collection, beginTime, endTime, beginInclusive, endInclusive).ToSortedEnumerable();
        }

        /// <summary>
        /// Search in a sorted C5 array as fast as possible.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="beginInclusive"></param>
        /// <param name="endInclusive"></param>
        /// <returns></returns>
        private static IEnumerable<T> DoGetAllIntersectingFast<T>(ISorted<T> array, DateTime beginTime, DateTime endTime, bool beginInclusive, bool endInclusive) where T : TimeInterval, new()
        {
            // The probe item carries only BeginTime with a zero span, so it compares before any
            // item of the same begin with a longer span.
            T target = default(T);

            // First find the first (smallest) item that came before our time interval.
            if (!array.TryWeakPredecessor(new T
                                          {
                                              BeginTime = beginTime
                                          },
                                          out target))
            {
                // No weak (or inclusive) predecessor found, get first item.
                target = array.FirstOrDefault();

                if (target == null)
                    yield break;
            }

            // Move through the sorted array (that is much faster than dragging ALL items), 
            // but not all item might not be in the time interval.
            while (endInclusive ? target.BeginTime <= endTime : target.BeginTime < endTime)
            {
                if (target.IntersectsWith(beginTime, endTime, beginInclusive, endInclusive))
                {
                    yield return target;
                }

                T next;
                if (!array.TrySuccessor(target, out next))
                {
                    yield break;
                }
                target = next;
            }
        }

        private static IEnumerable<T> DoGetAllIntersectingSlow<T>(IEnumerable<T> array, DateTime beginTime, DateTime endTime, bool beginInclusive, bool endInclusive) where T : TimeInterval, new()
        {
            if (array == null) yield break;

            if (!_warningGiven)
            {
                Trace.WriteLine("Warning: GetAllIntersecting is executing using IEnumerable. Investigate upgrading the collection to C5.ISorted.");
                _warningGiven = true;
            }

            foreach (T element in array)
            {
                if (element.IntersectsWith(beginTime, endTime, beginInclusive, endInclusive))
                    yield return element;
            }
        }

        public static IEnumerable<T2> Convert<T1,T2>(this IEnumerable<T1> collection, Func<T1, T2> createNewItemFunction)
        {
            foreach (var item in collection)
            {
                yield return createNewItemFunction(item);
            }
        }

        /// <summary>
        /// The result is marked sorted without checking, so the conversion must keep the order.
        /// </summary>
        public static ISortedEnumerable<T2> Convert<T1, T2>(this ISortedEnumerable<T1> collection, Func<T1, T2> createNewItemFunction)
        {
            return Convert((IEnumerable<T1>)collection, createNewItemFunction).ToSortedEnumerable();
        }

        /// <summary>
        /// Clips a clone to the overlap. When the two do not overlap, the end is clamped to the
        /// begin, giving a zero-length result. For example, 0–10 with 5–20 gives 5–10, and 0–3 with
        /// 5–9 gives 5–5.
        /// </summary>
        public static T IntersectWith<T>(this T item, TimeInterval timeInterval, Func<T, T> cloneFunc) where T : TimeInterval
        {
            T intersectedItem = cloneFunc(item);

            // The result is always marked UTC, whatever the input's Kind.
            intersectedItem.BeginTime = new DateTime(Math.Max(item.BeginTime.Ticks, timeInterval.BeginTime.Ticks), DateTimeKind.Utc);
            intersectedItem.EndTime = new DateTime(Math.Max(Math.Max(item.BeginTime.Ticks, timeInterval.BeginTime.Ticks), Math.Min(item.EndTime.Ticks, timeInterval.EndTime.Ticks)), DateTimeKind.Utc);
            return intersectedItem;
        }
    }
}
