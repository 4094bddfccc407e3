using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by GetInternalUnitPath
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class GetInternalUnitPathServerTask : ServerTask
    {
        /// <summary>
        /// Carries only the external id for "GetInternalUnitPath".
        /// </summary>
        internal GetInternalUnitPathServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("GetInternalUnitPath"));
        }

        ///<summary>
        ///Property used by the GetInternalUnitPath ServerTask.
        ///</summary>
        ///<value>This property is a string containing the ExternalId.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExternalId
        {
            get
            {
                return Wrapper.GetPropertyValue("ExternalId");
            }
            set
            {
                // The external id is passed through unchanged; the resolved path comes back in the
                // ServerTask returned by Execute.
                Wrapper.SetPropertyValue("ExternalId", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
