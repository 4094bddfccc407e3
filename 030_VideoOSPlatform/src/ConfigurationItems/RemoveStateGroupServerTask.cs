/*
 * Wraps the configuration API task "RemoveStateGroup": the caller stores the target ID in
 * ItemSelection, choosing it from ItemSelectionValues if wanted, and Execute then invokes the
 * method on the same wrapper.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveStateGroupServerTask : ServerTask
    {
        /// <summary>
        /// Only code inside the assembly can construct this; the base class receives the wrapper.
        /// </summary>
        internal RemoveStateGroupServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveStateGroup
        /// </summary>
        public ServerTask Execute()
        {
            // No arguments are passed, so the stored ItemSelection is the only input from this
            // object.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveStateGroup", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // The wrapper builds this dictionary on each read; nothing is cached here.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// ID of the state group to remove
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
                // Flags the wrapper as changed after every write, without checking the old value.
                Wrapper.IsDirty = true;
            }
        }
    }
}
