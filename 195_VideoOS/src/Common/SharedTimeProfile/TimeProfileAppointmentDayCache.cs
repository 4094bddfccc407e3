/*
 * Stores computed per-day appointment results in the order they were added, for
 * TimeProfileEvaluator to use as a lookup. That class takes its own lock around every call,
 * searches the entries by date and removes index 0 itself once the count reaches MaxCacheEntries.
 */
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.Common.SharedTimeProfile
{
    internal class TimeProfileAppointmentDayCache : ITimeProfileAppointmentDayCache, IEnumerable<TimeProfileAppointmentDay>
    {
        /// <summary>
        /// Only stored here and used as the list's initial capacity; Add and Insert still accept
        /// entries beyond it.
        /// </summary>
        public int MaxCacheEntries { get; private set; }

        private List<TimeProfileAppointmentDay> list;

        public TimeProfileAppointmentDayCache(int maxCacheEntries)
        {
            MaxCacheEntries = maxCacheEntries;
            list = new List<TimeProfileAppointmentDay>(maxCacheEntries);
        }

        public TimeProfileAppointmentDay this[int index]
        {
            get { return list[index]; }
        }

        public void Add(TimeProfileAppointmentDay appointment)
        {
            list.Add(appointment);
        }

        public void Insert(int index, TimeProfileAppointmentDay appointment)
        {
            list.Insert(index, appointment);
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
        }

        public void Clear()
        {
            list.Clear();
        }

        public IEnumerator<TimeProfileAppointmentDay> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
