using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    /// <summary>
    /// Interaction logic for SearchItemSeparator.xaml
    /// </summary>
    public partial class SearchItemSeparator : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchItemSeparator"/> class.
        /// </summary>
        public SearchItemSeparator()
        {
            // No logic here. The separator's look is defined entirely in SearchItemSeparator.xaml
            // and its bindings.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
