/*
 * Wraps the configuration API task "RemoveTimeProfile": ItemSelection, chosen from the pairs in
 * ItemSelectionValues, is stored on the wrapper, and Execute then invokes the method of that name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveTimeProfileServerTask : ServerTask
    {
        /// <summary>
        /// Internal constructor; the base class stores the wrapper that all members below share.
        /// </summary>
        internal RemoveTimeProfileServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveTimeProfile
        /// </summary>
        public ServerTask Execute()
        {
            // Null arguments mean ItemSelection must be set first; the result is wrapped in a
            // fresh ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveTimeProfile", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // This class returns the wrapper's dictionary unchanged and caches nothing.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// ID of the time profile to remove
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
                // Every assignment raises the dirty flag, with no check for an actual change.
                Wrapper.IsDirty = true;
            }
        }
    }
}
