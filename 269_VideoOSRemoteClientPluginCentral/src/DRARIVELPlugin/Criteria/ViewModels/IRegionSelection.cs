using System.Drawing;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
    /// <summary>
    /// Object representing a selection in a camera view item.
    /// </summary>
    public interface IRegionSelection : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets whether a selection has been made.
        /// </summary>
        bool HasSelectedRegion { get; }

        /// <summary>
        /// Gets selected mask.
        /// </summary>
        string Mask { get; set; }

        /// <summary>
        /// Gets size of selected region.
        /// </summary>
        Size Size { get; set; }
    }
}
