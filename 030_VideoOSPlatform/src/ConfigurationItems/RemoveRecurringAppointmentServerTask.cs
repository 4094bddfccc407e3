/*
 * Wraps the configuration API task "RemoveRecurringAppointment": callers store the target's ID in
 * ItemSelection, choosing from the pairs in ItemSelectionValues if they wish, and then call
 * Execute, which invokes the method on the shared wrapper.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveRecurringAppointmentServerTask : ServerTask
    {
        /// <summary>
        /// Internal, so callers outside the assembly get instances from elsewhere rather than
        /// building them.
        /// </summary>
        internal RemoveRecurringAppointmentServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveRecurringAppointment
        /// </summary>
        public ServerTask Execute()
        {
            // Sends null as the argument list, so the stored ItemSelection must be set before this
            // call; the outcome is returned wrapped in a fresh ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveRecurringAppointment", null));
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Uses the same "ItemSelection" key as the property below, which keeps the choices
                // and the stored value aligned.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// The ID of the recurring appointment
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
                // Marked dirty after each write, without checking for a change.
                Wrapper.IsDirty = true;
            }
        }
    }
}
