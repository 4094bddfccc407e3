using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Utility;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// Represents a tree node for a <see cref="ViewItemBase"/>.
    /// </summary>
    public class ViewItemNode : TreeNodeBase
    {
        private readonly ViewItemBase _viewItem;
        private readonly bool _isOnCurrentView;
        private readonly int _viewItemIndex;

        /// <summary>
        /// Created without children, so no placeholder is added and the node stays a leaf.
        /// </summary>
        internal ViewItemNode(TreeViewModel parentTree, ITreeNodeFactory factory, object header, ViewItemBase viewItem, bool isOnCurrentView, int viewItemIndex) :
            base(parentTree, factory, header, false)
        {
            _viewItem = viewItem;
            _isOnCurrentView = isOnCurrentView;
            // Position in the view's full item list, hidden items included.
            _viewItemIndex = viewItemIndex;
        }

        /// <summary>
        /// Gets the view item.
        /// </summary>
        public ViewItemBase ViewItem
        {
            get { return _viewItem; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is on current view.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is on current view; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnCurrentView
        {
            get { return _isOnCurrentView; }
        }


        /// <summary>
        /// Gets the index of the view item in its view.
        /// </summary>
        public int ViewItemIndex
        {
            get { return _viewItemIndex; }
        }

        /// <inheritdoc/>
        public override async Task Accept(ViewTreeVisitorBase visitor)
        {
            await visitor.Visit(this);
        }
    }
}
