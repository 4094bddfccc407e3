using System.Collections.Generic;
using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by CopyRole
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class CopyRoleServerTask : ServerTask
    {
        /// <summary>
        /// Holds the selection, the new name and the description for "CopyRole".
        /// </summary>
        internal CopyRoleServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("CopyRole"));
        }

        ///<summary>
        ///Collection of possible values for the CopyRole ServerTask.
        ///</summary>
        ///<value>This Collection contains a list of the possible 
        ///values for parameter ItemSelection. This property is a Dictionary<string,string> much like the Keys
        /// property of NameValueCollection. Each entry has the key as the name 
        /// of the value and the value as a string describing value.</value>
        public Dictionary<string, string> ItemSelectionValues
        { 
            get
            {               
                // The keys are the accepted ItemSelection strings; they are read again from the
                // wrapper on each get.
                return Wrapper.GetEnumValues("ItemSelection");
            }
        }
        ///<summary>
        ///Property used by the CopyRole ServerTask.
        ///</summary>
        ///<value>This property is a string containing the ItemSelection value.
        /// Value should be from the ItemSelectionValues enumerator.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ItemSelection
        {
            get
            {
                return Wrapper.GetPropertyValue("ItemSelection");
            }
            set
            {
                // Not checked against ItemSelectionValues on the client.
                Wrapper.SetPropertyValue("ItemSelection", value);
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the CopyRole ServerTask.
        ///</summary>
        ///<value>This property is a string containing the new name.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get
            {
                return Wrapper.GetPropertyValue("Name");
            }
            set
            {
                // The name of the copy; it is not checked here for clashes with existing roles.
                Wrapper.SetPropertyValue("Name", value);
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the CopyRole ServerTask.
        ///</summary>
        ///<value>This property is a string containing new description.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Description
        {
            get
            {
                return Wrapper.GetPropertyValue("Description");
            }
            set
            {
                // The description is optional text, stored as given.
                Wrapper.SetPropertyValue("Description", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
