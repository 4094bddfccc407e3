using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ViewItemAddIn;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Displays the 'properties' of a selected view item, if any available.
    /// </summary>
    public class PropertiesPanelControl : PanelControlBase
    {
        /// <summary>
        /// Control that are content specific
        /// </summary>
        protected ContentPropertiesControlBase _contentPropertiesControl;
        /// <summary>
        /// Control used for adding view item add ins
        /// </summary>
        private ViewItemAddInPropertiesUserControlBase _addInPropertiesControl;
        /// <summary>
        /// Control ID for the panel control
        /// </summary>
        public static readonly Guid Id;

        /// <summary>
        /// Registers a factory under the fixed Id so the panel framework can create this panel by
        /// id. The Id must stay constant, because panels are looked up by it.
        /// </summary>
        static PropertiesPanelControl()
        {

            Id = new Guid("674F42C7-A50D-481A-8BF7-E5413341C180");

            RegisterFactoryMethod(Id, controllerManager => new PropertiesPanelControl(controllerManager ));
        }

        /// <summary>
        /// Creates the control.  This also creates the user control for displaying the form.
        /// </summary>
        /// <param name="controllerManager">Controller for interacting with the application.</param>
        public PropertiesPanelControl(ControllerManager controllerManager)
            : base(controllerManager, new PropertiesPanelControlForm())
        {

            // Subscribes before the first update so that a selection change made after
            // construction always rebuilds the controls.
            _controllerManager.ApplicationController.SelectedViewItemChangedEvent += ApplicationController_SelectedViewItemChangedEvent;

            ((PropertiesPanelControlForm)_uiComponentForm).InfoText = PropertiesPanelControlResources.InfoTextNoPropertiesAvailable;

            // Builds the controls for whatever is selected when the panel is created, because no
            // selection event has fired yet.
            UpdatePropertiesControl();
        }

        /// <summary>
        /// Control ID for the panel control
        /// </summary>
        public override Guid PanelControlId { get { return Id; } }

        /// <summary>
        /// Eventhandler for reacting to the event of changing selected view item.
        /// </summary>
        /// <param name="sender">Control firing event.</param>
        /// <param name="e">EventHandler parameters for the triggered event.</param>
        void ApplicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
        {
            UpdatePropertiesControl();
        }

        /// <summary>
        /// Updating the properties control to reflect the content type selected
        /// </summary>
        protected void UpdatePropertiesControl()
        {
            //remove the old control, if any
            if (_contentPropertiesControl != null)
            {
                // The old controls are closed and cleared before every early return below, so a
                // rejected selection never leaves stale editors on screen.
                _contentPropertiesControl.Close();
                _contentPropertiesControl = null;
            }
            if (_addInPropertiesControl != null)
            {
                _addInPropertiesControl.Close();
                _addInPropertiesControl = null;
            }

            // With no selection the form is emptied and shows the "no properties" text.
            if (_controllerManager.ApplicationController.SelectedViewItem == null)
            {
                ((PropertiesPanelControlForm)_uiComponentForm).SetPropertiesControls(null, null);
                ((PropertiesPanelControlForm)_uiComponentForm).InfoText = PropertiesPanelControlResources.InfoTextNoPropertiesAvailable;
                return;
            }

            // A view item inside a read-only view group gets no editors, only the read-only text.
            // The group lookup runs twice, once for the null check and once to read ReadOnly.
            if (_controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_controllerManager.ApplicationController.SelectedViewItem) != null &&
                _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_controllerManager.ApplicationController.SelectedViewItem).ReadOnly)
            {
                ((PropertiesPanelControlForm)_uiComponentForm).SetPropertiesControls(null, null);
                ((PropertiesPanelControlForm)_uiComponentForm).InfoText = PropertiesPanelControlResources.InfoTextViewItemIsReadOnly;
                return;
            }

            ContentTypeBase ct = ContentTypesManager.GetContentTypeUsingViewItem(_controllerManager.ApplicationController.SelectedViewItem);

            // A view item with no known content type cannot produce a properties control.
            if (ct == null)
            {
                ((PropertiesPanelControlForm)_uiComponentForm).SetPropertiesControls(null, null);
                ((PropertiesPanelControlForm)_uiComponentForm).InfoText = PropertiesPanelControlResources.InfoTextNoPropertiesAvailable;
                return;
            }

            // May return null, for example for content without properties. The add-in search below
            // still runs in that case.
            _contentPropertiesControl = ct.GeneratePropertiesControl(_controllerManager.ApplicationController.SelectedViewItem, _controllerManager);

            // Only the first add-in that yields a non-null properties control is shown. The loop
            // breaks after it, so any later add-ins get no control.
            if (_controllerManager.ApplicationController.SelectedViewItem.AddInDefinitions.Count > 0)
            {
                ViewItemAddInBase viewItemAddInBase;
                foreach (ViewItemAddInDefinition addInDefinition in _controllerManager.ApplicationController.SelectedViewItem.AddInDefinitions)
                {
                    viewItemAddInBase = ViewItemAddInManager.Instance.GetViewItemAddIn(addInDefinition.AddInId);
                    if (viewItemAddInBase != null)
                    {
                        _addInPropertiesControl = viewItemAddInBase.GenerateViewItemAddInPropertiesUserControl();
                        if (_addInPropertiesControl != null)
                        {
                            // The add-in control is themed before Init, so it is styled before it
                            // is initialised with its definition.
                            _controllerManager.ThemeController.AddWpfControl(_addInPropertiesControl, true);
                            _addInPropertiesControl.Init(addInDefinition);
                            break;
                        }
                    }
                }
            }


            // Either control alone is enough to show the form. Only the content control is a
            // WinForms control, so only it needs AddWinFormControl.
            if (_contentPropertiesControl != null || _addInPropertiesControl != null)
            {
                if (_contentPropertiesControl != null)
                    _controllerManager.ThemeController.AddWinFormControl(_contentPropertiesControl.FormControl);
                ((PropertiesPanelControlForm)_uiComponentForm).SetPropertiesControls(_contentPropertiesControl != null ? (ContentPropertiesControlFormBase)_contentPropertiesControl.FormControl : null, _addInPropertiesControl);
            }
            else
            {
                //Possible for combinations, such as e.g. Smart Map where the control does not have any properties
                ((PropertiesPanelControlForm)_uiComponentForm).SetPropertiesControls(null, null);
                ((PropertiesPanelControlForm)_uiComponentForm).InfoText = PropertiesPanelControlResources.InfoTextNoPropertiesAvailable;
            }
        }
    }
}
