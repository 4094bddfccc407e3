using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// Specialize context being passed from the base GIS Map plugin, when the position of a map item is about to be changed or have changed
    /// </summary>
    public class MapItemPositionChangedUIContext : UIContext
    {
        /// <summary>
        /// Copies exactly what the UIContext copy constructor copies, and shares its rejection of a
        /// null source.
        /// </summary>
        public MapItemPositionChangedUIContext([NotNull] UIContext source) : base(source)
        {
        }
    }
}
