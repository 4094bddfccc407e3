using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ChangeLicense
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ChangeLicenseServerTask : ServerTask
    {
        /// <summary>
        /// Carries only the license string for "ChangeLicense".
        /// </summary>
        internal ChangeLicenseServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ChangeLicense"));
        }

        ///<summary>
        ///Property used by the ChangeLicense ServerTask.
        ///</summary>
        ///<value>This property is a string containing the license.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string License
        {
            get
            {
                return Wrapper.GetPropertyValue("License");
            }
            set
            {
                // The license text is passed through unchanged, with no format check here.
                Wrapper.SetPropertyValue("License", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
