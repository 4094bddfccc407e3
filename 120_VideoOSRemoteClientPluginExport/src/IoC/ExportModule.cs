/*
 * Autofac module that registers three things: the export view as the single view for the export
 * workspace state, the export view model behind its interface, and the given workroom as an
 * instance. The module drops its workroom reference at the end of Load, so loading the same module
 * a second time throws.
 */
using System;
using Autofac;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.Export.Views;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI;

namespace VideoOS.RemoteClient.Plugin.Export.IoC
{
    internal class ExportModule : Module
    {
        [NotNull]
        private IWorkroom _workroom;

        public ExportModule([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck("workroom");

            _workroom = workroom;
        }

        protected override void Load(ContainerBuilder builder)
        {
            if (_workroom == null)
            {
                throw new InvalidOperationException("Module may not be reused!");
            }

            builder.RegisterType<ExportView>().As<IView<ExportWorkspaceState>>().SingleInstance();
            // ExternallyOwned stops the container from disposing the workroom when the container
            // is disposed.
            builder.RegisterInstance(_workroom).ExternallyOwned();
            builder.RegisterType<ExportViewModel>().As<IExportViewModel>();

            // After this line, the only reference the module created is the container's registered
            // instance.
            ClearReferencesToAvoidMemoryLeak();
        }

        private void ClearReferencesToAvoidMemoryLeak()
        {
            _workroom = null;
        }
    }
}
