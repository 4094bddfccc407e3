using System.Collections.Generic;
using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by DefaultPtzPreset
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class DefaultPtzPresetServerTask : ServerTask
    {
        /// <summary>
        /// Carries only the item selection for "DefaultPtzPreset".
        /// </summary>
        internal DefaultPtzPresetServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("DefaultPtzPreset"));
        }

        ///<summary>
        ///Collection of possible values for the DefaultPtzPreset ServerTask.
        ///</summary>
        ///<value>This Collection contains a list of the possible 
        ///values for parameter ItemSelection. This property is a Dictionary<string,string> much like the Keys
        /// property of NameValueCollection. Each entry has the key as the name 
        /// of the value and the value as a string describing value.</value>
        public Dictionary<string, string> ItemSelectionValues
        { 
            get
            {               
                // The keys are the allowed ItemSelection strings for this task.
                return Wrapper.GetEnumValues("ItemSelection");
            }
        }
        ///<summary>
        ///Property used by the DefaultPtzPreset ServerTask.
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
                // An unlisted value is only rejected when Execute runs.
                Wrapper.SetPropertyValue("ItemSelection", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
