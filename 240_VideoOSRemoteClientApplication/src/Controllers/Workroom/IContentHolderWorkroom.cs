using VideoOS.RemoteClient.Application.Controllers.ImageViewerController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom;

/// <summary>
/// <para>Represents a handle to a ContentHolder group, aka <em>workroom</em>, providing access to discrete components that facilitate interaction with a workspace, viewer and more.
/// </para>
/// </summary>
public interface IContentHolderWorkroom : IWorkroom
{
    /// <summary>
    /// Both members are NotNull for every content holder workroom.
    /// </summary>
    [NotNull] ITooltipHost ContentHolderTooltip { get; }

    [NotNull] IIncludedViewItems IncludedViewItems { get; }
}

/// <summary>
/// Records which view items are included, per view id.
/// </summary>
public interface IIncludedViewItems
{
    void Add(System.Guid viewId, System.Guid viewItemId);

    void Remove(System.Guid viewId, System.Guid viewItemId);

    /// <summary>
    /// Returns the mutable set type, so callers should copy it before changing it.
    /// </summary>
    System.Collections.Generic.HashSet<System.Guid> Get(System.Guid viewId);

    void Clear();
}
