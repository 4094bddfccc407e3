/*
 * Builds the serialization path patterns that decide which parts of a VideoOS tree view its
 * automation peer exposes. They cover the tree view itself, the selected item and each entry of
 * the items source. For both the selected item and the source entries, items that are
 * VideoOSTreeViewItem get action paths from their Actions property, and items with the ! filter
 * get them from the property named by the tree view's ItemActionsPropertyName.
 */
using System.Collections.Generic;
using VideoOS.Platform.UI.Automation.Serialization;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSTreeViewAutomationPeer : VideoOSAutomationPeerBase
    {
        internal VideoOSTreeViewAutomationPeer(VideoOSTreeView owner) : base(owner)
        {
        }

        protected override List<AutomationObjectSerializationPath> GetAutomationPathPatterns()
        {
            // The cast holds because the constructor accepts only a VideoOSTreeView as owner.
            var treeView = (VideoOSTreeView) Owner;
            var allPropertyPath = new List<AutomationObjectSerializationPath>();
            allPropertyPath.Add(new AutomationObjectSerializationPath("*"));
            allPropertyPath.Add(new AutomationObjectSerializationPath(
                $"{VideoOSTreeView.SelectedItemProperty}.*"));
            // Each of the two GenerateActionsPaths calls that follow pairs a type-filtered
            // selected-item path with its action property name.
            allPropertyPath.AddRange(GenerateActionsPaths(
                $"({typeof(VideoOSTreeViewItem).AssemblyQualifiedName}){VideoOSTreeView.SelectedItemProperty}",
                "Actions"));
            allPropertyPath.AddRange(GenerateActionsPaths(
                $"(!{typeof(VideoOSTreeViewItem).AssemblyQualifiedName}){VideoOSTreeView.SelectedItemProperty}",
                treeView.ItemActionsPropertyName));
            // The [] suffix targets the entries of the items source, not the selected item.
            allPropertyPath.Add(new AutomationObjectSerializationPath(
                $"{VideoOSTreeView.ItemsSourceProperty}[].*"));
            allPropertyPath.AddRange(GenerateActionsPaths(
                $"{VideoOSTreeView.ItemsSourceProperty}[({typeof(VideoOSTreeViewItem).AssemblyQualifiedName})]",
                "Actions"));
            allPropertyPath.AddRange(GenerateActionsPaths($"{VideoOSTreeView.ItemsSourceProperty}[(!{typeof(VideoOSTreeViewItem).AssemblyQualifiedName})]", treeView.ItemActionsPropertyName));
            return allPropertyPath;
        }
    }
}
