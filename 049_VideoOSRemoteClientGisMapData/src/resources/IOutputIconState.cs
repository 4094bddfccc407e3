using System;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    /// <summary>
    /// A pair of output icons: the one shown while the output is deactivated and the one while it is activated.
    /// </summary>
    public interface IOutputIconState
    {
        Guid DeactivatedIconId { get; }

        Guid ActivatedIconId { get; }
    }
}
