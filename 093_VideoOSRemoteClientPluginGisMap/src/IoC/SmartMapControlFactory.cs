/*
 * Creates smart map controls and owns the single alarm observable that every GIS map model shares.
 * The static constructor builds that observable from a logger, an alarm provider and an observable
 * execution helper. Create returns a GisMapViewFacade only when the master server options enable
 * SmartMap, and null otherwise. Dispose disposes the static observable.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.Util;
using VideoOS.RemoteClient.Plugin.GisMap.MultiLingual;
using VideoOS.RemoteClient.Plugin.GisMap.View.UiComponents;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.IoC
{
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506: Avoid excessive class coupling",
        Justification = "Initialization of complex composite")]
    internal class SmartMapControlFactory : ISmartMapControlFactory, IDisposable
    {
        /// <summary>
        /// Assigned only once, in the static constructor; CreateGisMapModel in GisMapViewFacade
        /// passes it to each new model.
        /// </summary>
        public static IAlarmObservable<System.Collections.Generic.IEnumerable<AlarmViewModel>> AlarmObservable { get; private set; }
        private bool _disposed;

        static SmartMapControlFactory()
        {
            ILogger logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            var provider = new AlarmProvider(logger);
            var observableExecution = new ObservableExecution(logger, 3000);
            AlarmObservable = new AlarmObservable(provider, logger, observableExecution);
        }

        /// <summary>
        /// CanCreate is checked again on every call, so the server options are read each time;
        /// callers must handle a null result.
        /// </summary>
        public ISmartMapControl Create([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();

            ISmartMapControl smartMapControl = null;
            if (CanCreate)
                smartMapControl = new GisMapViewFacade(workroom,
                    GisMapViewFacade.CreateGisMapModel,
                    (c, m, s) => new ViewModels.GisMapViewModel(c, m, s));
            return smartMapControl;
        }

        public bool CanCreate => IsSmartMapAvailable();

        /// <summary>
        /// Returns false when the application has no system information yet, and otherwise returns
        /// the SmartMap flag of the master server options.
        /// </summary>
        internal static bool IsSmartMapAvailable()
        {
            var server = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation;
            if (server == null)
                return false;
            ServerOptions so = server.ServerConfiguration.GetMasterServerOptions();
            return so.SmartMap;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed makes repeated calls no-ops. The cast requires the static observable to
        /// implement IDisposable, and it is disposed once here for every model that shares it.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            ((IDisposable)AlarmObservable).Dispose();
        }
    }
}
