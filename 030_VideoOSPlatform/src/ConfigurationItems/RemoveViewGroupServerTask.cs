/*
 * Wraps the configuration API task "RemoveViewGroup", which takes two inputs: ItemSelection,
 * chosen from ItemSelectionValues, and a RemoveMembers flag. The flag is stored on the wrapper as
 * text and parsed back when read, so an unreadable stored value always reads as false. Both inputs
 * must be set before Execute, which sends no arguments of its own.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveViewGroupServerTask : ServerTask
    {
        internal RemoveViewGroupServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveViewGroup
        /// </summary>
        public ServerTask Execute()
        {
            // Null arguments mean both RemoveMembers and ItemSelection come from the wrapper, so
            // set them first.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveViewGroup", null));
        }

        /// <summary>
        /// Remove members
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool RemoveMembers
        {
            get
            {
                string value = Wrapper.GetPropertyValue(@"RemoveMembers");
                bool ret;
                // bool.TryParse ignores case and surrounding white space, so "true" or " TRUE "
                // read as true, while null, empty or "1" fail and fall through to false.
                if (bool.TryParse(value, out ret))
                {
                    return ret;
                }
                return false;
            }
            set
            {
                // bool.ToString gives "True" or "False", which the getter's TryParse reads back
                // unchanged.
                Wrapper.SetPropertyValue(@"RemoveMembers", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// User-friendly key-value pairs for ItemSelection
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Read under the same key that ItemSelection uses, so the two stay in step.
                return Wrapper.GetEnumValues(@"ItemSelection");
            }
        }

        /// <summary>
        /// The ID of the view group to remove from the management server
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
                // Like RemoveMembers, every write raises the dirty flag.
                Wrapper.IsDirty = true;
            }
        }
    }
}
