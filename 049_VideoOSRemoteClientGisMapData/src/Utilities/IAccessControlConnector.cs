using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.State;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    /// <summary>
    /// The map's link to the access-control systems (<see cref="AccessControlConnector"/>): their units, positions,
    /// states and commands, and the state changes that it hands on.
    /// </summary>
    public interface IAccessControlConnector
    {
        List<AccessControlSystemManager> AccessControlSystemManagers { get; }

        IAccessControlStateChangeManager AccessControlStateChangeManager { get; }

        Task Initialize();

        void SetAccessUnitPosition(Guid acSystemId, Guid acUnitId, double latitude, double longitude);

        IEnumerable<AccessControlUnit> GetAccessUnitsWithPosition(ReadOnlyCollection<AccessControlSystemManager> acSystemManagers);

        void ExecuteCommand(Guid acSystemId, Guid acUnitId, Guid commandTypeId);

        Task<AccessControlState> GetAccessUnitStateAsync(Guid acSystemId, Guid acUnitId);

        void UnregisterMessageObject();
    }
}
