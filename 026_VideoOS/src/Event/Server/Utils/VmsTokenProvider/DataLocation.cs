using VideoOS.Event.Server.Resources;

namespace VideoOS.Event.Server.Utils.VmsTokenProvider
{
    /// <summary>
    /// The event server's data directory, below which its IDP secret is kept.
    /// </summary>
    public class DataLocation : IDataLocation
    {
        public string AbsolutePath => OemResources.DataDirectory;
    }
}
