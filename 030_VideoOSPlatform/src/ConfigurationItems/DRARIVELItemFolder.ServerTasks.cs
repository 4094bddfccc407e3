using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// AddDRARIVELItemServerTask class.
    /// </summary>
    [ExcludeFromCodeCoverageAttribute()]
    public class AddDRARIVELItemServerTask : ServerTask
    {
        /// <summary>
        /// Construct new instance of AddDRARIVELItemServerTask. Internal, can only be called from within the assembly.
        /// </summary>
		internal AddDRARIVELItemServerTask(ConfigurationApiItemWrapper paramWrapper) : 
			base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the AddDRARIVELItem method.
        /// </summary>
        public ServerTask Execute()
        {
            // Runs the task with the parameters currently set on this wrapper, so Name must be
            // assigned before this call; each call starts a separate server run.
            return new ServerTask(this.Wrapper.ExecuteMethod("AddDRARIVELItem"));
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public System.String Name
        {
            get
            {
                return Wrapper.GetPropertyValue("Name");
            }

            set
            {
                Wrapper.SetPropertyValue("Name", value);
                // Marking dirty makes the new Name count as a change to be sent along with the
                // task's parameters.
                Wrapper.IsDirty = true;
            }
        }

	}

    /// <summary>
    /// RemoveDRARIVELItemServerTask class.
    /// </summary>
    [ExcludeFromCodeCoverageAttribute()]
    public class RemoveDRARIVELItemServerTask : ServerTask
    {
        /// <summary>
        /// Construct new instance of RemoveDRARIVELItemServerTask. Internal, can only be called from within the assembly.
        /// </summary>
		internal RemoveDRARIVELItemServerTask(ConfigurationApiItemWrapper paramWrapper)
			: base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the RemoveDRARIVELItem method.
        /// </summary>
        public ServerTask Execute()
        {
            // ItemSelection should be set to one of the ItemSelectionValues before executing.
            return new ServerTask(this.Wrapper.ExecuteMethod("RemoveDRARIVELItem"));
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
				// Allowed choices for ItemSelection as reported by the server; ItemSelection must
				// be set to one of them.
				return Wrapper.GetEnumValues("ItemSelection");
			}
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public System.String ItemSelection
        {
            get
            {
				return Wrapper.GetPropertyValue("ItemSelection");
			}

            set
            {
                Wrapper.SetPropertyValue("ItemSelection", value);
                // The setter does not check the value against ItemSelectionValues; the server
                // decides whether it is valid.
                Wrapper.IsDirty = true;
            }
        }
	}
}
