/*
 * Wraps the configuration API task "RemovePatrollingEntry": a caller sets ItemSelection,
 * optionally picking a key from ItemSelectionValues, and then calls Execute, which runs the named
 * method on the same wrapper that holds that property.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemovePatrollingEntryServerTask : ServerTask
    {
        /// <summary>
        /// Internal, so only code in this assembly creates instances and supplies the wrapper that
        /// every member below reads and writes.
        /// </summary>
        internal RemovePatrollingEntryServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemovePatrollingEntry
        /// </summary>
        public ServerTask Execute()
        {
            // Passes null rather than arguments, so the only input is what was set on the wrapper
            // beforehand; set ItemSelection first.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemovePatrollingEntry", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// The ID of the patrolling entry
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
                // Flags the wrapper as changed on every write, with no comparison against the old
                // value.
                Wrapper.IsDirty = true;
            }
        }
    }
}
