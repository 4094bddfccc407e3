using System.Windows;

namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// This class contains information about attribution of a map source.
    /// </summary>
    public class MapAttribution
    {
        /// <summary>
        /// Neither argument is checked. A null link means the name is shown without a hyperlink.
        /// </summary>
        public MapAttribution(string displayName, string link)
        {
            DisplayName = displayName;
            Link = link;
        }

        /// <summary>
        /// This string should be displayed in the attribution. It may be truncated, if the control 
        /// displaying it is too small.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// If this is not null, then field DisplayName should be a hyperlink with this as its link.
        /// </summary>
        public string Link { get; private set; }
    }
}
