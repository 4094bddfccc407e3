using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ChangeSecurityPermissions
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ChangeSecurityPermissionsServerTask : ServerTask
    {
        /// <summary>
        /// Carries the role or user path for "ChangeSecurityPermissions".
        /// </summary>
        internal ChangeSecurityPermissionsServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ChangeSecurityPermissions"));
        }

        ///<summary>
        ///Property used by the ChangeSecurityPermissions ServerTask.
        ///</summary>
        ///<value>This property is a string containing a role path or a user path 
        ///to change security permissions. Format: Guid, example: 
        ///64e67386-4efc-496f-b2f3-331ed9b4a9cf.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string UserPath
        {
            get
            {
                return Wrapper.GetPropertyValue("UserPath");
            }
            set
            {
                // Expected to be a Guid string for a role or user; not validated here.
                Wrapper.SetPropertyValue("UserPath", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
