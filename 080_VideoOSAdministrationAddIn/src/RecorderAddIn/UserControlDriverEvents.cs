/*
 * A tab that lists the driver event sections of the hardware's EventSettings whose event-source
 * setting names this tab's device or hardware, and lets the user edit them. AcceptControls chooses
 * the mode and fills _hardware, _sourceHwid and _events, so it must run before Activate,
 * RefreshData or the buttons use them. Activate and every add or remove rebuild the list through
 * RefreshData, which selects the first entry and shows its settings in the property grid. Adding
 * and removing write straight into EventSettings and call SetDirty.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls.PropertyGrid;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Management.Common;
using EventDefinition = VideoOS.Common.Integration.Definition.EventDefinition;

namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    /// <summary>
    /// The Events tab of one device or one hardware: the driver events configured on its hardware
    /// whose event source is the selected device (or the hardware itself), each a section
    /// "event:N|index" of the hardware's EventSettings, as the configuration report reads them.
    /// Add offers the events that the definition supports through DialogSelectDriverEvent (an event
    /// already configured may be added again under the next free index), Remove drops the section,
    /// and the grid edits the selected event's settings in place.
    /// </summary>
    public class UserControlDriverEvents : TabPluginUserControlRecorder
    {
        private IPHardware _hardware;
        /// <summary>
        /// A section appears here only when its event-source setting equals this Hwid's Text.
        /// </summary>
        private Hwid _sourceHwid;
        private EventDefinitionCollection _events;
        private bool _hardwareMode;
        private ListBox listEvents;
        private Button btnAdd;
        private Button btnRemove;
        private System.Windows.Forms.PropertyGrid propertyGrid;

        public UserControlDriverEvents()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The first type check that matches decides the ID; the result is empty when nothing
        /// matches. AcceptControls also uses it for the profile check, and btnAdd_Click passes it
        /// to the dialog.
        /// </summary>
        public override string ID
        {
            get
            {
                if (_hardwareMode)
                    return UIElementIds.HardwareEvents;
                if (Devices == null || Devices.Length != 1)
                    return "";
                if (RegisteredDeviceType.IsCamera(Devices[0].DeviceType))
                    return UIElementIds.CamerasEvents;
                if (RegisteredDeviceType.IsAudioInput(Devices[0].DeviceType))
                    return UIElementIds.AudioInputEvents;
                if (RegisteredDeviceType.IsAudioOutput(Devices[0].DeviceType))
                    return UIElementIds.AudioOutputEvents;
                if (RegisteredDeviceType.IsMetadata(Devices[0].DeviceType))
                    return UIElementIds.MetadataEvents;
                if (RegisteredDeviceType.IsInput(Devices[0].DeviceType))
                    return UIElementIds.InputsEvents;
                return "";
            }
        }

        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            base.AcceptControls(devices, hardware, recorders, deviceGroups);
            // Hardware mode needs no devices and exactly one hardware; device mode needs exactly
            // one device and no hardware. Anything else is refused.
            _hardwareMode = devices == null && hardware != null && hardware.Length == 1;
            if (_hardwareMode)
            {
                _hardware = hardware[0];
                _sourceHwid = _hardware.Definition.Hwid;
                _events = _hardware.Definition.Events;
            }
            else if (devices != null && devices.Length == 1 && hardware == null)
            {
                _hardware = devices[0].IPHardware;
                _sourceHwid = devices[0].Definition.Hwid;
                _events = devices[0].Definition.Events;
            }
            else
            {
                return false;
            }
            // This runs after _hardwareMode is set, because ID depends on it. The tab is shown
            // only with no recorders, at least one event with an event-source capability, and the
            // element visible in the active profile.
            return recorders == null && _events.Cast<EventDefinition>().Any(e => e.Capabilities.FindByTypeReferenceId(TypeReferenceIds.EventSource) != null)
                && StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(ID);
        }

        public override void Activate()
        {
            RefreshData();
        }

        public override void RefreshData()
        {
            listEvents.Items.Clear();
            // Sections that are not event sections, or that belong to another source, are skipped.
            foreach (string sectionName in _hardware.EventSettings.GetSectionNames())
            {
                EventDefinition eventDefinition = FindConfiguredEvent(sectionName);
                if (eventDefinition != null)
                    listEvents.Items.Add(new EventItem(sectionName, eventDefinition));
            }
            // Selecting raises SelectedIndexChanged, which shows the event. ShowSelectedEvent is
            // called again so that an empty list also clears the grid and disables Remove.
            if (listEvents.Items.Count > 0)
                listEvents.SelectedIndex = 0;
            ShowSelectedEvent();
        }

        /// <summary>
        /// The event of the definition that the section "event:N|index" configures for this source,
        /// or null.
        /// </summary>
        private EventDefinition FindConfiguredEvent(string sectionName)
        {
            // "event:3|0" gives EventHwid "event:3" and EventIndex "0"; "event:3" or "event:3|a"
            // does not match.
            Match match = Regex.Match(sectionName, @"^(?<EventHwid>event:\d+)\|(?<EventIndex>\d+)$");
            if (!match.Success)
                return null;
            EventDefinition eventDefinition = _events.Cast<EventDefinition>().FirstOrDefault(e => e.Hwid.Text == match.Groups["EventHwid"].Value);
            CapabilityDefinition source = eventDefinition?.Capabilities.FindByTypeReferenceId(TypeReferenceIds.EventSource);
            // A section of the same event that names another device of this hardware as its source
            // is skipped.
            return source != null && _hardware.EventSettings.Get(sectionName, source.Name) == _sourceHwid.Text ? eventDefinition : null;
        }

        private void ShowSelectedEvent()
        {
            EventItem item = listEvents.SelectedItem as EventItem;
            btnRemove.Enabled = item != null;
            if (item == null)
            {
                propertyGrid.SelectedObject = null;
                return;
            }
            PropertyBag bag = new PropertyBag();
            // The section's index is passed so that the grid shows and edits the settings of that
            // numbered section.
            new PropertyGridHelper(_hardware.EventSettings).SetPropertyGridBag(bag, item.EventDefinition, item.Index, null);
            propertyGrid.SelectedObject = bag;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (DialogSelectDriverEvent dialog = new DialogSelectDriverEvent(ID, _hardwareMode, _hardware.Name))
            {
                dialog.ImageList = MasterImageList;
                // Only events with an event-source capability are offered, split by whether the
                // list already holds them.
                foreach (EventDefinition eventDefinition in _events)
                {
                    if (eventDefinition.Capabilities.FindByTypeReferenceId(TypeReferenceIds.EventSource) == null)
                        continue;
                    if (listEvents.Items.Cast<EventItem>().Any(i => i.EventDefinition == eventDefinition))
                        dialog.ConfiguredEventList.Add(eventDefinition);
                    else
                        dialog.NonConfiguredEventList.Add(eventDefinition);
                }
                if (dialog.ShowDialog(this) != DialogResult.OK || dialog.SelectedEvent == null)
                    return;

                // The next index that no section of this event holds, whatever its source.
                string[] sectionNames = _hardware.EventSettings.GetSectionNames();
                int index = 0;
                while (sectionNames.Contains(dialog.SelectedEvent.Hwid.Text + "|" + index.ToString(CultureInfo.InvariantCulture)))
                    index++;
                string sectionName = dialog.SelectedEvent.Hwid.Text + "|" + index.ToString(CultureInfo.InvariantCulture);
                CapabilityDefinition source = dialog.SelectedEvent.Capabilities.FindByTypeReferenceId(TypeReferenceIds.EventSource);
                // Writes the event-source setting with this tab's source and the capability's type
                // reference id, which is what FindConfiguredEvent later checks.
                _hardware.EventSettings.CreateOrUpdate(sectionName, source.Name, _sourceHwid.Text, source.TypeDefinition.ReferenceId.ToString());
                SetDirty();
                RefreshData();
                // The section was just written with this source, so RefreshData has listed it and
                // First finds it.
                listEvents.SelectedItem = listEvents.Items.Cast<EventItem>().First(i => i.SectionName == sectionName);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            EventItem item = listEvents.SelectedItem as EventItem;
            if (item == null)
                return;
            // Removes each setting of the section, including its event-source setting.
            foreach (string name in _hardware.EventSettings.GetSectionSettingNames(item.SectionName))
                _hardware.EventSettings.Remove(item.SectionName, name);
            SetDirty();
            RefreshData();
        }

        private void InitializeComponent()
        {
            this.listEvents = new ListBox { Dock = DockStyle.Left, Width = 250, IntegralHeight = false };
            this.propertyGrid = new System.Windows.Forms.PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
            this.btnAdd = new Button { Text = "Add...", AutoSize = true };
            this.btnRemove = new Button { Text = "Remove", AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(this.btnAdd);
            buttons.Controls.Add(this.btnRemove);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.listEvents);
            this.Controls.Add(buttons);
            this.listEvents.SelectedIndexChanged += (sender, e) => ShowSelectedEvent();
            this.propertyGrid.PropertyValueChanged += (sender, e) => SetDirty();
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.Name = "UserControlDriverEvents";
        }

        /// <summary>
        /// A configured event in the list: its section and definition, shown by its display name.
        /// </summary>
        private class EventItem
        {
            public EventItem(string sectionName, EventDefinition eventDefinition)
            {
                SectionName = sectionName;
                EventDefinition = eventDefinition;
                // Takes the digits after '|'; "event:3|12" gives 12. FindConfiguredEvent only lets
                // sections of that form through.
                Index = int.Parse(sectionName.Substring(sectionName.IndexOf('|') + 1), NumberFormatInfo.InvariantInfo);
            }

            public string SectionName { get; }

            public EventDefinition EventDefinition { get; }

            public int Index { get; }

            /// <summary>
            /// Two sections of the same event show the same text in the list.
            /// </summary>
            public override string ToString() => EventDefinition.DisplayNameResolved;
        }
    }
}
