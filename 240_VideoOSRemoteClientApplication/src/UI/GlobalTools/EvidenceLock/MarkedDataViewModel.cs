/*
 * Wraps a server MarkedData record for display, passing its fields through unchanged. It adds two
 * formatted strings, one for the retention expiry and one for the retention size. The time zone
 * manager used for the expiry text is resolved from the container on first use and then cached.
 */
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;

using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;
using VideoOS.RemoteClient.Application.UI.Common;

using System;
using System.Collections.ObjectModel;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    public class MarkedDataViewModel
    {
        private ITimeZoneManager _timeZoneManager;
        /// <summary>
        /// Resolved only on the first read; after that the cached instance in the field is
        /// returned.
        /// </summary>
        private ITimeZoneManager TimeZoneManager => _timeZoneManager ?? (_timeZoneManager = NotRecommendedIoCUtils.ResolveDependency<ITimeZoneManager>(true));

        public MarkedData MarkedData { get; }
        public string Header => MarkedData.Header;
        public DateTime StartTime => MarkedData.StartTime;
        public DateTime EndTime => MarkedData.EndTime;
        public DateTime Created => MarkedData.Created;
        public DateTime RetentionExpire => MarkedData.RetentionExpire;

        public string User => MarkedData.User;
        public long RetentionSize => MarkedData.RetentionSize;

        public ReadOnlyCollection<Guid> DeviceIds => MarkedData.DeviceIds;

        /// <summary>
        /// An expiry equal to DateTime.MaxValue after ToUniversalTime counts as never expiring and
        /// is shown with the localized never text. Any other value is converted by the time zone
        /// manager and formatted with the general "G" pattern.
        /// </summary>
        public string RetentionExpireString
        {
            get
            {
                DateTime neverExpires = DateTime.MaxValue;
                if (RetentionExpire.Equals(neverExpires.ToUniversalTime()))
                {
                    return Strings.EvidenceLockExpiresNever;
                }

                return TimeZoneManager.ConvertAndFormat("G", MarkedData.RetentionExpire);
            }
        }

        public string RetentionSizeString
        {
            get
            {
                // -1 marks a size that is not available. Any other value is cast to ulong before
                // the byte-to-text conversion.
                if (MarkedData.RetentionSize == -1L)
                {
                    return Strings.EvidenceLockSizeNotAvailable;
                }

                return BytesToTextConverter.ConvertBytesToText((ulong) MarkedData.RetentionSize);
            }
        }

        public MarkedDataViewModel(MarkedData apiMarkedData)
        {
            MarkedData = apiMarkedData;
        }
    }
}
