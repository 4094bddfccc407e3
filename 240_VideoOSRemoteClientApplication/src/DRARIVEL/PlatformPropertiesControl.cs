/*
 * Adapts a plugin-supplied view item to the shared properties-control base. It builds a
 * PlatformPropertiesControlForm for the item, initialises and docks that form, and closes it again
 * when the control closes. Errors in both steps go to the environment exception handler under the
 * plugin's name. Construction errors are then rethrown, while close errors are swallowed.
 */
using System;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    public class PlatformPropertiesControl : ContentPropertiesControlBase
    {
        public PlatformPropertiesControl(PlatformViewItem viewItem, ControllerManager controllerManager)
            : base(viewItem, controllerManager, new PlatformPropertiesControlForm(viewItem))
        {
            try
            {
                (_uiComponentForm as PlatformPropertiesControlForm).Init();
                _uiComponentForm.Dock = System.Windows.Forms.DockStyle.Top;
                _uiComponentForm.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0); // Needed for right margin of scrollbar.
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler(viewItem.ViewItemPlugin.Name, "ContentPropertiesControl::Initialization", ex);
                // Rethrowing after reporting means the caller never receives a control whose form
                // was only partly set up.
                throw;
            }
        }


        public override void Close()
        {
            (EnvironmentManager.Instance as SCEnvironmentManager).TraceCallToPlugin((_viewItem as PlatformViewItem).ViewItemPlugin, _viewItem.DisplayName + " PropertiesControl.Close()");
            try
            {
                (_uiComponentForm as PlatformPropertiesControlForm).Close();
            }
            catch (Exception ex)
            {
                // The exception is reported but not rethrown, so base.Close below still runs even
                // when the plugin form fails to close.
                EnvironmentManager.Instance.ExceptionHandler((_viewItem as PlatformViewItem).ViewItemPlugin.Name, "PropertiesControl.Close()", ex);
            }
            base.Close();
        }
    }

}
