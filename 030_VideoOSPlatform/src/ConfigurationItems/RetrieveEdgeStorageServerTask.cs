/*
 * Wraps the configuration API task "RetrieveEdgeStorage", whose inputs are a search range given by
 * StartTime and EndTime. Each DateTime is converted to text with TimeConvert.ToGmtString when set
 * and parsed back with DateTime.TryParse when read, so a round trip holds only if that text parses
 * again. Both bounds should be set before Execute, which sends no arguments of its own.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RetrieveEdgeStorageServerTask : ServerTask
    {
        /// <summary>
        /// Internal constructor; the base class keeps the wrapper that holds both bounds.
        /// </summary>
        internal RetrieveEdgeStorageServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RetrieveEdgeStorage
        /// </summary>
        public ServerTask Execute()
        {
            // Passes null, so StartTime and EndTime reach the server only as stored on the
            // wrapper.
            return new ServerTask(Wrapper.ExecuteMethod(@"RetrieveEdgeStorage", null));
        }

        /// <summary>
        /// Gets or sets the start time of retrieval sequence search range
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime StartTime
        {
            get
            {
                DateTime ret;
                // Parses with the current culture; a missing or unreadable "startTime" yields
                // DateTime.MinValue, which looks the same as a stored minimum.
                return DateTime.TryParse(Wrapper.GetPropertyValue(@"startTime"), out ret) ? ret : DateTime.MinValue;
            }
            set
            {
                // The text stored under "startTime" is whatever ToGmtString produces, not
                // DateTime's default format.
                Wrapper.SetPropertyValue(@"startTime", TimeConvert.ToGmtString(value));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the end time of retrieval sequence search range
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime EndTime
        {
            get
            {
                DateTime ret;
                // Same fallback as StartTime: an absent or unreadable "endTime" reads as
                // DateTime.MinValue.
                return DateTime.TryParse(Wrapper.GetPropertyValue(@"endTime"), out ret) ? ret : DateTime.MinValue;
            }
            set
            {
                // Converted the same way as StartTime, so both bounds are stored in one format.
                Wrapper.SetPropertyValue(@"endTime", TimeConvert.ToGmtString(value));
                Wrapper.IsDirty = true;
            }
        }
    }
}
