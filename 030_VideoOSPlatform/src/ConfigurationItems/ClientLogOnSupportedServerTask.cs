using System.Collections.Generic;
using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ClientLogOnSupported
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ClientLogOnSupportedServerTask : ServerTask
    {
        /// <summary>
        /// Holds the client type and the user name for "ClientLogOnSupported".
        /// </summary>
        internal ClientLogOnSupportedServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ClientLogOnSupported"));
        }

        ///<summary>
        ///Collection of possible ClientApplicationTypeValues.
        ///</summary>
        ///<value>This Collection contains a list of the possible 
        ///values for ClientApplicationType. This property is a Dictionary<string,string> much like the Keys
        /// property of NameValueCollection. Each entry has the key as the name 
        /// of the value and the value as a string describing value.</value>
        public Dictionary<string, string> ClientApplicationTypeValues
        { 
            get
            {               
                // The keys are the valid strings for ClientApplicationType.
                return Wrapper.GetEnumValues("ClientApplicationType");
            }
        }
        ///<summary>
        ///Property used by the ClientLogOnSupported ServerTask.
        ///</summary>
        ///<value>This property is a string containing the ClientApplicationType value.
        /// Value should be from the ClientApplicationTypeValues enumerator.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClientApplicationType
        {
            get
            {
                return Wrapper.GetPropertyValue("ClientApplicationType");
            }
            set
            {
                // Any string is stored; only the server rejects a type that is not listed.
                Wrapper.SetPropertyValue("ClientApplicationType", value);
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ClientLogOnSupported ServerTask.
        ///</summary>
        ///<value>This property is a string containing the 
        ///user name.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string UserName
        {
            get
            {
                return Wrapper.GetPropertyValue("UserName");
            }
            set
            {
                // The user name is passed as given, with no trimming or case change.
                Wrapper.SetPropertyValue("UserName", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
