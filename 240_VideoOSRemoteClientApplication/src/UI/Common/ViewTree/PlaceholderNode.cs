/*
 * Shows the loading-nodes text as a tree entry. It carries no data of its own and only forwards
 * visitors to their placeholder overload of Visit.
 */
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree.resources;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// The placeholder node
    /// </summary>
    public class PlaceholderNode : TreeNodeBase
    {
        /// <inheritdoc />
        public PlaceholderNode(TreeViewModel parentTree, ITreeNodeFactory factory)
            : base(parentTree, factory, Strings.LoadingNodesText, false)
        {
        }

        /// <inheritdoc />
        public override async Task Accept(ViewTreeVisitorBase visitor)
        {
            await visitor.Visit(this);
        }
    }
}
