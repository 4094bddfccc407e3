/*
 * Carries the server address that is serialized into each imported camera's metadata.
 */
namespace Lanmerel.Keep.Windows.Plugins.Calbevia
{
    public class Metadata
    {
        #region Properties

        public string Server { get; set; }

        #endregion
    }
}
