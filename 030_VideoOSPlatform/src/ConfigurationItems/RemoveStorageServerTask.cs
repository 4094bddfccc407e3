/*
 * Wraps the configuration API task "RemoveStorage": ItemSelection names the target,
 * ItemSelectionValues offers the choices, and Execute runs the method against the wrapper holding
 * that value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveStorageServerTask : ServerTask
    {
        /// <summary>
        /// Internal constructor that hands the wrapper to the base class.
        /// </summary>
        internal RemoveStorageServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveStorage
        /// </summary>
        public ServerTask Execute()
        {
            // Passes null, so ItemSelection must already be set; the returned object is a new
            // ServerTask, not this one.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveStorage", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Uses the same key as ItemSelection, so the two stay in step.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// ID of the storage to remove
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
                // The dirty flag is set on each assignment, even when the value repeats.
                Wrapper.IsDirty = true;
            }
        }
    }
}
