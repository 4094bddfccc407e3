/*
 * Wraps the configuration API task "UpdateFirmwareHardware", with one string input, StorageId,
 * which is stored on the wrapper and read there by Execute.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class UpdateFirmwareHardwareServerTask : ServerTask
    {
        internal UpdateFirmwareHardwareServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask UpdateFirmwareHardware
        /// </summary>
        public ServerTask Execute()
        {
            // Passes null, so StorageId must be set on the wrapper before this call; the result is
            // a new ServerTask.
            return new ServerTask(Wrapper.ExecuteMethod(@"UpdateFirmwareHardware", null));
        }

        /// <summary>
        /// The storage ID passed to the task
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string StorageId
        {
            get
            {
                return Wrapper.GetPropertyValue(@"StorageId");
            }
            set
            {
                Wrapper.SetPropertyValue(@"StorageId", value);
                // Raised on every assignment, changed or not.
                Wrapper.IsDirty = true;
            }
        }
    }
}
