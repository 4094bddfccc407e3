/*
 * Merges several streams on a 20 Hz clock. Each source is wrapped in an item that buffers incoming
 * data. On every tick the muxer drains all buffers and hands them, with OnData, to an implementer.
 * Whatever the implementer returns for each source is put back in front of data that arrived in
 * the meantime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.VideoSource
{
    class RsStreamMuxerItemConsumer<TData> : IRsStreamMuxerItemConsumer<TData>
    {
        public List<TData> DataList { get; set; }
        public int MissingCount { get; set; }
    }

    public class RsStreamMuxerItem<TData>
    {
        /// <summary>
        /// Counts consecutive readouts that found the buffer empty; it resets to zero on any
        /// readout that had data.
        /// </summary>
        private int _missingCount = 0;
        private List<TData> _dataList = new List<TData>();
        private readonly object _dataListLocker = new object();

        public RsStreamMuxerItem(IRsStream<TData> source)
        {
            Source = source;
            // Replaces any OnData handler already set on the source, so data from the source now
            // arrives only in this buffer.
            Source.OnData = OnStreamData;
        }

        public IRsStream<TData> Source { get; private set; }
        private void OnStreamData(IEnumerable<TData> data)
        {
            lock (_dataListLocker)
                _dataList.AddRange(data);
        }

        private void CalculateMissingCount()
        {
            if (_dataList.Count == 0)
            {
                _missingCount++;
                return;
            }

            _missingCount = 0;
        }

        public IRsStreamMuxerItemConsumer<TData> ConsumerIface
        {
            get
            {
                lock (_dataListLocker)
                {
                    // Example: three empty ticks in a row report MissingCount 3; the next tick
                    // with data reports 0.
                    CalculateMissingCount();

                    // Reading this property has side effects: it swaps out the buffer, so each
                    // item of data is handed out once.
                    List<TData> res = _dataList; //call - data readout
                    _dataList = new List<TData>(); //reinitializ - data reserve
                    return new RsStreamMuxerItemConsumer<TData>
                    {
                        DataList = res,
                        MissingCount = _missingCount
                    };
                }
            }
            set
            {
                lock (_dataListLocker)
                {
                    // Returned data goes first and data received since the readout follows, so the
                    // order is kept.
                    List<TData> res = new List<TData>(value.DataList);
                    res.AddRange(_dataList);
                    _dataList = res;
                }
            }
        }
    }

    public class RsStreamMuxer<TData> : IRsStream<TData>, IRsStreamSource<TData>, IControl
    {
        public const int ClockTicksPerSeconds = 20;
        readonly Clock _clock = new Clock(DateTime.UtcNow, ClockDirection.Forward, ClockTicksPerSeconds);
        readonly List<RsStreamMuxerItem<TData>> _sources = new List<RsStreamMuxerItem<TData>>();
        readonly IRsStreamMuxerImplementer<TData> _implementer;

        public RsStreamMuxer(IRsStreamMuxerImplementer<TData> implementer)
        {
            _clock.Tick += ClockOnTick;
            _implementer = implementer;
        }

        private void ClockOnTick(DateTime datetime)
        {
            Process();
        }

        private void Process()
        {
            List<IRsStreamMuxerItemConsumer<TData>> briefcaseCollection = _sources.Select(
                source =>
                {
                    IRsStreamMuxerItemConsumer<TData> res = source.ConsumerIface;
                    return res;
                }
            ).ToList();

            // The implementer must return consumers in the same order as the sources, because they
            // are matched back to sources by index.
            IList<IRsStreamMuxerItemConsumer<TData>> processedCollection = _implementer.Process(briefcaseCollection, OnData);

            // When the counts differ, only the shorter count is written back; extra entries are
            // ignored.
            for (int i = 0; i < Math.Min(_sources.Count, processedCollection.Count); i++)
            {
                _sources[i].ConsumerIface = processedCollection[i];
            }
        }

        // producer 
        public OnStreamData<TData> OnData { get; set; }
        public OnEventData OnEvent { get; set; }
        public OnFailCallback OnFail { get; set; }
        public bool IsPaused { get; set; }

        // consumer
        public void SetSource(IRsStream<TData> source)
        {
            _sources.Add(new RsStreamMuxerItem<TData>(source));
            // Events and failures are added to the source's existing handlers rather than
            // replacing them, unlike OnData.
            source.OnEvent += OnSourceEvent;
            source.OnFail += OnSourceFail;
        }

        private void OnSourceFail(object data)
        {
            OnFail?.Invoke(data);
        }

        private void OnSourceEvent(object data)
        {
            OnEvent?.Invoke(data);
        }

        public void Start()
        {
            // Start restarts the clock from the current time, so it also resumes after Stop.
            _clock.RestartFromTime(DateTime.UtcNow, ClockDirection.Forward, ClockTicksPerSeconds);
        }

        public void Stop()
        {
            _clock.Stop();
        }
    }
}
