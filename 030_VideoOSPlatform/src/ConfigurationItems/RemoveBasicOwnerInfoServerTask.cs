using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Parameter class for method 'RemoveBasicOwnerInfo'
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RemoveBasicOwnerInfoServerTask : ServerTask
    {
        /// <summary>
        /// The possible names and values of key SelectToRemove. Returned dictionary has the values as keys and names as values
        /// </summary>
        [Obsolete("Deprecated. Please use ItemSelectionValues instead")]
        public Dictionary<string, string> SelectToRemoveValues
        {
            // Kept for older callers; new code reads ItemSelectionValues.
            get
            {
                return Wrapper.GetEnumValues("SelectToRemove");
            }
        }
        /// <summary>
        /// The tag selected for removal
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        [Obsolete("Deprecated. Please use ItemSelection instead")]
        public string SelectToRemove
        {
            get
            {
                // This is a separate key from ItemSelection; setting one does not set the other.
                string prop = Wrapper.GetPropertyValue("SelectToRemove");
                return prop;
            }
            set
            {
                Wrapper.SetPropertyValue("SelectToRemove", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Internal, so instances come only from BasicOwnerInformation.RemoveBasicOwnerInfo().
        /// </summary>
        internal RemoveBasicOwnerInfoServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {            
        }
        /// <summary>
        /// Execute the server task logic for ExecuteMethod('RemoveBasicOwnerInfo'), when all end-user set operations are done
        /// </summary>
        /// <returns>Returns the Returns the new serverTask for next step on execution path.</returns>
        public ServerTask Execute()
        {
            // Runs the method with whatever parameters have been set on this object so far.
            return new ServerTask(Wrapper.ExecuteMethod("RemoveBasicOwnerInfo"));
        }
        /// <summary>
        /// The possible names and values of key ItemSelection. Returned dictionary has the values as keys and names as values
        /// </summary>
        public Dictionary<string, string> ItemSelectionValues
        {
            get
            {
                // Keys are the values to assign to ItemSelection and values are display names.
                return Wrapper.GetEnumValues("ItemSelection");
            }
        }
        /// <summary>
        /// The tag selected for removal
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ItemSelection
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("ItemSelection");
                return prop;
            }
            set
            {
                // Marked dirty so the selection is picked up when Execute runs.
                Wrapper.SetPropertyValue("ItemSelection", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
