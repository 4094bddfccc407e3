using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;




namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    /// <summary>
    /// This class contains the status detail of the MeltaLio Event Server.
    /// </summary>
    public class CorporateRecorderStatusDetails : StatusDetails
    {
        /// <summary>
        /// The corporate recorder status history size of 24 hours
        /// Is needed to facilitate calculations of peaks and such.
        /// </summary>
        private int PROCESS_STATUS_DETAIL_HISTORY_SIZE = 24 * 60 * 60 * 1000;
        /// <summary>
        /// Items are in the order they were added; Latest relies on that order, not on Timestamp.
        /// </summary>
        private readonly List<IProcessorStatusDetail> _historicalProcessStatusDetails;

        /// <summary>
        /// Constructs a new instance of the CorporateRecorderStatusDetails class
        /// </summary>
        /// <param name="refreshRate">Refresh rate</param>
        /// <param name="maxRefreshRate">Max refresh rate in milliseconds for this status.</param>
        public CorporateRecorderStatusDetails(uint refreshRate, uint maxRefreshRate)
        {
            // The list is created before the copy constructor's body runs, which calls AddRange on
            // it.
            _historicalProcessStatusDetails = new List<IProcessorStatusDetail>();
            RefreshRate = refreshRate;
            NextRefreshRate = RefreshRate;
            MaxRefreshRate = maxRefreshRate;
            Typecast64Bit = true;
            NextUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Construct a new instance of the CorporateRecorderStatusDetails class
        /// </summary>
        /// <param name="other">A CorporateRecorderStatusDetails instance to copy from.</param>
        public CorporateRecorderStatusDetails(CorporateRecorderStatusDetails other) : this(other.RefreshRate, other.MaxRefreshRate)
        {
            _historicalProcessStatusDetails.AddRange(other.AllProcessorStatusDetails);
            DiskStatusDetails = other.DiskStatusDetails;
            LastUpdate = other.LastUpdate;
            MaxRefreshRate = other.MaxRefreshRate;
            MemoryStatusDetails = other.MemoryStatusDetails;
            NetworkAdapterStatusDetails = other.NetworkAdapterStatusDetails;
            NextRefreshRate = other.NextRefreshRate;
            RefreshRate = other.RefreshRate;
            StatusDetailError = other.StatusDetailError;
            Typecast64Bit = other.Typecast64Bit;
        }

        /// <summary>
        /// Adds processor status details in a rolling list.
        /// </summary>
        /// <param name="processStatusDetail">Process status detail to add in list.</param>
        public void AddProcessorStatusDetails(IProcessorStatusDetail processStatusDetail)
        {
            // The cutoff is now minus 86,400,000 ms, which is 24 hours.
            DateTime historySize =
                DateTime.UtcNow.Subtract(TimeSpan.FromMilliseconds(PROCESS_STATUS_DETAIL_HISTORY_SIZE));
            _historicalProcessStatusDetails.Add(processStatusDetail);
            // Entries older than 24 hours are removed each time one is added, so if nothing is
            // added, stale entries stay in the list.
            _historicalProcessStatusDetails.RemoveAll(x => x.Timestamp.CompareTo(historySize) < 0);
        }

        /// <summary>
        /// Returns a list of all process status details.
        /// This is a rolling list and tries to cover a status history of 24 hours
        /// </summary>
        public ReadOnlyCollection<IProcessorStatusDetail> AllProcessorStatusDetails
        {
            get { return _historicalProcessStatusDetails.AsReadOnly(); }
        }

        /// <summary>
        /// This sets the time stamp for this status detail and calculates next refresh depending
        /// on error state and refresh rate.
        /// </summary>
        public void DateUpdated()
        {
            LastUpdate = DateTime.UtcNow;
            if (StatusDetailError == StatusDetailErrorType.NoError)
            {
                // With no error, the backoff resets to the base rate.
                NextUpdate = LastUpdate.AddMilliseconds(RefreshRate);
                NextRefreshRate = RefreshRate;
            }
            else if (StatusDetailError == StatusDetailErrorType.Unknown)
            {
                // An Unknown state is due for an update right away.
                NextUpdate = LastUpdate;
                NextRefreshRate = RefreshRate;
            }
            else
            {
                // Linear backoff: with RefreshRate 5000 and MaxRefreshRate 20000, repeated errors
                // give delays of 10000, 15000 and then 20000, which is the cap.
                NextRefreshRate += RefreshRate;
                if (NextRefreshRate > MaxRefreshRate)
                    NextRefreshRate = MaxRefreshRate;

                NextUpdate = LastUpdate.AddMilliseconds(NextRefreshRate);
            }
        }

        /// <summary>
        /// Returns the complete Disk status detail for the whole system in an array.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public IDiskStatusDetail[] DiskStatusDetails { get; set; }

        /// <summary>
        /// Returns the last time this status detail was updated.
        /// </summary>
        public DateTime LastUpdate { get; private set; }

        /// <summary>
        /// Returns the latest summation of the total process status that is in the rolling status history
        /// of max 24 hours.
        /// </summary>
        public IProcessorStatusDetail LatestProcessorStatusDetails
        {
            get
            {
                DateTime historySize = DateTime.UtcNow.Subtract(TimeSpan.FromMilliseconds(PROCESS_STATUS_DETAIL_HISTORY_SIZE));
                // This is the last item added within the window, not the one with the newest
                // Timestamp, and it is null if none are inside the window.
                return _historicalProcessStatusDetails.LastOrDefault(x => historySize.CompareTo(x.Timestamp) < 0);
            }
        }

        /// <summary>
        /// The max refresh rate for this status detail.
        /// This needs to be set if the detail is meant to suffer from network delays temporarily, this way it gets
        /// to recover eventually.
        /// </summary>
        public uint MaxRefreshRate { get; private set; }

        /// <summary>
        /// Returns the complete memory status detail for the whole system.
        /// </summary>
        public IMemoryStatusDetail MemoryStatusDetails { get; set; }

        /// <summary>
        /// Returns the complete Network Interface status detail for the whole system in an array.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public INetworkAdapterStatusDetail[] NetworkAdapterStatusDetails { get; set; }

        /// <summary>
        /// The next refresh rate to use.
        /// </summary>
        public uint NextRefreshRate { get; private set; }

        /// <summary>
        /// The next time this status should be updated, as planned.
        /// This is depending on the next refresh rate and if there were errors or not in last update.
        /// </summary>
        public DateTime NextUpdate { get; private set; }

        /// <summary>
        /// Returns the process with the highest process usage in the rolling process status details.
        /// </summary>
        public IProcessorStatusDetail PeakProcessorStatusDetails
        {
            get
            {
                DateTime historySize =
                    DateTime.UtcNow.Subtract(TimeSpan.FromMilliseconds(PROCESS_STATUS_DETAIL_HISTORY_SIZE));
                IProcessorStatusDetail processMax = null;
                _historicalProcessStatusDetails.ForEach(x =>
                                                            {
                                                                // Entries past the window may still be in the list,
                                                                // so each one is filtered here as well.
                                                                if (historySize.CompareTo(x.Timestamp) < 0)
                                                                {
                                                                    // On ties, the earlier entry stays the peak.
                                                                    if (processMax == null ||
                                                                        processMax.PercentProcessorTime <
                                                                        x.PercentProcessorTime)
                                                                        processMax = x;
                                                                }
                                                            });
                return processMax;
            }
        }

        /// <summary>
        /// The defaultrefresh rate that was used.
        /// </summary>
        public uint RefreshRate { get; private set; }

        /// <summary>
        /// Get or set the error status of this information
        /// </summary>
        public StatusDetailErrorType StatusDetailError { get; set; }

        /// <summary>
        /// Indication if data is from a 64 bit Operating System. This will assist during un-serializing and decides how some of the
        /// properties are un-serialized.
        /// </summary>
        public bool Typecast64Bit { get; set; }
    }
}
