using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Wraps the RemoveRoleMember task. ItemSelection names the user to remove, chosen from
    /// ItemSelectionValues.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RemoveRoleMemberServerTask : ServerTask
    {
        internal RemoveRoleMemberServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveRoleMember
        /// </summary>
        public ServerTask Execute()
        {
            // Runs the task with the stored parameters and no extra arguments. The result is
            // returned as a new ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveRoleMember", null));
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
        /// The ID of the Basic or Windows User to remove from the Role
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
                // Marks the wrapper dirty after the user ID is set.
                Wrapper.IsDirty = true;
            }
        }
    }
}
