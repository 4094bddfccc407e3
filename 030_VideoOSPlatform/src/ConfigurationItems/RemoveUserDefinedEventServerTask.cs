/*
 * Wraps the configuration API task "RemoveUserDefinedEvent": the caller stores the target ID in
 * ItemSelection, with ItemSelectionValues giving the options, and Execute runs the method on the
 * wrapper that holds it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveUserDefinedEventServerTask : ServerTask
    {
        /// <summary>
        /// Only code in this assembly can create instances, and it provides the wrapper.
        /// </summary>
        internal RemoveUserDefinedEventServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveUserDefinedEvent
        /// </summary>
        public ServerTask Execute()
        {
            // Passes null, so ItemSelection is the only input this object contributes; set it
            // before calling.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveUserDefinedEvent", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Shares the "ItemSelection" key with the property below, so a key from here can
                // be assigned directly.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// Id of the user defined event to remove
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
                // Flags the wrapper as changed on each write, even one that repeats the current
                // value.
                Wrapper.IsDirty = true;
            }
        }
    }
}
