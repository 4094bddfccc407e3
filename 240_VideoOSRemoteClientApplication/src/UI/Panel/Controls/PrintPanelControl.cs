/*
 * Connects a print form to the application controller so that printing is only offered and
 * performed for a selected view item whose content type has PrintableBrowse set. On each selection
 * change the form's print button is enabled or disabled by that test. When the form reports print
 * activation, the same test runs again before the controller is asked to print.
 */
using System;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    public class PrintPanelControl : PanelControlBase
    {
        #region Constructors

        public PrintPanelControl(ControllerManager controllerManager)
            : base(controllerManager, (PanelControlFormBase)new PrintPanelControlForm())
        {
            ((PrintPanelControlForm)_uiComponentForm).PrintActivatedEvent += new EventHandler(PrintPanelControl_PrintActivatedEvent);

            // Subscribing here means the button follows every later selection change; until the
            // first one, it keeps the state the form starts with.
            _controllerManager.ApplicationController.SelectedViewItemChangedEvent += new ApplicationController.SelectedViewItemChangedEventHandler(ApplicationController_SelectedViewItemChangedEvent);
        }

        #endregion

        #region Public methods

        #endregion

        #region Private methods

        private void PrintPanelControl_PrintActivatedEvent(object sender, System.EventArgs e)
        {
            // The test is repeated at print time, so an item that is null, has no content type or
            // is not printable is never printed even if the button was enabled.
            if (_controllerManager.ApplicationController.SelectedViewItem != null)
            {
                ContentTypeBase contentType = ContentTypesManager.GetContentTypeUsingViewItem(_controllerManager.ApplicationController.SelectedViewItem);

                if (contentType != null)
                {
                    if (contentType.PrintableBrowse)
                    {
                        _controllerManager.ApplicationController.PrintSelectedViewItem();
                    }
                }
            }
        }
        
        /// <summary>
        /// Every failed check (null item, no content type, not printable) falls through to
        /// disabling the button.
        /// </summary>
        private void ApplicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
        {
            if (e.ViewItem != null)
            {
                VideoOS.RemoteClient.Application.Data.ContentTypes.ContentTypeBase contentType = VideoOS.RemoteClient.Application.Data.ContentTypes.ContentTypesManager.GetContentTypeUsingViewItem(e.ViewItem);
                
                if (contentType != null)
                {
                    if (contentType.PrintableBrowse)
                    {
                        ((PrintPanelControlForm)_uiComponentForm).EnablePrintButton = true;
                        // Returning here skips the disable below.
                        return;
                    }
                }
            }

            ((PrintPanelControlForm)_uiComponentForm).EnablePrintButton = false;
        }

        #endregion
    }
}
