using System;

// The null-annotation attributes that the outgoing audio files mark their parameters and results with
// (code-inspection hints; they change nothing at run time).
namespace VideoOS.RemoteClient.Plugin.OutgoingAudio.Properties
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
    internal sealed class NotNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
    internal sealed class CanBeNullAttribute : Attribute { }
}
