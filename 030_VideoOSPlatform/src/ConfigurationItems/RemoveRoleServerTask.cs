/*
 * Wraps the configuration API task "RemoveRole": ItemSelection holds the chosen ID,
 * ItemSelectionValues lists the options, and Execute runs the method on the wrapper where the
 * selection is stored.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveRoleServerTask : ServerTask
    {
        /// <summary>
        /// Internal constructor; the base class keeps the wrapper.
        /// </summary>
        internal RemoveRoleServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveRole
        /// </summary>
        public ServerTask Execute()
        {
            // Sends null, so ItemSelection has to be assigned before this call; the result comes
            // back as a plain ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveRole", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Shares the "ItemSelection" key with the property below, so a key from this
                // dictionary can be assigned to it directly.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// ID of the Role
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
                // Raised on every assignment, changed or not.
                Wrapper.IsDirty = true;
            }
        }
    }
}
