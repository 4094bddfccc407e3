/*
 * Keeps a sliding time window of server status samples and tracks the average CPU usage,
 * recording-server input bandwidth and client output bandwidth across it. Each ProcessData call
 * drops samples older than ThresholdInterval, enqueues the new one, recomputes every average from
 * running sums divided by the number of queued samples, and then logs when an average crosses its
 * threshold. The queue and the running sums in the Data objects must stay in step. A sample's
 * values are added when it is enqueued and subtracted when it is dequeued.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Management;
using Math = System.Math;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    /// <summary>
    /// Class represents Statistics of Commuication Manager
    /// </summary>
    internal class CommManagerStatistics
    {
        /// <summary>
        /// One accumulator per metric, reached by casting a Values member to int, so the array
        /// order must match CPU, RsBand, MuBand.
        /// </summary>
        private readonly Data[] _datas = new Data[] { new Data(), new Data(), new Data() };
        private readonly Queue<ServerStatusExt> _queueItems;

        /// <summary>
        /// Average CPU data over the threshold interval
        /// </summary>
        public long CpuAverage => _datas[(int)Values.CPU].Average;

        /// <summary>
        /// Input Bandwidth over the threshold interval -> Recording server
        /// </summary>
        public long InputBandAverage => _datas[(int)Values.RsBand].Average;

        /// <summary>
        /// Outpus Bandwidth over the threshold interval Mobile Client
        /// </summary>
        public long OutputBandAverage => _datas[(int)Values.MuBand].Average;

        /// <summary>
        /// If value is above treshold, log warning will be produced for CPU
        /// </summary>
        public long CpuThreshold { get { return _datas[(int)Values.CPU].Threshold; } set { _datas[(int)Values.CPU].Threshold = value; } }
        /// <summary>
        /// If value is above threshold, log warning will be produced for Input bandwidth
        /// </summary>
        public long InputThreshold { get { return _datas[(int)Values.RsBand].Threshold; } set { _datas[(int)Values.RsBand].Threshold = value; } }
        /// <summary>
        /// If value is above threshold, log warning will be produced for Output Bandwidth
        /// </summary>
        public long OutputThreshold { get { return _datas[(int)Values.MuBand].Threshold; } set { _datas[(int)Values.MuBand].Threshold = value; } }
        
        /// <summary>
        /// Currently used Interval to calcualte average performance
        /// </summary>
        public TimeSpan ThresholdInterval { get; set; }

        /// <summary>
        /// Units printed in each metric's log message, indexed in the same order as _datas and
        /// Values.
        /// </summary>
        public static readonly string[] Dimentions = { "[%]", "[kB/s]", "[kB/s]" };

        private enum Values
        {
            [Description("CPU")]
            CPU = 0,

            [Description("RS Bandwidth")]
            RsBand,

            [Description("Clients Bandwidth")]
            MuBand,

            /// <summary>
            /// Not a metric: its int value of 3 is the number of metrics and bounds the loop in
            /// PrintWarnings.
            /// </summary>
            Max
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CommManagerStatistics()
        {
            _queueItems = new Queue<ServerStatusExt>();

            // Samples are kept for five seconds by default. With the thresholds below, CPU is
            // flagged at an average of 75 %, input bandwidth at 102400 kB/s and output bandwidth
            // at 1024 kB/s.
            ThresholdInterval = new TimeSpan(0, 0, 5);
            CpuThreshold = 75;
            InputThreshold = 100 * 1024;
            OutputThreshold = 1024;
        }

        /// <summary>
        /// Process new ServerStatus Data
        /// </summary>
        /// <param name="serverStatus"></param>
        public void ProcessData(ServerStatus serverStatus)
        {
            // Expired samples are removed before the new one is added, so the fresh sample is
            // never dropped. The queue then holds at least one item when averages are computed,
            // which keeps the division in CalculateAverage away from zero.
            RemoveFromQueue();
            AddToQueue(serverStatus);
            CalculateLevels();
            PrintWarnings();
        }

        private void AddToQueue(ServerStatus serverStatus)
        {
            var extendedStatus = new ServerStatusExt(serverStatus);

            // A sample's age is measured from when it arrived here, not from any time carried in
            // the status itself.
            extendedStatus.UpSince = DateTime.UtcNow;
            _queueItems.Enqueue(extendedStatus);

            _datas[(int)Values.CPU].Sum += extendedStatus.CpuUsagePercentage;
            _datas[(int)Values.RsBand].Sum += extendedStatus.InputBandKB;
            _datas[(int)Values.MuBand].Sum += extendedStatus.OutputBandKB;
        }

        private void RemoveFromQueue()
        {
            var now = DateTime.UtcNow;
            while (_queueItems.Count > 0)
            {
                var item = _queueItems.First();

                // The queue is in arrival order, so once a sample is still inside the window, all
                // later ones are too and the scan can stop. A sample exactly ThresholdInterval old
                // counts as expired.
                if (now - item.UpSince < ThresholdInterval)
                    break;

                _queueItems.Dequeue();

                _datas[(int)Values.CPU].Sum -= item.CpuUsagePercentage;
                _datas[(int)Values.RsBand].Sum -= item.InputBandKB;
                _datas[(int)Values.MuBand].Sum -= item.OutputBandKB;
            }
        }

        private void CalculateLevels()
        {
            // For example, CPU samples of 60, 80 and 100 in the window give a Sum of 240 and a
            // count of 3, so the CPU average is 80.
            float count = _queueItems.Count;

            foreach (var data in _datas)
                data.CalculateAverage(count);
        }

        private void PrintWarnings()
        {
            for (int index = 0; index < (int)Values.Max; index++)
            {
                // The Description text of the enum value names the metric in the logged message.
                _datas[index].CheckWarnings(((Values)index).GetDescription(), Dimentions[index]);
            }
        }

        private class Data
        {
            private const string MessageFormat = "{0} Warning Treshold {1}: {2} Usage {3} {4}, threshold value {5} {6}";
            public long Sum { get; set; }
            public long Average { get; private set; }

            public long Threshold { get; set; }
            /// <summary>
            /// Remembers whether the last check was at or above the threshold, so each crossing is
            /// logged once rather than on every sample.
            /// </summary>
            private bool InWarning { get; set; }

            public Data()
            {
                Sum = Average = Threshold = 0;
                InWarning = false;
            }

            public void CalculateAverage(float count)
            {
                // Sum is divided as a float and rounded to a whole number, with midpoints going to
                // the even value, so a sum of 5 over 2 samples gives 2.
                Average = (long)Math.Round(Sum / count, 0);
            }

            public void CheckWarnings(string type, string dimention)
            {
                // An average equal to the threshold counts as reached. For example, a CPU average
                // of 80 against 75 logs "reached" once, and a later average of 70 logs "abandoned"
                // once.
                if (Average >= Threshold && !InWarning)
                {
                    string msg = string.Format(MessageFormat, type, "reached", type, Average, dimention, Threshold, dimention);
                    Log.Instance.LogInformation("CommManagerStatistics.Data.CheckWarnings() {Message}", msg);
                    InWarning = true;
                }
                else if (Average < Threshold && InWarning)
                {
                    string msg = string.Format(MessageFormat, type, "abandoned", type, Average, dimention, Threshold, dimention);
                    Log.Instance.LogInformation("CommManagerStatistics.Data.CheckWarnings() {Message}", msg);
                    InWarning = false;
                }
            }
        }
    }
}
