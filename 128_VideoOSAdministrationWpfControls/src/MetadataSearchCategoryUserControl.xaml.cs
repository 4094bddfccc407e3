namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// Shows a metadata search category (its DataContext, an IMetadataSearchCategoryViewModel):
    /// the description, the category's check box and one check box per filter.
    /// </summary>
    public partial class MetadataSearchCategoryUserControl : System.Windows.Controls.UserControl
    {
        public MetadataSearchCategoryUserControl()
        {
            InitializeComponent();
        }
    }
}
