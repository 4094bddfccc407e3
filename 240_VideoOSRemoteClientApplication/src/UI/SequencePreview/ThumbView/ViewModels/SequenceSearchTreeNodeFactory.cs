using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Application.UI.Search;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels
{
    /// <summary>
    /// A SearchTreeNodeFactory whose root nodes are expanded.
    /// </summary>
    class SequenceSearchTreeNodeFactory : SearchTreeNodeFactory
    {
        public SequenceSearchTreeNodeFactory(IControllerManager controllerManager)
            : base(Application.MainWindowManager.WorkroomController.SelectedWorkroom)
        {

        }

        /// <summary>
        /// Create root nodes, skipping empty ones and expanding the rest.
        /// </summary>
        /// <param name="parentTree"></param>
        /// <returns></returns>
        protected override IEnumerable<TreeNodeBase> CreateRootNodes(TreeViewModel parentTree)
        {
            // Null root nodes from the base factory are dropped, and every remaining root is
            // expanded.
            foreach(TreeNodeBase node in base.CreateRootNodes(parentTree).Where(x => x != null))
            {
                // Expansion happens lazily, as each node is enumerated.
                node.IsExpanded = true;
                yield return node;
            }
        }
    }
}
