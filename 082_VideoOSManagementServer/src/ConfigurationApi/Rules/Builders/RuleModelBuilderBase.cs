using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders;

/// <summary>
/// The base of the rule model builders: reads the item path lists that the configuration item builders
/// store (paths joined with ';', as ConfigurationItemActionPropertiesBuilder writes them).
/// </summary>
internal abstract class RuleModelBuilderBase
{
    protected static IEnumerable<ConfigurationItemPath> ExtractPaths(string value)
    {
        return (value ?? string.Empty)
            .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(s => ConfigurationItemPath.CreatePath(s.Trim()));
    }

    /// <summary>
    /// Group item types end with "Group" (CameraGroup, MicrophoneGroup, SpeakerGroup, MetadataGroup, OutputGroup ...).
    /// </summary>
    protected static bool IsGroup(string itemType)
    {
        return itemType != null && itemType.EndsWith("Group", StringComparison.Ordinal);
    }
}
