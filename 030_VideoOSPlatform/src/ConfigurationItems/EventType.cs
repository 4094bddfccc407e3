using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The class represents an VideoOS.AddOn.Link AddOn.EventType Configuration Item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class EventType : IConfigurationItem
    {
        #region Private fields
        /// <summary>
        /// Lazily loaded on first access and then kept, so later server-side changes are not
        /// re-read by the same instance.
        /// </summary>
        private ObservableCollection<string> _SourceArray;
        private ObservableCollection<string> _SourceFilterArray;
        #endregion
        #region Public constructors section
        public EventType(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem eventType)
            : base(serverId, eventType)
        {
        }
        public EventType(ServerId serverId, string path)
            : base(serverId, path)
        {
        }
        public EventType(FQID fqid)
            : base(fqid)
        {
        }
        #endregion

        #region Public properties section

        /// <summary>
        /// Event type id
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id { get { return Wrapper.GetPropertyValue("Id"); } }
        /// <summary>
        /// Date/time of last modification
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime value;
                // An unparseable or missing value yields DateTime.MinValue instead of throwing.
                // Parsing uses the current culture.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out value))
                    return value;
                else
                    return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Generator type for this event (i.e. bind to hardware, fixed policy, input, old generic, motion, analytics, ...)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneratorType { get { return Wrapper.GetPropertyValue("GeneratorType"); } }
        /// <summary>
        /// Generator subtype for this event
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneratorSubtype { get { return Wrapper.GetPropertyValue("GeneratorSubtype"); } }
        /// <summary>
        /// Generator name for this event
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneratorName { get { return Wrapper.GetPropertyValue("GeneratorName"); } }
        /// <summary>
        /// Generator id for this event
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneratorID { get { return Wrapper.GetPropertyValue("GeneratorID"); } }
        /// <summary>
        /// Generator group name for this event (not supported from within Config API yet)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneratorGroupName { get { return Wrapper.GetPropertyValue("GeneratorGroupName"); } }
        /// <summary>
        /// Generator group id for this event
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneratorGroupId { get { return Wrapper.GetPropertyValue("GeneratorGroupId"); } }
        /// <summary>
        /// Does this event occur globally?  (Yes = No source, No = Some source)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool OccursGlobally
        {
            get
            {
                // Any value that bool.TryParse rejects, including null, reads as false, so false
                // does not prove the server said "False".
                string value = Wrapper.GetPropertyValue("OccursGlobally");
                bool result = false;
                if (bool.TryParse(value, out result))
                    return result;
                else
                    return false;
            }
        }
        /// <summary>
        /// Is this event built in to the Event Server (true) or added from at runtime (false)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool BuiltIn
        {
            get
            {
                // Same parsing rule as OccursGlobally: anything other than a parsable "True" gives
                // false.
                string value = Wrapper.GetPropertyValue("BuiltIn");
                bool result = false;
                if (bool.TryParse(value, out result))
                    return result;
                else
                    return false;
            }
        }
        /// <summary>
        /// Can this event occur in series and thereby increase a counter
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string CounterEventID { get { return Wrapper.GetPropertyValue("CounterEventID"); } }
        /// <summary>
        /// Get a list of zero or more sources to this event - strings are on the form: Device:1234-1234-
        /// Returns an empty array when none is specified
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public ObservableCollection<string> SourceArray
        {
            get
            {
                // The collection is fetched and hooked only once. Reassigning the field would drop
                // the write-back handler.
                if (_SourceArray == null)
                {
                    _SourceArray = Wrapper.GetPropertyArrayString("SourceArray");
                    // Every add, remove or replace on the returned collection is written straight
                    // back to the wrapper.
                    _SourceArray.CollectionChanged += new NotifyCollectionChangedEventHandler(_SourceArray_CollectionChanged);
                }
                return _SourceArray;
            }
        }
        void _SourceArray_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The whole collection is written on each change. With three sources and one removal,
            // the two remaining strings are stored, not a delta.
            Wrapper.SetPropertyArrayString("SourceArray", _SourceArray);
        }
        /// <summary>
        /// Get a list of zero or more filters on the source to this event - strings are on the form: Device:1234-1234-
        /// This is an optional filter inside device hierarchy (i.e. on a Camera's RelatedCamaraEvent i.e. argument to a camera condition)
        /// Returns an empty array when none is specified
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public ObservableCollection<string> SourceFilterArray
        {
            get
            {
                // Same lazy load and write-back rule as SourceArray, for the filter list.
                if (_SourceFilterArray == null)
                {
                    _SourceFilterArray = Wrapper.GetPropertyArrayString("SourceFilterArray");
                    _SourceFilterArray.CollectionChanged += _SourceFilterArray_CollectionChanged;
                }
                return _SourceFilterArray;
            }
        }
        void _SourceFilterArray_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Wrapper.SetPropertyArrayString("SourceFilterArray", _SourceFilterArray);
        }

        /// <summary>
        /// State group id for this event
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string StateGroupId { get { return Wrapper.GetPropertyValue("StateGroupId"); } }
        /// <summary>
        /// State for this event
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string State { get { return Wrapper.GetPropertyValue("State"); } }
        #endregion
    }

    [ExcludeFromCodeCoverage]
    public class EventTypeFolder : IConfigurationItem
    {
        #region Public constructors section
        public EventTypeFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem eventTypeFolder)
            : base(serverId, eventTypeFolder)
        {

        }
        public EventTypeFolder(ServerId serverId, string path)
            : base(serverId, path)
        {

        }
        public EventTypeFolder(FQID fqid)
            : base(fqid)
        {

        }
        #endregion

        #region Public properties section
        /// <summary>
        /// Gets a list of all EventType child nodes
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public System.Collections.Generic.ICollection<EventType> EventTypes
        {
            // Each read lists the current children again and wraps them without caching. Only
            // "EventType" children are included.
            get
            {
                var childs = Wrapper.Children();
                List<EventType> childItems = new List<EventType>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in childs)
                {
                    if (childItem.ItemType == "EventType")
                        childItems.Add(new EventType(ServerId, childItem));
                }
                return childItems;
            }
        }
        #endregion
    }

    [ExcludeFromCodeCoverage]
    public class EventTypeGroup : IConfigurationItem
    {
        #region Public constructors section
        public EventTypeGroup(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem eventTypeGroup)
            : base(serverId, eventTypeGroup)
        {

        }
        public EventTypeGroup(ServerId serverId, string path)
            : base(serverId, path)
        {

        }
        public EventTypeGroup(FQID fqid)
            : base(fqid)
        {

        }
        #endregion

        #region Public properties section
        /// <summary>
        /// Gets new AnalyticsEventFolder child node
        /// </summary>
        public AnalyticsEventFolder AnalyticsEventFolder
        {
            get
            {
                // Each read rescans the children and returns the first folder of this type, or
                // null if the group has none.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in Wrapper.Children())
                {
                    if (childItem.ItemType == "AnalyticsEventFolder")
                        return new AnalyticsEventFolder(ServerId, childItem);
                }
                return null;
            }
        }
        /// <summary>
        /// Gets new EventTypeFolder child node
        /// </summary>
        public EventTypeFolder EventTypeFolder
        {
            get
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in Wrapper.Children())
                {
                    if (childItem.ItemType == "EventTypeFolder")
                        return new EventTypeFolder(ServerId, childItem);
                }
                return null;
            }
        }
        /// <summary>
        /// Gets new GenericEventFolder child node
        /// </summary>
        public GenericEventFolder GenericEventFolder
        {
            get
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in Wrapper.Children())
                {
                    if (childItem.ItemType == "GenericEventFolder")
                        return new GenericEventFolder(ServerId, childItem);
                }
                return null;
            }
        }
        /// <summary>
        /// Gets new UserDefinedEventFolder child node
        /// </summary>
        public UserDefinedEventFolder UserDefinedEventFolder
        {
            get
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in Wrapper.Children())
                {
                    if (childItem.ItemType == "UserDefinedEventFolder")
                        return new UserDefinedEventFolder(ServerId, childItem);
                }
                return null;
            }
        }
        #endregion
    }

    [ExcludeFromCodeCoverage]
    public class EventTypeGroupFolder : IConfigurationItem
    {
        #region Public constructors section
        public EventTypeGroupFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem eventTypeGroupFolder)
            : base(serverId, eventTypeGroupFolder)
        {

        }
        public EventTypeGroupFolder(ServerId serverId, string path)
            : base(serverId, path)
        {

        }
        public EventTypeGroupFolder(FQID fqid)
            : base(fqid)
        {

        }
        /// <summary>
        /// Parameterless form always targets the master site's root event type group path.
        /// </summary>
        public EventTypeGroupFolder()
            : base(EnvironmentManager.Instance.MasterSite.ServerId, @"/EventTypeGroupFolder")
        {
        }
        #endregion

        #region Public properties section
        /// <summary>
        /// Gets a list of all EventTypeGroup child nodes
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public System.Collections.Generic.ICollection<EventTypeGroup> EventTypeGroups
        {
            get
            {
                var childs = Wrapper.Children();
                List<EventTypeGroup> childItems = new List<EventTypeGroup>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in childs)
                {
                    // Non-group children are skipped. An empty list is returned when there are no
                    // groups.
                    if (childItem.ItemType == "EventTypeGroup")
                        childItems.Add(new EventTypeGroup(ServerId, childItem));
                }
                return childItems;
            }
        }
        #endregion
    }
}
