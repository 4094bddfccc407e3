/*
 * Holds one settable metadata string for a camera; the type has no other members or behavior.
 */
using VideoOS.Platform;
using VideoOS.Platform.SDK.Platform;

namespace Lanmerel.Keep.Windows.Plugins.Calbevia
{
    public class CalbeviaCameraItem
    {
        #region Properties

        public string Metadata { get; set; }

        #endregion
    }
}
