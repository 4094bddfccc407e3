/*
 * Wraps the configuration API task "RemoveRegisteredClaim": the target is chosen by ItemSelection,
 * whose allowed entries come from ItemSelectionValues, and Execute calls the server method of that
 * name on the wrapper holding the choice.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveRegisteredClaimServerTask : ServerTask
    {
        /// <summary>
        /// Internal constructor; the base class stores the wrapper shared by all members below.
        /// </summary>
        internal RemoveRegisteredClaimServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveRegisteredClaim
        /// </summary>
        public ServerTask Execute()
        {
            // Passes null, so any input the server receives comes from properties already set on
            // the wrapper.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveRegisteredClaim", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Returns whatever dictionary the wrapper builds for the "ItemSelection" key; this
                // class adds nothing to it.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// The ID of the registered claim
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
                // The dirty flag goes up on every assignment, including a repeat of the current
                // value.
                Wrapper.IsDirty = true;
            }
        }
    }
}
