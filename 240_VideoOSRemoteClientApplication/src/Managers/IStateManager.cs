using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.Shared.ServerAPI;
using System.Timers;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.Diagnostics.Logging;
using System.Diagnostics.CodeAnalysis;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Common.Configuration;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Implemented by <see cref="StateManager"/>.
    /// </summary>
    public interface IStateManager
    {
        void Load();

        void Save(bool serverIsAvailable = true, bool force = false);

        void Reset();

        StateBase GetState(StateTypes stateType);

        void SetState(StateBase state);

        bool IsGeneralStatesAvailableOnServer();

        void ExportCustomSettingDataUser(Guid selectedViewId, out Guid customSettingsId, out CustomSettingData customSettingData);

        void SetStateAsNonDirty(StateBase state);
    }
}
