/*
 * Represents one monitor of a video wall in the tree and orders monitors by the view shown on
 * them.
 */
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Universal.Utilities.Comparison;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// The 'SmartWalMonitorNode' node
    /// </summary>
    public class SmartWallMonitorNode : TreeNodeBase
    {
        private readonly Monitor _monitor;

        /// <inheritdoc />
        public SmartWallMonitorNode(TreeViewModel parentTree, ITreeNodeFactory factory, Monitor monitor)
            : base(parentTree, factory, monitor.Name, false)
        {
            _monitor = monitor;
            IconResourceKey = "ScTreeSmartwallMonitorImage";
        }

        /// <summary>
        /// Getter for current Monitor object which is being represented by current TreeView node.
        /// </summary>
        public Monitor Monitor => _monitor;

        /// <inheritdoc />
        public override Task Accept(ViewTreeVisitorBase visitor)
        {
            return visitor.Visit(this);
        }

        /// <inheritdoc />
        protected override int CompareToOverride(TreeNodeBase other)
        {
            SmartWallMonitorNode otherSmartWallMonitorNode = other as SmartWallMonitorNode;
            // Both monitors are expected to show a View. The smart wall node only creates monitor
            // nodes for monitors whose View cast succeeds.
            View v1 = Monitor.View as View;
            View v2 = otherSmartWallMonitorNode.Monitor.View as View;
            // Each flag is true when that view has a non-empty shortcut. For example, a monitor
            // whose view has shortcut "1" returns -1 against a monitor whose view has none, so
            // monitors with shortcuts come first.
            bool isNullOrEmptyThis = !string.IsNullOrEmpty(v1.Shortcut);
            bool isNullOrEmptyOther = !string.IsNullOrEmpty(v2.Shortcut);
            if (isNullOrEmptyThis && !isNullOrEmptyOther)
            {
                return -1;
            }

            if (!isNullOrEmptyThis && isNullOrEmptyOther)
            {
                return +1;
            }

            if (isNullOrEmptyThis && isNullOrEmptyOther)
            {
                // Only reached when both views have shortcuts. Equal shortcuts, or no shortcut on
                // either side, fall through to comparing the views' display names.
                int shortcutOrder = StringLogicalComparer.Compare(v1.Shortcut, v2.Shortcut);
                if (shortcutOrder != 0)
                {
                    return shortcutOrder;
                }
            }

            return StringLogicalComparer.Compare(v1.DisplayName, v2.DisplayName);
        }
    }
}
