using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Specialized;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an AnalyticsEvent Configuration Item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AnalyticsEvent : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of an AnalyticsEvent Configuration Item
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="analyticsEvent"></param>
        public AnalyticsEvent(ServerId serverId, ConfigurationItem analyticsEvent) : base(serverId, analyticsEvent)
        { }
        /// <summary>
        /// Creates an instance of an AnalyticsEvent Configuration Item.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path">Path to the ConfigurationItem</param>
        public AnalyticsEvent(ServerId serverId, string path)
            : base(serverId, path)
        { }
        /// <summary>
        /// Creates an instance of an AnalyticsEvent Configuration Item.
        /// </summary>
        /// <param name="fqid">The FQID object representing this AnalyticsEvent Configuration Item</param>
        public AnalyticsEvent(FQID fqid)
            : base(fqid)
        { }
        /// <summary>
        /// AnalyticsEvent Id
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }
        /// <summary>
        /// AnalyticsEvent LastModified
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime retVal;
                // The text is parsed with the current culture, so the same string can parse
                // differently, or fail, on machines with other regional settings.
                if(DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out retVal))
                {
                    return retVal;
                }
                // DateTime.MinValue stands for a missing or unparsable timestamp, so compare with
                // it before using the value.
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Get or set the collection SourceArray
        /// </summary>
        /// <seealso cref="ObservableCollection{Source}"/>
        /// <seealso cref="INotifyCollectionChanged"/>
        private ObservableCollection<string> _SourceArray;
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public ObservableCollection<string> SourceArray
        {
            get
            {
                // Loaded once and then cached; later changes on the server are not seen through
                // this instance.
                if (_SourceArray == null)
                {
                    _SourceArray = Wrapper.GetPropertyArrayString("SourceArray");
                    // The handler is attached once, at load time, so every later edit to the
                    // collection writes back to the wrapper.
                    _SourceArray.CollectionChanged += new NotifyCollectionChangedEventHandler(_SourceArray_CollectionChanged);
                }
                return _SourceArray;
            }
        }

        private void _SourceArray_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The whole collection is written back on every change, so adding n items one by one
            // rewrites it n times.
            Wrapper.SetPropertyArrayString("SourceArray", _SourceArray);
        }
    }
}
