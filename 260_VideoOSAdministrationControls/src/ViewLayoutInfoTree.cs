using System;
using System.Drawing;
using System.Globalization;
using VideoOS.Management.VmoClient;
using VideoOS.Common.SharedComponent;
using VideoOS.Common.SharedComponent.Layout;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// View layout object
    /// </summary>
    public sealed class ViewLayoutInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
    {
        private Bitmap _viewLayoutIcon;

        /// <summary>
        /// Get the view layout object
        /// </summary>
        public ViewLayout ViewLayout { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewLayoutInfoTree"/> class.
        /// </summary>
        /// <param name="viewLayout">The view layout object.</param>
        /// <param name="icon">The icon for this view layout.</param>
        public ViewLayoutInfoTree(ViewLayout viewLayout, Bitmap icon)
        {
            ViewLayout = viewLayout;
            _viewLayoutIcon = icon;
        }


        /// <summary>
        /// The RenderIcon is called from the tree for each iteration of the OnPaint methoed.
        /// By overriding this method, you can change the icon of the node dynamically based on
        /// the internal state of the item.
        /// </summary>
        /// <param name="e">empty - for future use</param>
        public override Bitmap RenderIcon(EventArgs e)
        {
            return _viewLayoutIcon;
        }

        /// <summary>
        /// The tooltip for the node
        /// </summary>
        public string ToolTip
        {
            get
            {
                // The tooltip shows the layout name, not a description.
                return ViewLayout.Name;
            }
        }

        #region ITreeSortComparable Members

        public int SortOrderGroup => 19;

        /// <summary>
        /// For comparing in the same SortOrderGroup
        /// </summary>
        public string SortKey => ViewHandling.CreateViewDataFromViewLayout(ViewLayout.DefinitionXml, ViewLayout.Name).ViewItemsInfo.Count.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Compare this object with other
        /// </summary>
        /// <param name="other">Object to compare with this one</param>
        public int CompareTo(object other)
        {
            if (!(other is ViewLayoutInfoTree otherItem))
                return 0;

            // Layouts sort by view item count, compared numerically through the alphanumeric
            // comparer, so 4 comes before 16. Layouts with the same count compare as equal.
            return AlphanumericComparatorFast.CompareStrings(SortKey, otherItem.SortKey);
        }
        #endregion ITreeSortComparable Members
    }
}
