using System;

// The null-annotation attributes that the map data files mark their parameters and results with under
// the client's UI namespace (code-inspection hints; they change nothing at run time). 135 keeps its own
// internal copy for itself, so this assembly has its own.
namespace VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
    internal sealed class NotNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
    internal sealed class CanBeNullAttribute : Attribute { }
}
