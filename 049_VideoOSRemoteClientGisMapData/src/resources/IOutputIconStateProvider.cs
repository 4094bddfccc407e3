using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    /// <summary>
    /// The output icon pairs, and the icon that stands for the other state of an output icon.
    /// </summary>
    public interface IOutputIconStateProvider
    {
        Lazy<HashSet<IOutputIconState>> OutputIconStates { get; }

        Lazy<IDictionary<Guid, ImageSource>> DeactivatedOutputIcons { get; }

        IEnumerable<Guid> DeactivatedOutputIconsId { get; }

        IEnumerable<Guid> ActivatedOutputIconsId { get; }

        Guid GetDeactivatedOutputIconId(Guid activatedOutputIconId);

        Guid GetActivatedOutputIconId(Guid deactivatedOutputIconId);
    }
}
