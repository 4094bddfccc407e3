/*
 * Holds shared callbacks as settable properties: showing a tile's details list, showing an error
 * dialog, read and write permission checks, and VMO access handling. Each stays null until a
 * caller assigns it.
 */
using System.Windows;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.UI.Common.WPF
{
    public class FunctorCollectionBase : IFunctorCollectionBase
    {
        #region IFunctorCollectionBase Members
        public IFunctionObject<IDashboardTileViewModel> ShowDetailsList{ get; set; }
        public IFunctionObject<string> ShowErrorDialog { get; set; }
        public IFunctionObject<bool> HasReadPermission { get; set; }
        public IFunctionObject<bool> HasWritePermission { get; set; }
        public IHandledVmoAccess HandledVmoAccess { get; set; }
        #endregion
    }
}
