/*
 * Carries the activated attribute view, if there is one, and whether CriteriaView should scroll at
 * once; a null AttributeView makes the event sender the scroll target.
 */
#region using

using System;
using VideoOS.UI.Common.WPF.Annotations;

#endregion using

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views;

/// <summary>
/// <inheritdoc />
/// </summary>
public class DefinitionActivatedEventArgs : EventArgs
{
    [CanBeNull]
    public SearchAttributeView AttributeView { get; }

    public bool IsSynchronous { get; }

    public DefinitionActivatedEventArgs([CanBeNull] SearchAttributeView attributeView, bool isSynchronous = false)
    {
        AttributeView = attributeView;
        IsSynchronous = isSynchronous;
    }
}
