/*
 * Tree item data that adds a settable tooltip string to the base item data; SiteTreeView reads it
 * when the item's panel loads.
 */
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType
{
    internal class SiteTreeViewItemData : TreeViewItemData
    {
        #region Private fields

        private string _toolTip;

        #endregion

        #region Public methods

        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        #endregion

        #region  Internal methods

        /// <summary>
        /// Passes every argument unchanged to the base tree item; the tooltip starts null until it
        /// is set.
        /// </summary>
        internal SiteTreeViewItemData(object identifier, object header, bool hasPossibleSubItems, TreeViewItemData parent) :
            base(identifier, header, hasPossibleSubItems, parent)
        {
        }

        #endregion
    }
}
