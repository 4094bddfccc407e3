/*
 * Hosts the export workspace inside a view item. Init builds a private Autofac lifetime scope from
 * ExportModule, resolves the export view and its view model from it, and shows the view in the WPF
 * content host. While the holder is open it listens to the export manager's data-changed event,
 * and on each event it closes the current view model and rebinds the view to a newly resolved one.
 * Reactivated refreshes the default export time interval for this workroom. Close runs once: it
 * detaches the handler, closes the view model, then disposes the view and the scope that produced
 * them.
 */
using System;
using Autofac;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Plugin.Export.IoC;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;
using VideoOS.UI.Common.WPF.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.Plugin.Export
{
    public class ExportContentHolder : ContentHolderBase
    {
        public ExportContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom, new ContentHolderWpfBase(false, false))
        {
        }

        public override void Init([CanBeNull] string state)
        {
            // The scope must exist before either Resolve below, and the event handler and Close
            // rely on both _localScope and _exportView being set here.
            _localScope = CreateLifeTimeScope();

            var viewModel = _localScope.Resolve<IExportViewModel>();
            _exportView = _localScope.Resolve<IView<ExportWorkspaceState>>();

            var exportManager = ControllerManager.ApplicationController.ExportManager;
            // Removed again in Close; without that, a later event would reach a closed holder
            // whose _localScope is null.
            exportManager.ExportDataChangedEvent += ExportManager_ExportDataChangedEvent;

            // Initializes the DataContext for the resolved view.
            _exportView.DataContext = viewModel;
            _exportView.Initialize(null);

            ((ContentHolderWpfBase)WpfControl).SetContent(_exportView as System.Windows.Controls.Control, "Export");
        }

        public override void Reactivated()
        {
            base.Reactivated();

            _controllerManager.ApplicationController.ExportManager.UpdateExportDataDefaultTimeInterval(_workroom);
        }

        private void ExportManager_ExportDataChangedEvent(object sender, EventArgs e)
        {
            CloseContent();
            // The old view model is closed before the view is rebound to one resolved from the
            // same scope.
            _exportView.DataContext = _localScope.Resolve<IExportViewModel>();
        }

        public override void Close()
        {
            // Makes Close idempotent, so a second call returns before touching the already nulled
            // view and scope.
            if (_isClosed)
            {
                return;
            }

            _isClosed = true;

            var exportManager = ControllerManager.ApplicationController.ExportManager;
            exportManager.ExportDataChangedEvent -= ExportManager_ExportDataChangedEvent;

            CloseContent();

            // Disposes the previous view when this ContentHolder is being replaced as a new instance is obtained from the resolves.
            _exportView?.Dispose();
            _exportView = null;

            // The scope is disposed after the view because the view and its view model were
            // resolved from it.
            _localScope?.Dispose();
            _localScope = null;

            base.Close();
        }

        private void CloseContent()
        {
            // Assumes Init has run: DataContext is cast and used without a null check.
            var viewModel = (IExportViewModel)_exportView.DataContext;
            viewModel.Close();
        }

        private ILifetimeScope CreateLifeTimeScope()
        {
            return IoCUtils.CreateLifetimeScope(builder =>
            {
                builder.RegisterModule(new ExportModule(_workroom));
            });
        }

        public override bool Selectable => false;

        private IView<ExportWorkspaceState> _exportView;
        private bool _isClosed;
        private ILifetimeScope _localScope;
    }
}
