/*
 * Placeholder result view that ignores its result data; when closed it raises ReadyToBeRecycled so
 * the recycling mechanism it implements can hand it out again.
 */
using System;
using VideoOS.Platform.Search;
using VideoOS.UI.Common.WPF.Utils.RecyclingFactory;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Results
{
    /// <summary>
    /// Interaction logic for UnknownSearchResultUserControl.xaml
    /// </summary>
    internal partial class UnknownSearchResultUserControl : SearchResultUserControl, IRecyclableItem
    {
        public event EventHandler ReadyToBeRecycled;
        public UnknownSearchResultUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing from the result is bound, so the control shows only what its XAML defines.
        /// </summary>
        public override void Init(SearchResultData searchResultData)
        {
        }

        public override void Close()
        {
            ReadyToBeRecycled?.Invoke(this, EventArgs.Empty);
        }
    }
}
