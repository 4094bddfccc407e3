/*
 * Adjusts the search tree node factory so that root nodes come out expanded with null entries
 * dropped, and view nodes, including the current-view node, cannot be selected; node creation
 * stays in the base factory, and each override only post-processes its result.
 */
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using System.Linq;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels
{
    internal class SmartSearchTreeNodeFactory : SearchTreeNodeFactory
    {
        /// <summary>
        /// The base factory gets whichever workroom is selected when this instance is built.
        /// </summary>
        public SmartSearchTreeNodeFactory(IControllerManager controllerManager)
            : base(Application.MainWindowManager.WorkroomController.SelectedWorkroom)
        {
        }

        protected override IEnumerable<TreeNodeBase> CreateRootNodes(TreeViewModel parentTree)
        {
            // Runs lazily: base roots are filtered and expanded only as the caller enumerates, so
            // no null root reaches the tree.
            foreach (var node in base.CreateRootNodes(parentTree).Where(x => x != null))
            {
                node.IsExpanded = true;
                yield return node;
            }
        }

        protected override TreeNodeBase CreateCurrentViewNode(TreeViewModel parentTree)
        {
            var node = base.CreateCurrentViewNode(parentTree);
            // A null from the base is returned unchanged rather than modified.
            if (node != null)
            {
                node.IsSelectable = false;
            }

            return node;
        }

        protected override TreeNodeBase CreateViewNode(TreeViewModel parentTree, object header, View view)
        {
            var node = base.CreateViewNode(parentTree, header, view);
            if (node != null)
            {
                node.IsSelectable = false;
            }

            return node;
        }
    }
}
