/*
 * Base class for asynchronous visitors over view tree nodes, with one Visit overload for each node
 * type. Each default does nothing and returns an already completed task, so a subclass overrides
 * only the node types it needs.
 */
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    public abstract class ViewTreeVisitorBase
    {
        /// <summary>
        /// Task.FromResult with a null object gives a finished Task without starting any work.
        /// </summary>
        internal virtual Task Visit(AllViewsNode node)
        {
            return Task.FromResult((object)null);
        }

        internal virtual Task Visit(CameraGroupNode node)
        {
            return Task.FromResult((object)null);
        }

        internal virtual Task Visit(CameraNode node)
        {
            return Task.FromResult((object)null);
        }

        internal virtual Task Visit(GroupNode node)
        {
            return Task.FromResult((object)null);
        }

        internal virtual Task Visit(PlaceholderNode node)
        {
            return Task.FromResult((object)null);
        }

        internal virtual Task Visit(ViewGroupNode node)
        {
            return Task.FromResult((object)null);
        }

        internal virtual Task Visit(ViewItemNode node)
        {
            return Task.FromResult((object)null);
        }

        internal virtual Task Visit(ViewNode node)
        {
            return Task.FromResult((object)null);
        }

        internal virtual Task Visit(SmartWallNode smartWallNode)
        {
            return Task.FromResult((object)null);
        }

        internal virtual Task Visit(SmartWallGroupNode smartWallGroupNode)
        {
            return Task.FromResult((object)null);
        }

        internal virtual Task Visit(SmartWallMonitorNode smartWallMonitorNode)
        {
            return Task.FromResult((object)null);
        }

        /// <summary>
        /// A visitor sets this to make Accept stop before the next node. The traversal reads it
        /// only between nodes.
        /// </summary>
        public bool IsCompleted { get; set; }
    }
}
