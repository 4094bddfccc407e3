/*
 * Wraps the configuration API task "SetClientProfile": ItemSelection, chosen from the pairs in
 * ItemSelectionValues, is stored on the wrapper, and Execute then runs the method of that name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class SetClientProfileServerTask : ServerTask
    {
        /// <summary>
        /// Internal, so only code in the assembly constructs instances and supplies their wrapper.
        /// </summary>
        internal SetClientProfileServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask SetClientProfile
        /// </summary>
        public ServerTask Execute()
        {
            // Sends null, so ItemSelection has to be assigned before this call; the outcome
            // returns as a new ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod(@"SetClientProfile", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Shares the "ItemSelection" key with the property below, so its keys can be
                // assigned directly.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// Id of the client profile to be set as default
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
                // Raised on every assignment, with no check for a change.
                Wrapper.IsDirty = true;
            }
        }
    }
}
