/*
 * Wraps one EventLine from the event server as a search result: the constructor copies identity,
 * source, name and timestamp, then resolves the device item for the line's camera id. Begin, end
 * and trigger times all start at the single event timestamp, and EventSearchResultDataCreator
 * later passes the results to a time updater along with recording sequences. GetPropertiesAsync
 * exposes source, event id and server name as display properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.SearchAgents;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Results;
using VideoOS.SearchAgents.Event.Properties;


namespace VideoOS.SearchAgents.Event
{
    /// <summary>
    /// A search SearchResultData defines the result of a single search.
    /// </summary>
    public class EventSearchResultData : SearchResultData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventSearchResultData"/> class.
        /// </summary>
        /// <param name="eventLine">The event line.</param>
        /// <param name="managementServerSettings">The server settings.</param>
        public EventSearchResultData(EventLine eventLine, ManagementServerSettings managementServerSettings)
            : base(eventLine.Id)
        {
            CameraId = eventLine.CameraId;
            ServerSettings = managementServerSettings;

            Source = eventLine.SourceName;
            EventId = eventLine.LocalId;

            Title = eventLine.Name;
            // All three times are the same instant here, a zero-length span that the time updater
            // in the creator works on afterwards.
            BeginTime = eventLine.Timestamp;
            EndTime = eventLine.Timestamp;
            TriggerTime = eventLine.Timestamp;

            // Relies on ServerSettings already being set above, because the device lookup reads
            // its user context.
            Item = GetDeviceItem();
            RelatedItems = Enumerable.Empty<Item>();
        }

        public Guid CameraId { get; set; }
        public ManagementServerSettings ServerSettings { get; set; }

        private string Source { get; set; }
        private int EventId { get; set; }

        /// <summary>
        /// Adds all relevant properties to list.
        /// </summary>
        protected override Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken cancellationToken)
        {
            var properties = new Collection<ResultProperty>
            {
                new ResultProperty(Strings.SourceSearchAttributeName, Source),
                new ResultProperty(Strings.IDSearchAttributeName, EventId.ToString()),
                new ResultProperty(Strings.ServersSearchAttributeName, ServerSettings.ServerName)
            };

            return Task.FromResult((ICollection<ResultProperty>) new Collection<ResultProperty>(properties));
        }

        /// <summary>
        /// Tries camera, then microphone, then speaker for the same id; the first non-null item
        /// wins, and the result is null if none match.
        /// </summary>
        private Item GetDeviceItem()
        {
            // Lookup camera Item
            var item = GetDeviceItem(CameraId, Kind.Camera)
                       ?? GetDeviceItem(CameraId, Kind.Microphone)
                       ?? GetDeviceItem(CameraId, Kind.Speaker);
            return item;
        }

        private Item GetDeviceItem(Guid cameraId, Guid kind)
        {
            // Without a user context the lookup uses the default Configuration instance; otherwise
            // it uses that server's own configuration.
            if (ServerSettings.ServerId.UserContext == null)
            {
                return VideoOS.Platform.Configuration.Instance.GetItem(cameraId, kind);
            }

            return ServerSettings.ServerId.UserContext.Configuration.GetItem(cameraId, kind);
        }
    }
}
