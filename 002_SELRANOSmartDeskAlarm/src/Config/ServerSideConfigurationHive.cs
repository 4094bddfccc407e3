/*
 * Holds one shared copy of the alarm desk settings, loaded from and saved to a custom settings
 * entry on the management server. The entry is an XML element whose attributes carry three alarm
 * filter flags and two timing values, with one child element per alarm-to-trigger assignment.
 * Instance builds the object on first use and retries the server read while no read has succeeded.
 * Changing an assignment saves at once, while property setters change memory only until Save is
 * called. A failed read or write does not throw to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using SELRANO.SmartDesk.Alarm.Util.CustomServerService;
using SELRANO.SmartDesk.Alarm.Logging;
using VideoOS.Platform.Proxy.Alarm;

namespace SELRANO.SmartDesk.Alarm.Config
{
    public class ServerSideConfigurationHive
    {
        /// <summary>
        /// Shared by every caller; later calls to Instance return this object, and their user
        /// argument is not applied.
        /// </summary>
        static private ServerSideConfigurationHive objectInstance = null;
        private string _UserName;
        private int _TimeToAutoHide;
        private int _TimeToAutoLive;
        /// <summary>
        /// The same id is used for reading and for writing, so both calls address one stored entry.
        /// </summary>
        private Guid ServerSideConfiguration_ID = new Guid("95262506-AC53-47A8-86C5-36C86A60CAE2");
        /// <summary>
        /// Keyed by an alarm description string; getAlarmDescString builds one in that format.
        /// </summary>
        private Dictionary<string, Item> _OutputAssignement = new Dictionary<string, Item>();
        private bool _GetAllAlarms = true;
        private bool _GetAssignedToMe;
        private bool _GetAssignedToAll;
        /// <summary>
        /// Set once the server read returns, before parsing, so a read that throws leaves it false
        /// and Instance tries again.
        /// </summary>
        private bool _ConfigRead = false;

        //use singleton instance
        private ServerSideConfigurationHive(string user)
        {
            _UserName = user;
            readConfigFromServer();
        }
        public static ServerSideConfigurationHive Instance(string user)
        {
            if( objectInstance == null)
            {
                objectInstance = new ServerSideConfigurationHive(user);
            }
            else if (!objectInstance._ConfigRead)
            {
                // A failed read is tried again before the caller changes and saves anything, so
                // a Save after a passing failure does not write defaults over the stored settings.
                objectInstance.readConfigFromServer();
            }

            return objectInstance;
        }
        #region Getter und Setter
        /// <summary>
        /// These setters change memory only; nothing reaches the server until Save runs.
        /// </summary>
        public string UserName 
        { 
            get { return _UserName; } 
            set { _UserName = value; }
        }
        public int TimeToAutoLive
        {
            get { return _TimeToAutoLive; }
            set { _TimeToAutoLive = value; }
        }
        public int TimeToAutoHide
        {
            get { return _TimeToAutoHide; }
            set { _TimeToAutoHide=value; }
        }

        public Dictionary<string, Item> OutputAssignement 
        {
            get { return _OutputAssignement; }
            set { _OutputAssignement = value; }
        }

        public Boolean GetAllAlarms
        {
            get { return _GetAllAlarms; }
            set { _GetAllAlarms = value; }
        }

        public Boolean GetAlarmsAssignedToMe
        {
            get { return _GetAssignedToMe; }
            set { _GetAssignedToMe = value; }
        }

        public Boolean GetAlarmsAssignedToAll
        {
            get { return _GetAssignedToAll; }
            set { _GetAssignedToAll = value; }
        }

        #endregion
        /// <summary>
        /// adds or replaces an output assignment and saves the configuration
        /// </summary>
        /// <param name="alarmDesc">description of the alarm</param>
        /// <param name="trigger">the trigger item for generating output</param>
        public void addNewOutputAssignement(string alarmDesc, Item trigger)
        {
            // Replacing removes and re-adds, so an existing key takes the new trigger without a
            // duplicate-key exception.
            if (!_OutputAssignement.ContainsKey(alarmDesc))
            {
                _OutputAssignement.Add(alarmDesc, trigger);
            }
            else
            {
                _OutputAssignement.Remove(alarmDesc);
                _OutputAssignement.Add(alarmDesc, trigger);
            }
            Save();
        }

        /// <summary>
        /// Removes the output assignment for an alarm description
        /// </summary>
        /// <param name="alarmDesc"></param>
        public void removeOutputAssignement(string alarmDesc)
        {
            // A key that is absent is ignored by Remove, but the settings are still written.
            _OutputAssignement.Remove(alarmDesc);
            Save();
        }

        /// <summary>
        /// Returns the Item (Trigger) for a specific Alarm description
        /// </summary>
        /// <param name="alarmDesc"></param>
        /// <returns></returns>
        public Item getTriggerOf(string alarmDesc)
        {
            // Stays null when the description has no assignment; a null key makes ContainsKey
            // throw, which the catch turns into null.
            Item item = null;
            try
            {
                if( _OutputAssignement.ContainsKey(alarmDesc) )
                {
                    item = _OutputAssignement[alarmDesc];
                }
            }
            catch (Exception)
            {
            }
            return item;
        }
        /// <summary>
        /// reads the configuration from managment server.
        /// </summary>
        public void readConfigFromServer()
        {
            try
            {
                XmlNode xmlConfigurationNode = CustomServerCommandService.ReadCustomSettingsData(ServerSideConfiguration_ID);
                _ConfigRead = true;
                createConfigurationFromXml(xmlConfigurationNode);
            }
            catch (Exception)
            {
            }
        }
        private void createConfigurationFromXml(XmlNode configNode)
        {
            try
            {
                // A missing attribute gives a null node, so InnerText throws and the flag keeps
                // its current value. For example, an older entry without these flags keeps get all
                // alarms true and the other two false.
                _GetAllAlarms = Boolean.Parse(configNode.Attributes["get_all_alarms"].InnerText);
            }
            catch (Exception)
            {
            } //backward campatiblity

            try
            {
                _GetAssignedToMe = Boolean.Parse(configNode.Attributes["get_assigned_to_me"].InnerText);
            }
            catch (Exception)
            {
            } //backward campatiblity

            try
            {
                _GetAssignedToAll = Boolean.Parse(configNode.Attributes["get_assigned_to_all"].InnerText);
            }
            catch (Exception)
            {
            } //backward campatiblity

            // Unlike the flags, these two are required: a missing or non-numeric value throws out
            // to readConfigFromServer's catch. Because that happens before the clear below, the
            // old assignments are then kept.
            _TimeToAutoHide = int.Parse(configNode.Attributes["time_auto_hide"].InnerText);
            _TimeToAutoLive = int.Parse(configNode.Attributes["time_auto_live"].InnerText);

            XmlNodeList nodeList = configNode.SelectNodes("triggerassignement");

            //clear former configuration
            if (_OutputAssignement != null)
            {
                _OutputAssignement.Clear();
            }
            else
            {
                _OutputAssignement = new Dictionary<string, Item>();
            }

            // Each entry is parsed on its own, so a bad GUID or missing attribute skips that entry
            // only. A repeated key makes Add throw, so the first one read is kept.
            foreach (XmlNode subNode in nodeList)
            {
                
                try
                {
                //reconsturct configured triggers
                    string key = subNode.Attributes["key"].InnerText;
                    Guid value = Guid.Parse(subNode.Attributes["value"].InnerText);
                    Guid kind = Guid.Parse(subNode.Attributes["kind"].InnerText);

                    // Rebuilds the item from its object id and kind, the two GUIDs written by
                    // generateXmlDocument.
                    Item newItem = VideoOS.Platform.Configuration.Instance.GetItem(value, kind);
                    _OutputAssignement.Add(key, newItem);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Constructs the standarized alarm description for an alarm line
        /// </summary>
        /// <param name="alarmLine"></param>
        /// <returns></returns>
        public static string getAlarmDescString(AlarmLine alarmLine)
        {
            // Joins the four fields, each followed by a bar. For example, message "Door open",
            // name "Cam1", a source id G and type "T" give "Door open|Cam1|G|T|", trailing bar
            // included.
            StringBuilder alarmDesc = new StringBuilder();
            alarmDesc.Append(alarmLine.Message + "|");
            alarmDesc.Append(alarmLine.Name + "|");
            alarmDesc.Append(alarmLine.SourceId.ToString() + "|");
            alarmDesc.Append(alarmLine.Type + "|");

            return alarmDesc.ToString();
        }
        /// <summary>
        /// writes configuration to managment server
        /// </summary>
        public void Save()
        {
            // The whole document is rebuilt from memory each time, so the stored entry is replaced
            // rather than merged.
            XmlDocument xmlConfigurationDoc = generateXmlDocument();
            writeConfigToServer(xmlConfigurationDoc);
        }
        /// <summary>
        /// generates an xml document from current configuration.
        /// </summary>
        /// <returns></returns>
        private XmlDocument generateXmlDocument()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement mainElement = xmlDoc.CreateElement("smartdesk_userconfig");
            XmlElement configElement;
            // Boolean.ToString gives "True" or "False", which Boolean.Parse in
            // createConfigurationFromXml reads back.
            mainElement.SetAttribute("get_all_alarms", _GetAllAlarms.ToString());
            mainElement.SetAttribute("get_assigned_to_me", _GetAssignedToMe.ToString());
            mainElement.SetAttribute("get_assigned_to_all", _GetAssignedToAll.ToString());
            mainElement.SetAttribute("time_auto_hide", _TimeToAutoHide.ToString());
            mainElement.SetAttribute("time_auto_live", _TimeToAutoLive.ToString());

            foreach (KeyValuePair<string, Item> keyValue in _OutputAssignement)
            {
                // An assignment whose item is null throws on FQID. It is logged and left out, and
                // its element is never appended because AppendChild comes last.
                try
                {
                    configElement = xmlDoc.CreateElement("triggerassignement");
                    configElement.SetAttribute("key", keyValue.Key.ToString()); //alarmdescription
                    configElement.SetAttribute("value", keyValue.Value.FQID.ObjectId.ToString()); //Item id,
                    configElement.SetAttribute("kind", keyValue.Value.FQID.Kind.ToString()); //Item kind as guid

                    mainElement.AppendChild(configElement);
                }
                catch (Exception ex)
                {
                    SELRANO.SmartDesk.Alarm.Logging.Logging.getLoggingInstance(true).printOut(ex.Message, false);
                }
            }

            xmlDoc.AppendChild(mainElement);
            return xmlDoc;
        }
        /// <summary>
        /// writes the output assignment to the managment server in xml format
        /// </summary>
        /// <param name="configurationDoc"></param>
        private void writeConfigToServer(XmlDocument configurationDoc)
        {
            try
            {
                CustomServerCommandService.WriteCustomSettingsData(ServerSideConfiguration_ID, configurationDoc);
            }
            catch (Exception)
            {
                // The failure is shown to the user and not rethrown, so Save and the assignment
                // methods return normally even when nothing was stored.
                System.Windows.Forms.MessageBox.Show("You can't write Custom Settings on the Server using basic user in Calbevia Advanced VMS!");
            }

        }
    }
}
