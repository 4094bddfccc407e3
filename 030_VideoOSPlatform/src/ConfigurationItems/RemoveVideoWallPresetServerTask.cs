/*
 * Wraps the configuration API task "RemoveVideoWallPreset": ItemSelection holds the chosen ID,
 * ItemSelectionValues lists the choices, and Execute calls the method on the same wrapper.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveVideoWallPresetServerTask : ServerTask
    {
        /// <summary>
        /// Internal constructor; the base class keeps the wrapper.
        /// </summary>
        internal RemoveVideoWallPresetServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveVideoWallPreset
        /// </summary>
        public ServerTask Execute()
        {
            // No arguments are sent, so the stored selection must be set before this call; the
            // outcome returns as a plain ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveVideoWallPreset", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // The wrapper fetches this on each read; nothing is held in this class.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// The preset's ID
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
                // Set after every assignment, whether or not the value changed.
                Wrapper.IsDirty = true;
            }
        }
    }
}
