/*
 * Picks a single event type for a rule and stores it as the event type's GUID string. GetChoice
 * loads the event tree, preselects the stored event type and, on OK, returns the ID of the chosen
 * node. GetDisplayString and ValidateSelectionExists look the same GUID up in the configuration's
 * EventTypes, treating a null result as a deleted event.
 */
using System;
using System.Windows.Forms;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    public class PickerEvent : IPicker
    {
        private ConfigurationManager configurationManager;
        private ImageList imageList;

        public PickerEvent(ConfigurationManager configurationManager, ImageList imageList)
        {
            this.imageList = imageList;
            this.configurationManager = configurationManager;
        }

        #region IPicker Members

        public string GetChoice(string selection)
        {
            using (DialogEvent dialogEvent = new DialogEvent())
            {
                EventTree eventTree = dialogEvent.EventTree;
                // The tree is loaded before SelectEventTypeNode is called on it.
                eventTree.Load(configurationManager, imageList);
                if (!string.IsNullOrEmpty(selection))
                {
                    // The selection must parse as a GUID; an unknown ID gives null, and the dialog
                    // then opens with nothing preselected.
                    EventType eventType = configurationManager.EventTypes[new Guid(selection)];
                    if (eventType != null)
                    {
                        eventTree.SelectEventTypeNode(eventType);
                    }
                }
                if (dialogEvent.ShowDialog() == DialogResult.OK)
                {
                    // Only a node tagged with an EventType changes the selection; OK with any
                    // other node or with nothing selected keeps the previous value.
                    if (eventTree.SelectedNodes.Count > 0 && eventTree.SelectedNodes[0].Tag is EventType)
                    {
                        selection = ((EventType)eventTree.SelectedNodes[0].Tag).ID.ToString();
                    }
                }
            }

            return selection;
        }

        public string GetDisplayString(string selection)
        {
            // There is no empty check here, so an empty or non-GUID selection makes the Guid
            // constructor throw.
            EventType et = configurationManager.EventTypes[new Guid(selection)];
            if (et != null)
            {
                // The name is localized for the current UI culture.
                return EventTypesResourceHelper.GetEventTypeDisplayName(et, System.Globalization.CultureInfo.CurrentUICulture);
            }
            return VideoOS.Administration.AddIn.Properties.Pickers.DeletedEvent;
        }

        public bool ValidateSelectionExists(string selection)
        {
            EventType et = configurationManager.EventTypes[new Guid(selection)];
            return et != null;
        }

        #endregion
    }
}
