using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Generic.Events.Properties;
using VideoOS.Platform.Admin;

namespace VideoOS.Generic.Events.Admin
{
    /// <summary>
    /// The Generic Events options page: the data sources (ports, protocols, separators, echo and
    /// allowed addresses) that the background plug-in listens on, stored as the options XML under
    /// <see cref="GenericEventsDefinition.GenericEventsToolsOptionsPluginId"/>.
    /// </summary>
    public class GenericEventsToolsOptionsDialogPlugin : ToolsOptionsDialogPlugin
    {
        private GenericsEventsToolsOptionsDialogUserControl _userControl;

        public override Guid Id
        {
            get { return GenericEventsDefinition.GenericEventsToolsOptionsPluginId; }
        }

        public override string Name
        {
            get { return Resources.GenericEvents_Title; }
        }

        public override void Init()
        {
        }

        public override void Close()
        {
            _userControl = null;
        }

        public override ToolsOptionsDialogUserControl GenerateUserControl()
        {
            _userControl = new GenericsEventsToolsOptionsDialogUserControl();
            _userControl.FillContent(LoadSettingsXml(false));
            return _userControl;
        }

        /// <summary>
        /// Saves the data sources when the user changed them; an entry with incomplete address
        /// lists keeps the dialog open.
        /// </summary>
        public override bool SaveChanges()
        {
            if (_userControl == null || !_userControl.SettingsChanged)
                return true;
            if (!_userControl.ValidateFieldsWhichMayBeIncomplete())
                return false;

            XmlNode settings = _userControl.Settings;
            if (settings == null || !SaveSettingsXml(settings, false))
            {
                _userControl.ShowFailedToSaveSettingsMessage();
                return false;
            }
            _userControl.SettingsChanged = false;
            return true;
        }

        /// <summary>
        /// Reads the stored data sources into <see cref="DataSourceEntries.List"/>, where no dialog
        /// is shown (the Smart Client sends test events to them).
        /// </summary>
        internal void ReadInitialSettings()
        {
            XmlNode settings = LoadSettingsXml(false);
            if (settings == null)
                return;
            XmlSerializer serializer = new XmlSerializer(typeof(List<DataSourceEntry>));
            DataSourceEntries.List = (List<DataSourceEntry>)serializer.Deserialize(new StringReader(settings.OuterXml));
            Trace.WriteLine("MiGV: Data sources read: " + DataSourceEntries.List.Count);
        }
    }
}
