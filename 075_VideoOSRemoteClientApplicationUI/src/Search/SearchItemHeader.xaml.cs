using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    /// <summary>
    /// Interaction logic for SearchItemHeader.xaml
    /// </summary>
    public partial class SearchItemHeader : UserControl
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchItemHeader"/> class.
        /// </summary>
        public SearchItemHeader()
        {
            // No logic here. The header's content and bindings are all defined in
            // SearchItemHeader.xaml.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
