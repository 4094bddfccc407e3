using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Wraps the RemoveView task. ItemSelection holds the view ID, chosen from ItemSelectionValues.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RemoveViewServerTask : ServerTask
    {
        internal RemoveViewServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveView
        /// </summary>
        public ServerTask Execute()
        {
            // Executes with the stored parameters only. The result comes back as a new ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveView", null));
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
        /// The ID of the view to remove from the management server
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
                // Every assignment marks the wrapper dirty.
                Wrapper.IsDirty = true;
            }
        }
    }
}
