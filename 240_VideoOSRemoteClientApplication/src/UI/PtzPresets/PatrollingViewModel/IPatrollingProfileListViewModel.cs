/*
 * Exposes two observable collections of preset view models, the second for presets with no
 * position, and a Dispose method declared directly on the interface.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingModel;
using VideoOS.RemoteClient.Application.UI.PtzPresets.resources;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingViewModel
{
    /// <summary>
    /// Implemented by <see cref="PatrollingProfileListViewModel"/>.
    /// </summary>
    public interface IPatrollingProfileListViewModel
    {
        ObservableCollection<PatrollingPresetViewModel> PatrollingPresetViewModels { get; }

        /// <summary>
        /// The interface does not extend IDisposable, so a using statement on this type will not
        /// compile; call Dispose explicitly.
        /// </summary>
        void Dispose();

        ObservableCollection<PatrollingPresetViewModel> PatrollingPresetViewModelsWithNoPosition { get; }
    }
}
