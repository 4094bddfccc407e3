using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    /// <summary>
    /// Interaction logic for SearchItem.xaml
    /// </summary>
    public partial class SearchItem : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchItem"/> class.
        /// </summary>
        public SearchItem()
        {
            // No logic here. Everything a result row shows comes from SearchItem.xaml and its data
            // context.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
