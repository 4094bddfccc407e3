/*
 * Exposes a read-only list of TimeLineInformation entries built from recorder proxy data. Only the
 * internal CreateTimeLineInformationCollection fills the backing list. The IList and ICollection
 * mutators are explicit implementations that throw NotSupportedException, and IsReadOnly reports
 * true, so callers can index, search, count, copy and enumerate but not change the list.
 * TimeLineCache reads instances of it returned by IRecorder.GetTimeLineInformation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// Collection of TimelineInformation.
    /// 
    /// <para>Use methods GetTimeLineInformation in interface IRecorder to get a collection.</para>
    /// </summary>
    public class TimeLineInformationCollection : IList<TimeLineInformation>, ICollection<TimeLineInformation>
    {
        /// <summary>
        /// Entries keep the order of the proxy array they came from.
        /// </summary>
        private List<TimeLineInformation> _list = new List<TimeLineInformation>();

        #region internal methods

        /// <summary>
        /// Appends rather than replaces, so a second call adds to the entries already held. The
        /// interval is passed on in microseconds, which TimeLineCache later divides by 1,000,000 to
        /// get seconds. A null array throws as soon as the foreach starts.
        /// </summary>
        internal void CreateTimeLineInformationCollection(Proxy.RecorderServices.Net.TimeLineInformationData[] TimeLineInformations)
        {
            foreach (Proxy.RecorderServices.Net.TimeLineInformationData tl in TimeLineInformations)
            {
                TimeLineInformation ti = new TimeLineInformation(tl.DeviceId, tl.Type, tl.BeginTime, tl.Interval.MicroSeconds, tl.Count, tl.Data);
                _list.Add(ti);
            }
        }

        #endregion

        #region IList<TimeLineInformation> Members

        /// <summary>
        /// Index of item in collection
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(TimeLineInformation item)
        {
            return _list.IndexOf(item);
        }

        /// <summary>
        /// Being explicit, these mutators are off the class's own surface. They are reachable only
        /// through an IList or ICollection reference, where they throw.
        /// </summary>
        void IList<TimeLineInformation>.Insert(int index, TimeLineInformation item)
        {
            throw new NotSupportedException();
        }

        void IList<TimeLineInformation>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Item at index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public TimeLineInformation this[int index]
        {
            get
            {
                return _list[index];
            }
            // The setter exists only to satisfy IList and always throws.
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region ICollection<TimeLineInformation> Members

        void ICollection<TimeLineInformation>.Add(TimeLineInformation item)
        {
            throw new NotSupportedException();
        }

        void ICollection<TimeLineInformation>.Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Test if item is in collection
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(TimeLineInformation item)
        {
            return _list.Contains(item);
        }

        /// <summary>
        /// Unlike the other explicit members, CopyTo works: it copies in list order and fails as
        /// List.CopyTo does when the target array is too short.
        /// </summary>
        void ICollection<TimeLineInformation>.CopyTo(TimeLineInformation[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Number of items in collection
        /// </summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Reports true to generic callers, matching the throwing mutators.
        /// </summary>
        bool ICollection<TimeLineInformation>.IsReadOnly
        {
            get { return true; }
        }

        bool ICollection<TimeLineInformation>.Remove(TimeLineInformation item)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable<TimeLineInformation> Members

        /// <summary>
        /// IEnumerator interface to collection
        /// </summary>
        /// <returns></returns>
        public IEnumerator<TimeLineInformation> GetEnumerator()
        {
            // Returns the backing List's enumerator, which yields entries in insertion order.
            return _list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion
    }
}
