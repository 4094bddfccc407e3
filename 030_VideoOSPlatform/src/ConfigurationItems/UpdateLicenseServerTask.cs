/*
 * Wraps the configuration API task "UpdateLicense", whose only input is the License string, stored
 * on the wrapper before Execute runs the method.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class UpdateLicenseServerTask : ServerTask
    {
        internal UpdateLicenseServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask UpdateLicense
        /// </summary>
        public ServerTask Execute()
        {
            // Sends no arguments, so License has to be assigned first; the result returns as a
            // plain ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod(@"UpdateLicense", null));
        }

        /// <summary>
        /// The license that should be updated
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string License
        {
            get
            {
                return Wrapper.GetPropertyValue(@"License");
            }
            set
            {
                Wrapper.SetPropertyValue(@"License", value);
                // Marks the wrapper changed on every write, without checking the previous value.
                Wrapper.IsDirty = true;
            }
        }
    }
}
