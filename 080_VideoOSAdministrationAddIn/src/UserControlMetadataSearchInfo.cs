/*
 * Windows Forms control that hosts a WPF metadata search category view in an ElementHost.
 * LoadMetadataCategory binds a view model to it by setting the DataContext.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Integration;
using VideoOS.Administration.WpfControls;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlMetadataSearchInfo : System.Windows.Forms.UserControl
    {
        public UserControlMetadataSearchInfo()
        {
            InitializeComponent();
            // Created after InitializeComponent, because the host that receives it is created
            // there.
            _metadataSearchCategoryUserControl = new MetadataSearchCategoryUserControl();
            metadataSearchCategoryHost.Child = _metadataSearchCategoryUserControl;
        }

        internal void LoadMetadataCategory(IMetadataSearchCategoryViewModel metadataSearchCategoryViewModel)
        {
            _metadataSearchCategoryUserControl.DataContext = metadataSearchCategoryViewModel;
        }
    }
}
