/*
 * Wraps the configuration API task "RemoveVideoWall": callers set ItemSelection, optionally from
 * the keys in ItemSelectionValues, and then call Execute on the wrapper holding that value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveVideoWallServerTask : ServerTask
    {
        /// <summary>
        /// Internal, so instances come only from inside the assembly, with their wrapper supplied.
        /// </summary>
        internal RemoveVideoWallServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveVideoWall
        /// </summary>
        public ServerTask Execute()
        {
            // Passes null, so any input reaches the server only through the wrapper's stored
            // ItemSelection.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveVideoWall", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Uses the same key that ItemSelection reads and writes.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// ID of the video wall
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
                // Marks the wrapper changed on each assignment, with no comparison.
                Wrapper.IsDirty = true;
            }
        }
    }
}
