/*
 * Wraps the configuration API task "SetClientTimeProfile": the caller stores an ID in
 * ItemSelection, choosing from ItemSelectionValues if wanted, and Execute invokes the method on
 * the wrapper holding it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class SetClientTimeProfileServerTask : ServerTask
    {
        /// <summary>
        /// Internal constructor; the base class stores the wrapper used by every member below.
        /// </summary>
        internal SetClientTimeProfileServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask SetClientTimeProfile
        /// </summary>
        public ServerTask Execute()
        {
            // No arguments are passed, so the stored ItemSelection is this object's only input to
            // the call.
            return new ServerTask(Wrapper.ExecuteMethod(@"SetClientTimeProfile", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // The wrapper builds the dictionary on each read; this class caches nothing.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// Id of the client time profile to be set as default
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
                // Marks the wrapper changed after each write, even a repeated one.
                Wrapper.IsDirty = true;
            }
        }
    }
}
