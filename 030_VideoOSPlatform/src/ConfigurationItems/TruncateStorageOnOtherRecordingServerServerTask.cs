/*
 * Wraps the configuration API task "TruncateStorageOnOtherRecordingServer": ItemSelection names
 * the target, ItemSelectionValues lists the options, and Execute invokes the method of that name
 * on the wrapper that holds the selection.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class TruncateStorageOnOtherRecordingServerServerTask : ServerTask
    {
        /// <summary>
        /// Internal constructor; the base class receives the wrapper shared by all members.
        /// </summary>
        internal TruncateStorageOnOtherRecordingServerServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask TruncateStorageOnOtherRecordingServer
        /// </summary>
        public ServerTask Execute()
        {
            // Sends null, so ItemSelection must be assigned first; the result comes back wrapped
            // in a plain ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod(@"TruncateStorageOnOtherRecordingServer", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Reads under the same key that the ItemSelection property writes, keeping choices
                // and value aligned.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// ID of the storage to truncate
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ItemSelection
        {
            get
            {
                return Wrapper.GetPropertyValue(@"ItemSelection");
            }
            set
            {
                Wrapper.SetPropertyValue(@"ItemSelection", value);
                // Every write raises the dirty flag, with no comparison against the old value.
                Wrapper.IsDirty = true;
            }
        }
    }
}
