/*
 * Wraps the configuration API task "RemovePtzPreset": the preset to act on is chosen through
 * ItemSelection, with ItemSelectionValues listing the choices, and Execute runs the method on the
 * wrapper that holds the selection.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemovePtzPresetServerTask : ServerTask
    {
        /// <summary>
        /// Only code inside the assembly can create this; the base class receives and keeps the
        /// wrapper.
        /// </summary>
        internal RemovePtzPresetServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemovePtzPreset
        /// </summary>
        public ServerTask Execute()
        {
            // No arguments are passed, so an unset ItemSelection reaches the server as whatever
            // the wrapper holds by default.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemovePtzPreset", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Each read goes to the wrapper again; nothing is cached in this class.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// ID of the ptz preset to remove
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
                // Every assignment marks the wrapper dirty, even one that repeats the current
                // value.
                Wrapper.IsDirty = true;
            }
        }
    }
}
