/*
 * Wraps the configuration API task "RemovePatrollingProfile": ItemSelection, whose choices come
 * from ItemSelectionValues, is stored on the wrapper, and Execute then invokes the method of that
 * name on the same wrapper.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemovePatrollingProfileServerTask : ServerTask
    {
        /// <summary>
        /// Internal constructor; the base class keeps the wrapper that the property accessors and
        /// Execute share.
        /// </summary>
        internal RemovePatrollingProfileServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemovePatrollingProfile
        /// </summary>
        public ServerTask Execute()
        {
            // The result comes back as a new plain ServerTask, not as this subclass, so
            // ItemSelection is not reachable through the returned object.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemovePatrollingProfile", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Read under the same "ItemSelection" key that the property below uses, so a key
                // taken from this dictionary can be assigned straight to ItemSelection.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// The ID of the patrolling profile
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
                // Set after the value is written, on every assignment.
                Wrapper.IsDirty = true;
            }
        }
    }
}
