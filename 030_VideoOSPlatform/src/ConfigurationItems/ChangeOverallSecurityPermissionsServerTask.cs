using System.Collections.Generic;
using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ChangeOverallSecurityPermissions
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ChangeOverallSecurityPermissionsServerTask : ServerTask
    {
        /// <summary>
        /// Holds the security namespace for "ChangeOverallSecurityPermissions".
        /// </summary>
        internal ChangeOverallSecurityPermissionsServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ChangeOverallSecurityPermissions"));
        }

        ///<summary>
        ///Collection of possible values for the ChangeOverallSecurityPermissions ServerTask.
        ///</summary>
        ///<value>This Collection contains a list of the possible 
        ///values for SecurityNamespace. This property is a Dictionary<string,string> much like the Keys
        /// property of NameValueCollection. Each entry has the key as the name 
        /// of the value and the value as a string describing value.</value>
        public Dictionary<string, string> SecurityNamespaceValues
        { 
            get
            {               
                // The keys returned here are the accepted strings for SecurityNamespace; the list
                // is fetched anew on each get.
                return Wrapper.GetEnumValues("SecurityNamespace");
            }
        }
        ///<summary>
        ///Property used by the ChangeOverallSecurityPermissions ServerTask.
        ///</summary>
        ///<value>This property is a string containing the SecurityNamespace value.
        /// Value should be from the SecurityNamespaceValues enumerator.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string SecurityNamespace
        {
            get
            {
                return Wrapper.GetPropertyValue("SecurityNamespace");
            }
            set
            {
                // Not checked against SecurityNamespaceValues; an unlisted value fails only when
                // Execute runs.
                Wrapper.SetPropertyValue("SecurityNamespace", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
