using System.Collections.Generic;

using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ChangeDeviceRecordingStorage
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ChangeDeviceRecordingStorageServerTask : ServerTask
    {
        /// <summary>
        /// Holds the item selection and the move flag for "ChangeDeviceRecordingStorage".
        /// </summary>
        internal ChangeDeviceRecordingStorageServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ChangeDeviceRecordingStorage"));
        }

        ///<summary>
        ///Collection of possible values for the ChangeDeviceRecordingStorage ServerTask.
        ///</summary>
        ///<value>This Collection contains a list of the possible 
        ///values for ItemSelection. This property is a Dictionary<string,string> much like the Keys
        /// property of NameValueCollection. Each entry has the key as the name 
        /// of the value and the value as a string describing value.</value>
        public Dictionary<string, string> ItemSelectionValues
        { 
            get
            {               
                // Asks the wrapper for the allowed values each time; the dictionary keys are the
                // strings to assign to ItemSelection.
                return Wrapper.GetEnumValues("ItemSelection");
            }
        }
        ///<summary>
        ///Property used by the ChangeDeviceRecordingStorage ServerTask.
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
                // Not checked against ItemSelectionValues before sending.
                Wrapper.SetPropertyValue("ItemSelection", value);
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ChangeDeviceRecordingStorage ServerTask.
        ///</summary>
        ///<value>This property is a bool where true means move 
        ///data in current storage to new storage. Default value 
        ///is False. You set this property as a boolean. 
        /// When you get the property you get a textual representation 
        /// (since all properties are returned as strings), so you have 
        /// to convert the return value.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool MoveData
        {
            get
            {
                // The key is lower-case "moveData", unlike most other properties here; it must
                // match the server's name exactly.
                string s = Wrapper.GetPropertyValue("moveData");
                bool b = false;
                // Anything other than a parsable "True" or "False", including unset, reads as
                // false, the default.
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // bool.ToString writes "True" or "False", which bool.TryParse in the getter reads
                // back.
                Wrapper.SetPropertyValue("moveData", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
