/*
 * Takes the root nodes produced by the base search tree factory, drops any null entries, and marks
 * each remaining root as expanded, so the tree first appears with its top level already opened.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

/// <summary>
/// This subclass modifies the default tree and expands the root nodes.
/// </summary>
internal class CameraSearchTreeNodeFactory : SearchTreeNodeFactory
{
    public CameraSearchTreeNodeFactory([NotNull] IWorkroom workroom) : base(workroom) { }

    protected override IEnumerable<TreeNodeBase> CreateRootNodes(TreeViewModel parentTree)
    {
        foreach (TreeNodeBase rootNode in base.CreateRootNodes(parentTree)
                                              .Where(x => x != null))
        {
            // The node is expanded before it is yielded, so whoever enumerates the roots receives
            // nodes that are already open.
            rootNode.IsExpanded = true;
            yield return rootNode;
        }
    }
}
