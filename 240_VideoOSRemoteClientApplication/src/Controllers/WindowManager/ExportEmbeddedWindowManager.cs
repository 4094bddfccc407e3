/*
 * An embedded window manager for exporting. It throws away the observer and embedded workroom
 * controller that the base constructor built, and replaces them with a new observer and an
 * ExportEmbeddedWorkroomController, wired in the same order.
 */
using System.Diagnostics;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
    [DebuggerDisplay("WindowManager: IsExport, WindowNumber: {WindowNumber}")]
    public class ExportEmbeddedWindowManager : EmbeddedWindowManager, IExportEmbeddedWindowManager
    {
        public ExportEmbeddedWindowManager([NotNull] IControllerManager controllerManager, [NotNull] ViewSelectionSetterBase viewSelectionSetter, [NotNull] IWindowManager parent) :
            base(controllerManager, viewSelectionSetter, parent)
        {
            // The base constructor has already created these. They are disposed before being
            // replaced so their resources and subscriptions are released.
            WindowViewSelection?.Dispose();
            WorkroomController?.Dispose();

            var windowViewSelection = new WindowViewSelectionObserver(controllerManager, viewSelectionSetter);
            WindowViewSelection = windowViewSelection;
            WorkroomController = new ExportEmbeddedWorkroomController(this, (ViewSelectionSetterBase)windowViewSelection.SelectionSetter);
            windowViewSelection.Initialize(WorkroomController);
        }
    }
}
