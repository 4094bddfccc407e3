using System;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingModel
{
    /// <summary>
    /// Implemented by <see cref="PatrollingPreset"/>.
    /// </summary>
    public interface IPatrollingPreset
    {
        string Id { get; }

        string Name { get; }
    }
}
