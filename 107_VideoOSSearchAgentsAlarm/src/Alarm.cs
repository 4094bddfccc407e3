/*
 * Holds one alarm's fields and the result record shown for it in search. AlarmData finds the
 * alarm's device by trying the same id as a camera, then as a microphone, then as a speaker. It
 * looks in the server's user-context configuration when one is set and in the global configuration
 * otherwise. AlarmSearchResultData starts with no related items and reports a fixed set of named
 * properties built from its own fields.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.Results;
using VideoOS.SearchAgents.Alarm.SearchAgent;
using VideoOS.SearchAgents.Alarm.SearchFilters;
using VideoOS.SearchAgents.Alarm.SearchToolbar;
using VideoOS.SearchAgents.Alarm.SearchUserControl;

namespace VideoOS.SearchAgents.Alarm
{
    public class AlarmData
    {
        public Guid CamId { get; set; }
        public Guid Id { get; set; }
        public string Title { get; set; }
        public ServerId ServerId { get; set; }
        public string ServerName { get; set; }
        public DateTime TimeBegin { get; set; }
        public DateTime TimeEnd { get; set; }
        public DateTime TimeTriggered { get; set; }
        public string Priority { get; set; }
        public string State { get; set; }
        public string Message { get; set; }
        public string Source { get; set; }
        public int AlarmId { get; set; }
        public string Owner { get; set; }

        /// <summary>
        /// Returns the first lookup that is not null, so a camera with this id wins over a
        /// microphone or speaker with the same id; if none of the three kinds matches, the result
        /// is null.
        /// </summary>
        public Item GetDeviceItem()
        {
            return GetDeviceItem(CamId, Kind.Camera) ?? GetDeviceItem(CamId, Kind.Microphone) ??
                   GetDeviceItem(CamId, Kind.Speaker);
        }

        private Item GetDeviceItem(Guid cameraId, Guid kind)
        {
            // With no user context on the server id, the lookup falls back to the process-wide
            // configuration instance.
            if (ServerId.UserContext == null)
            {
                return VideoOS.Platform.Configuration.Instance.GetItem(cameraId, kind);
            }

            return ServerId.UserContext.Configuration.GetItem(cameraId, kind);
        }
    }

    public class AlarmSearchResultData : SearchResultData
    {
        public AlarmSearchResultData(Guid alarmIdentifier) : base(alarmIdentifier)
        {
            // Related items start as an empty sequence, not null.
            RelatedItems = Enumerable.Empty<Item>();
        }

        /// <summary>
        /// Builds seven properties in a fixed order, with the integer identifier turned into text,
        /// and hands them back as an already-completed task.
        /// </summary>
        protected override Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken cancellationToken)
        {
            var resultProperties = new Collection<ResultProperty>(new Collection<ResultProperty>
            {
                new ResultProperty(Properties.Strings.AlarmNameAttributeName, AlarmName),
                new ResultProperty(Properties.Strings.PrioritiesSearchAttributeName, Priority),
                new ResultProperty(Properties.Strings.StateSearchAttributeName, State),
                new ResultProperty(Properties.Strings.SourceSearchAttributeName, Source),
                new ResultProperty(Properties.Strings.IDSearchAttributeName, LocalIdentifier.ToString()),
                new ResultProperty(Properties.Strings.OwnerSearchAttributeName, Owner),
                new ResultProperty(Properties.Strings.ServersSearchAttributeName, ServerName),
            });

            return Task.FromResult<ICollection<ResultProperty>>(resultProperties);
        }

        public string AlarmName { get; set; }
        public string Priority { get; set; }
        public string State { get; set; }
        public string Source { get; set; }
        public string Owner { get; set; }
        public string ServerName { get; set; }
        /// <summary>
        /// Shown as text under the ID attribute name in the result properties.
        /// </summary>
        public int LocalIdentifier { get; set; }
    }
}
