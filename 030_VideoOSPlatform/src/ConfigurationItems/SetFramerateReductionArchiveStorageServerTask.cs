/*
 * Wraps the configuration API task "SetFramerateReductionArchiveStorage", whose one input is a
 * bool stored on the wrapper as text, written with bool.ToString and read back with bool.TryParse;
 * Execute runs the method once the flag is set.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class SetFramerateReductionArchiveStorageServerTask : ServerTask
    {
        /// <summary>
        /// Internal, so instances come only from inside the assembly.
        /// </summary>
        internal SetFramerateReductionArchiveStorageServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask SetFramerateReductionArchiveStorage
        /// </summary>
        public ServerTask Execute()
        {
            // Passes null, so FramerateReductionEnabled must be set before the call for the server
            // to see it.
            return new ServerTask(Wrapper.ExecuteMethod(@"SetFramerateReductionArchiveStorage", null));
        }

        /// <summary>
        /// Enable or disable the framerate reduction when this archive become default for a storage
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool FramerateReductionEnabled
        {
            get
            {
                string value = Wrapper.GetPropertyValue(@"FramerateReductionEnabled");
                bool ret;
                // Case-insensitive parse: "false" or "False" read as false, and so do null, empty
                // or "0", since they fail to parse.
                if (bool.TryParse(value, out ret))
                {
                    return ret;
                }
                return false;
            }
            set
            {
                // Stores "True" or "False", then marks the wrapper dirty.
                Wrapper.SetPropertyValue(@"FramerateReductionEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
