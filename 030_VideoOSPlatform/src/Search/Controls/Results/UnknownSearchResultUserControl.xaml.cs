/*
 * A result control whose Init accepts the data but does nothing with it, so the control shows only
 * what its XAML defines.
 */
namespace VideoOS.Platform.Search.Controls.Results
{
    internal partial class UnknownSearchResultUserControl 
    {
        public UnknownSearchResultUserControl()
        {
            InitializeComponent();
        }

        public override void Init(SearchResultData searchResultData)
        {

        }
    }
}
