/*
 * Wraps the configuration API task "RemoveStream": the caller sets ItemSelection, optionally
 * picking a key from ItemSelectionValues, and Execute calls the named method on the shared
 * wrapper.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveStreamServerTask : ServerTask
    {
        /// <summary>
        /// Internal, so only the assembly creates instances and supplies their wrapper.
        /// </summary>
        internal RemoveStreamServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveStream
        /// </summary>
        public ServerTask Execute()
        {
            // Sends no arguments, so the server sees only what was stored on the wrapper before
            // the call.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveStream", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Reads the "ItemSelection" entry under the same key the property below writes.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// ID of the stream to remove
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
                // Marked dirty unconditionally after the write.
                Wrapper.IsDirty = true;
            }
        }
    }
}
