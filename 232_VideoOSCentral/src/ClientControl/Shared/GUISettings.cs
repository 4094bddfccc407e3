/*
 * Reads and writes user-interface settings as GUISettings.xml: main and open window placement,
 * panel visibility, alarm tree layout, beep options and three alarm-state collections. Load looks
 * in the locked folder first; a file there is used and marks the settings locked, otherwise the
 * normal folder is read, and with no file at all the state collections get defaults. The Stream
 * overloads of Save and Load hold the XML logic, while the parameterless ones only handle the
 * file. The public fields are the shared state: callers read them after Load and change them
 * before Save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.ClientControl.Shared
{
    public class GUISettings
    {
		private string  folder="";
		/// <summary>
		/// Stays null with the one-argument constructor, so Load then reads only folder.
		/// </summary>
		private string  folderLocked;

        public GUISettings(string location, string locationLocked)
        {
            folder = location;
            folderLocked = locationLocked;

            // A leading "file:\" prefix is stripped and a trailing backslash ensured; for example
            // "file:\C:\cfg" becomes "C:\cfg\".
            if (locationLocked.StartsWith("file:\\"))
                folderLocked = locationLocked.Substring("file:\\".Length);
            if (!folderLocked.EndsWith("\\"))
                folderLocked += "\\";
        }
        public GUISettings(string location)
        {
            folder = location;
        }

        public void Save()
        {
            string filename = Path.Combine(folder, "GUISettings.xml");
            // The settings are written to memory first; if Save returns early nothing is written
            // and the old file is kept.
            MemoryStream stream = new MemoryStream();

            Save(stream);

            stream.Close();
            // MemoryStream.ToArray still returns the bytes after Close.
            byte[] data = stream.ToArray();
            if (data.Length > 0)
                File.WriteAllBytes(filename, data);
        }
        public void Save(Stream stream)
        {
            // Refuses to write a main window placed beyond -5000 or smaller than 300 in either
            // size. As the fields start as Point.Empty and Size.Empty, calling Save before the
            // size is set writes nothing.
            if (mainWindowLocation.X < -5000 ||
                mainWindowLocation.Y < -5000 ||
                mainWindowSize.Width < 300 ||
                mainWindowSize.Height < 300)
            {
                return;
            }
            // Closing this writer at the end also closes the stream passed in.
            XmlTextWriter xmlWriter = new XmlTextWriter(stream, System.Text.Encoding.UTF8);

            xmlWriter.Formatting = System.Xml.Formatting.Indented;

            xmlWriter.WriteStartDocument();

            xmlWriter.WriteStartElement("GUIsettings");

            xmlWriter.WriteStartElement("mainWindow");
            xmlWriter.WriteElementString("X", mainWindowLocation.X.ToString());
            xmlWriter.WriteElementString("Y", mainWindowLocation.Y.ToString());
            xmlWriter.WriteElementString("Width", mainWindowSize.Width.ToString());
            xmlWriter.WriteElementString("Height", mainWindowSize.Height.ToString());
            // Booleans are written with bool.ToString, giving "True" or "False", the exact text
            // Load compares against.
            xmlWriter.WriteElementString("Maximized", mainMaximized.ToString());

            xmlWriter.WriteElementString("SplitterOffset", mainSplitterOffset.ToString());

            xmlWriter.WriteElementString("ViewAlarm", viewAlarm.ToString());
            xmlWriter.WriteElementString("ViewMap", viewMap.ToString());
            xmlWriter.WriteElementString("ViewInformation", viewInformation.ToString());
            xmlWriter.WriteElementString("ViewNavigation", viewNavigation.ToString());

            xmlWriter.WriteElementString("AlarmTreeLayout", alarmTreeLayout.ToString());
            xmlWriter.WriteElementString("AlarmTreeSelect", alarmTreeSelect.ToString());

            xmlWriter.WriteElementString("AlarmTreeWidth1", alarmTreeWidth1.ToString());
            xmlWriter.WriteElementString("AlarmTreeWidth2", alarmTreeWidth2.ToString());

            xmlWriter.WriteElementString("ContinuesBeep", continuesBeep.ToString());
            xmlWriter.WriteElementString("NavigationFollow", navigationFollow.ToString());
            xmlWriter.WriteElementString("BeepOnNewAlarms", beepOnNewAlarms.ToString());
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("openWindow");
            xmlWriter.WriteElementString("X", openWindowLocation.X.ToString());
            xmlWriter.WriteElementString("Y", openWindowLocation.Y.ToString());
            xmlWriter.WriteElementString("Width", openWindowSize.Width.ToString());
            xmlWriter.WriteElementString("Height", openWindowSize.Height.ToString());
            xmlWriter.WriteElementString("Maximized", openMaximized.ToString());
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("alarmStatusFilter");
            // Each entry is cast to string, so alarmStatusFilter has to hold strings.
            if( alarmStatusFilter != null )
                for( int i = 0; i < alarmStatusFilter.Count; i++ )
                    xmlWriter.WriteElementString("show", (string)alarmStatusFilter[i]);
            xmlWriter.WriteEndElement();

            
            
            xmlWriter.WriteStartElement("alarmLoadFilter");
            // Each key is written as its number; Load turns that number back into a stateEnum key
            // with the state's display text as value.
            if (alarmLoadFilter != null)
                foreach (int state in alarmLoadFilter.Keys)
                    xmlWriter.WriteElementString("load", state + "");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("availableStates");
            if (AlarmStateAvailable != null)
            {
                foreach (int stateix in AlarmStateAvailable.Keys)
                {
                    xmlWriter.WriteStartElement("state");
                    // Each state is one element carrying its number and name as attributes, read
                    // back in the same form by Load.
                    xmlWriter.WriteAttributeString("stateix", stateix + "");
                    xmlWriter.WriteAttributeString("statename", (string)AlarmStateAvailable[stateix]);
                    xmlWriter.WriteEndElement();
                }
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndDocument();

            xmlWriter.Flush();
            xmlWriter.Close();
        }


        public void Load()
        {
            string filename=null;
            // The locked folder wins: if it holds the file, folder is not read at all.
            if (folderLocked != null)
                filename = Path.Combine(folderLocked, "GUISettings.xml");

            if (filename != null && File.Exists(filename))
            {
                FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);

                Load(stream);

                stream.Close();
                // Loading from the locked folder marks the settings locked and turns off
                // AlarmOverviewButtons.
                locked = true;
                AlarmOverviewButtons = false;
                
            }
            else
            {
                filename = Path.Combine(folder, "GUISettings.xml");

                if (File.Exists(filename))
                {
                    FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);

                    Load(stream);

                    stream.Close();
                }
                else
                {
                    // With no file anywhere only the three state collections are filled; the
                    // window fields keep their initial values, so mainWindowSize stays empty until
                    // the caller sets it.
                    DefineDefaultViewStates();
                    DefineDefaultLoadFilter();
                    DefineDefaultAvailableStates();

                }
            }
        }


        public void Load(Stream stream)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources referenced by the file are not fetched.
            xmlDoc.XmlResolver = null;

            try
            {

                // Both collections start empty, so loaded entries replace the previous ones;
                // AlarmStateAvailable keeps its current entries and the file's states are added to
                // them.
                alarmStatusFilter = new ArrayList();
                alarmLoadFilter = new Hashtable();

                xmlDoc.Load(stream);

                XmlNode node;

                node = xmlDoc.SelectSingleNode("GUIsettings/mainWindow");
                // getInt and getString return their default when the node or child is missing or a
                // number does not parse, so a partial file still loads; a missing Width, for
                // example, gives 800.
                mainWindowLocation.X = getInt(node, "X", 0);
                mainWindowLocation.Y = getInt(node, "Y", 0);
                mainWindowSize.Width = getInt(node, "Width", 800);
                mainWindowSize.Height = getInt(node, "Height", 600);
                // Only the exact text "True" counts as true; anything else, including "true", is
                // false.
                mainMaximized = getString(node, "Maximized", "False") == "True";

                viewAlarm = getString(node, "ViewAlarm", "True") == "True";
                viewMap = getString(node, "ViewMap", "True") == "True";
                viewInformation = getString(node, "ViewInformation", "True") == "True";
                viewNavigation = getString(node, "ViewNavigation", "True") == "True";

                mainSplitterOffset = getInt(node, "SplitterOffset", 300);

                alarmTreeLayout = getString(node, "AlarmTreeLayout", "True") == "True";
                alarmTreeSelect = getString(node, "AlarmTreeSelect", "True") == "True";

                // These defaults differ from the field initializers: a missing AlarmTreeWidth1
                // gives 200 here, while with no file the field keeps 150.
                alarmTreeWidth1 = getInt(node, "AlarmTreeWidth1", 200);
                alarmTreeWidth2 = getInt(node, "AlarmTreeWidth2", 200);

                continuesBeep = getString(node, "ContinuesBeep", "False") == "True";
                navigationFollow = getString(node, "NavigationFollow", "True") == "True";
                beepOnNewAlarms = getString(node, "BeepOnNewAlarms", "True") == "True";

                // Clamping to 300 means the size check in Save passes after a load.
                if (mainWindowSize.Width < 300)  mainWindowSize.Width = 300;
                if (mainWindowSize.Height < 300) mainWindowSize.Height = 300;
                
                node = xmlDoc.SelectSingleNode("GUIsettings/openWindow");
                openWindowLocation.X = getInt(node, "X", 0);
                openWindowLocation.Y = getInt(node, "Y", 0);
                openWindowSize.Width = getInt(node, "Width", 800);
                openWindowSize.Height = getInt(node, "Height", 600);
                openMaximized = getString(node, "Maximized", "False") == "True";

                if (openWindowSize.Width < 300)  openWindowSize.Width = 300;
                if (openWindowSize.Height < 300) openWindowSize.Height = 300;

                XmlNodeList nodeList = xmlDoc.SelectNodes("GUIsettings/alarmStatusFilter/show");
                // An absent or empty list falls back to the default states rather than leaving no
                // filter.
                if (nodeList == null || nodeList.Count == 0)
                {
                    DefineDefaultViewStates();
                }
                else
                {
                    foreach (XmlNode listNode in nodeList)
                        alarmStatusFilter.Add(listNode.InnerText);
                }

                nodeList = xmlDoc.SelectNodes("GUIsettings/alarmLoadFilter/load");
                if (nodeList == null || nodeList.Count == 0)
                {
                    DefineDefaultLoadFilter();
                }
                else
                {
                    foreach (XmlNode listNode in nodeList)
                    {
                        // InnerText must be an integer; otherwise Convert.ToInt32 throws, which
                        // reaches the general catch and its error dialog.
                        AlarmInfo.stateEnum state = (AlarmInfo.stateEnum)Convert.ToInt32(listNode.InnerText);
                        // Keys are stateEnum values and values are the current display text, the
                        // same form DefineDefaultLoadFilter builds.
                        alarmLoadFilter.Add(state, EnvContainer.Instance.sharedGUIdata.GetStateText(state));
                    }
                }


                nodeList = xmlDoc.SelectNodes("GUIsettings/availableStates/state");
                if (nodeList == null || nodeList.Count == 0)
                {
                    DefineDefaultAvailableStates();
                }
                else
                {
                    foreach (XmlNode listNode in nodeList)
                    {
                        // Both attributes must exist; a missing one throws NullReferenceException,
                        // which also ends in the error dialog.
                        string stateix = listNode.Attributes["stateix"].InnerText;
                        AlarmInfo.stateEnum stateen = (AlarmInfo.stateEnum)Convert.ToInt32(stateix);
                        string state = listNode.Attributes["statename"].InnerText;
                        // Keyed by int, unlike alarmLoadFilter whose keys are stateEnum values.
                        AlarmStateAvailable.Add((int)stateen, state);
                    }
                }
            }
            catch (System.Xml.XmlException)
            {
                // A malformed file resets only the status and load filters; other fields keep
                // whatever was read before the error, and AlarmStateAvailable is left unchanged.
                DefineDefaultViewStates();
                DefineDefaultLoadFilter();
            }
            catch (Exception e)
            {
                // Any other failure is shown as an error with a new Form as owner; settings read
                // so far stay in place.
                ExceptionDialog.Utils.ShowMessageAsError(VideoOS.Central.ClientControl.Resources.Strings.INFORMATION, e, new System.Windows.Forms.Form());
            }
        }

        /// <summary>
        /// Define the available alarm base filters
        /// </summary>
        private void DefineDefaultViewStates()
        {
            alarmStatusFilter = new ArrayList();
            // States 1 through STATEMAX inclusive; 0 is not taken.
            for (int i = 1; i <= AlarmInfo.STATEMAX; i++)
            {
                string state = EnvContainer.Instance.sharedGUIdata.GetStateText((AlarmInfo.stateEnum)i);
                alarmStatusFilter.Add(state);
            }
        }


        /// <summary>
        /// Define the available alarm states that are made available to the operator.
        /// </summary>
        private void DefineDefaultAvailableStates()
        {
            AlarmStateAvailable = new Hashtable();
            for (int i = 1; i <= AlarmInfo.STATEMAX; i++)
            {
                AlarmInfo.stateEnum state = (AlarmInfo.stateEnum)i;
                // Uses GetStateTextDefault rather than GetStateText, with int keys.
                AlarmStateAvailable.Add((int)state, 
                        EnvContainer.Instance.sharedGUIdata.GetStateTextDefault(state));
            }
        }

        /// <summary>
        /// Define th alarm selection filters available to the users.
        /// </summary>
        private void DefineDefaultLoadFilter()
        {
            alarmLoadFilter = new Hashtable();
            // Unlike the other two defaults, this takes every value of stateEnum rather than the
            // range 1 to STATEMAX.
            foreach (VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum e in Enum.GetValues(typeof(VideoOS.Central.Shared.Alarm.AlarmInfo.stateEnum)))
            {
                string name = EnvContainer.Instance.sharedGUIdata.GetStateText(e);
                // 292's states hold no admin states, so every state is in the default load filter.
                alarmLoadFilter.Add(e, name);
            }
        }
        private static int getInt(XmlNode node, string name, int defaultInt)
        {
            try
            {
                // A null node and a missing child both throw NullReferenceException here, which,
                // like a parse failure, returns defaultInt.
                XmlNode child = node.SelectSingleNode(name);
                return int.Parse(child.InnerText);
            }
            catch (Exception)
            {
                return defaultInt;
            }
        }
        private static string getString(XmlNode node, string name, string defaultStr)
        {
            try
            {
                XmlNode child = node.SelectSingleNode(name);
                // Returns the raw text, empty for an empty element; only a missing node or child
                // gives defaultStr.
                return child.InnerText;
            }
            catch (Exception)
            {
                return defaultStr;
            }
        }

		/// <summary>
		/// Point.Empty and Size.Empty until Load or the caller sets them; while the size stays
		/// below 300, Save writes nothing.
		/// </summary>
		public Point mainWindowLocation = Point.Empty;

        public Size mainWindowSize = Size.Empty;

        public int mainSplitterOffset = 300;

        public Point openWindowLocation = Point.Empty;

        public Size openWindowSize = Size.Empty;

        /// <summary>
        /// List of alarm states that are available to used - used as filter into selection list.
        /// </summary>
        public ArrayList alarmStatusFilter;

        /// <summary>
        /// List of alarm states that are available to used - used as filter into selection list.
        /// </summary>
        public Hashtable alarmLoadFilter;

        public bool viewAlarm = true;

        public bool viewNavigation = true;

        public bool viewMap = true;

        public bool viewInformation = true;

        
        public bool alarmTreeLayout = true;

        public bool alarmTreeSelect = true;

        public int alarmTreeWidth1 = 150;

        public int alarmTreeWidth2 = 150;


        public bool mainMaximized = false;

        public bool openMaximized = false;

        public bool continuesBeep = false;

        /// <summary>
        /// Load defaults NavigationFollow and BeepOnNewAlarms to true when the elements are
        /// missing, unlike these false initializers.
        /// </summary>
        public bool navigationFollow = false;

        public bool beepOnNewAlarms = false;

        /// <summary>
        /// Set only by Load, when the file came from the locked folder.
        /// </summary>
        public bool locked = false;
		
		/// <summary>
		/// Turned off by Load together with locked.
		/// </summary>
		public bool AlarmOverviewButtons = true;

        /// <summary>
        /// List of alarm states that are made available to the operator and their names at the time of the save.
        /// </summary>
        public Hashtable AlarmStateAvailable = new Hashtable();

    }


}
