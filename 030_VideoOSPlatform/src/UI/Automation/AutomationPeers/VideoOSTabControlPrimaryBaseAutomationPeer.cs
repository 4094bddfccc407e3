/*
 * Builds the serialization path patterns that decide which parts of a primary tab control its
 * automation peer exposes. The patterns cover the control itself, the selected item and each entry
 * of the items source. Action paths are split by item type: a parenthesised
 * VideoOSTabControlPrimaryItem type name is paired with the fixed Actions property, while the same
 * type name with a leading ! is paired with the property named by the control's
 * ItemActionsPropertyName.
 */
using System.Collections.Generic;
using VideoOS.Platform.UI.Automation.Serialization;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSTabControlPrimaryBaseAutomationPeer : VideoOSAutomationPeerBase
    {
        internal VideoOSTabControlPrimaryBaseAutomationPeer(VideoOSTabControlPrimaryBase owner) : base(owner)
        {
        }

        protected override List<AutomationObjectSerializationPath> GetAutomationPathPatterns()
        {
            // The cast relies on the constructor accepting only a VideoOSTabControlPrimaryBase as
            // owner.
            var tabBase = (VideoOSTabControlPrimaryBase) Owner;
            var allPropertyPath = new List<AutomationObjectSerializationPath>();
            allPropertyPath.Add(new AutomationObjectSerializationPath("*"));
            allPropertyPath.Add(new AutomationObjectSerializationPath(
                $"{VideoOSTabControlPrimaryBase.SelectedItemProperty}.*"));
            // The selected item gets two action path sets, one per type-name filter, each built by
            // GenerateActionsPaths with its own action property name.
            allPropertyPath.AddRange(GenerateActionsPaths(
                $"({typeof(VideoOSTabControlPrimaryItem).AssemblyQualifiedName}){VideoOSTabControlPrimaryBase.SelectedItemProperty}",
                "Actions"));
            allPropertyPath.AddRange(GenerateActionsPaths(
                $"(!{typeof(VideoOSTabControlPrimaryItem).AssemblyQualifiedName}){VideoOSTabControlPrimaryBase.SelectedItemProperty}",
                tabBase.ItemActionsPropertyName));
            // The [] suffix applies the pattern to the entries of the items source, where the
            // earlier pattern applied to the selected item.
            allPropertyPath.Add(new AutomationObjectSerializationPath(
                $"{VideoOSTabControlPrimaryBase.ItemsSourceProperty}[].*"));
            // The items source entries get the same two type-filtered action path sets that the
            // selected item got above.
            allPropertyPath.AddRange(GenerateActionsPaths(
                $"{VideoOSTabControlPrimaryBase.ItemsSourceProperty}[({typeof(VideoOSTabControlPrimaryItem).AssemblyQualifiedName})]",
                "Actions"));
            allPropertyPath.AddRange(GenerateActionsPaths(
                $"{VideoOSTabControlPrimaryBase.ItemsSourceProperty}[(!{typeof(VideoOSTabControlPrimaryItem).AssemblyQualifiedName})]",
                tabBase.ItemActionsPropertyName));
            return allPropertyPath;
        }
    }
}
