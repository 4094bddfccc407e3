using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration
{
    /// <summary>
    /// Holds the axis configuration data for a single axis input of a joystick device.
    /// </summary>
    public class Axis
    {
        /// <summary>
        /// The unique axis id
        /// </summary>
        protected int _id;

        /// <summary>
        /// If true:  Invert input direction.
        /// <para />If false: Do not invert input direction.
        /// </summary>
        protected bool _invert;

        /// <summary>
        /// If true:  Absolute mode - Use joystick position as control factor.<para />
        /// If false: Relative mode - Use joystick deviation from center as control factor.
        /// </summary>
        protected bool _absolute;

        /// <summary>
        /// Deadzone for relative axis control.
        /// </summary>
        protected int _deadzoneRelative;

        /// <summary>
        /// Action attached to this axis.
        /// </summary>
        protected VideoOS.RemoteClient.Application.Actions.IAxisAction _action;

        /// <summary>
        /// Object for internal locks.
        /// </summary>
        protected object ressourceLockObejct = new object();

        /// <summary>
        /// The deadzone to use if no deadzone-setting (legacy versions) was found.
        /// </summary>
        private readonly int DEADZONE_RELATIVE_DEFAULT_VALUE = 500;

        /// <summary>
        /// Creates a new instance of the Axis class.
        /// </summary>
        /// <param name="id">The axis ID</param>
        public Axis(int id)
        {
            _id = id;
            _invert = false;
            _absolute = false;
            _action = null;
            _deadzoneRelative = DEADZONE_RELATIVE_DEFAULT_VALUE;
        }

        /// <summary>
        /// Reads one axis element written by Serialize. Missing id, invert or absolute attributes
        /// throw, but an unknown action or a missing deadzone falls back to a default.
        /// </summary>
        internal Axis(XmlNode axisNode)
        {
            _id = Convert.ToInt32(axisNode.Attributes["id"].InnerText, CultureInfo.InvariantCulture);
            _invert =
                Convert.ToBoolean(axisNode.Attributes["invert"].InnerText, CultureInfo.InvariantCulture);
            _absolute =
                Convert.ToBoolean(axisNode.Attributes["absolute"].InnerText, CultureInfo.InvariantCulture);
            // An action that cannot be resolved or is not an axis action leaves the axis without
            // an action instead of failing the whole load. An empty actiontype, which Serialize
            // writes for no action, goes through this same path.
            try
            {
                String actionName = axisNode.Attributes["actiontype"].InnerText;
                _action = (VideoOS.RemoteClient.Application.Actions.ActionsManager.GetAction(actionName)
                    as VideoOS.RemoteClient.Application.Actions.IAxisAction);
                if (_action is null)
                {
                    _action = null;
                }
            }
            catch (Exception)
            {
                _action = null;
            }

            // Settings saved before deadzoneRelative existed have no such attribute, so the
            // default is used. A value that is present but not numeric still throws
            // FormatException, because only NullReferenceException is caught.
            try
            {
                XmlAttribute attribute = axisNode.Attributes["deadzoneRelative"];
                if (attribute != null)
                {
                    _deadzoneRelative = Convert.ToInt32(attribute.InnerText, CultureInfo.InvariantCulture);
                }
                else
                {
                    _deadzoneRelative = DEADZONE_RELATIVE_DEFAULT_VALUE;
                }
            }
            catch (NullReferenceException)
            {
                _deadzoneRelative = DEADZONE_RELATIVE_DEFAULT_VALUE;
            }
        }

        /// <summary>
        /// Gets the axis ID
        /// </summary>
        public int Id
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _id;
                }
            }
        }

        /// <summary>
        /// Gets or sets the axis invert setting
        /// </summary>
        public bool Invert
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _invert;
                }
            }

            set
            {
                lock (ressourceLockObejct)
                {
                    _invert = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the axis absolute setting
        /// </summary>
        public bool Absolute
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _absolute;
                }
            }

            set
            {
                lock (ressourceLockObejct)
                {
                    _absolute = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the axis action
        /// </summary>
        public VideoOS.RemoteClient.Application.Actions.IAxisAction Action
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _action;
                }
            }

            set
            {
                lock (ressourceLockObejct)
                {
                    _action = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the axis deadzone relative setting.
        /// </summary>
        public int DeadzoneRelative
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _deadzoneRelative;
                }
            }

            set
            {
                lock (ressourceLockObejct)
                {
                    _deadzoneRelative = value;
                }
            }
        }

        /// <summary>
        /// Writes every attribute the XmlNode constructor reads. Here the constructor expects
        /// actiontype to exist, so it is always written, as an empty string when there is no
        /// action.
        /// </summary>
        internal void Serialize(XmlTextWriter xmlTextWriter)
        {
            lock (ressourceLockObejct)
            {
                xmlTextWriter.WriteStartElement("axis");
                xmlTextWriter.WriteAttributeString("id", Convert.ToString(_id, CultureInfo.InvariantCulture));
                xmlTextWriter.WriteAttributeString("invert", Convert.ToString(_invert, CultureInfo.InvariantCulture));
                xmlTextWriter.WriteAttributeString("absolute", Convert.ToString(_absolute, CultureInfo.InvariantCulture));
                if (_action is null)
                {
                    xmlTextWriter.WriteAttributeString("actiontype", "");
                }
                else
                {
                    // The action is stored by its IAction full name, which is the key
                    // ActionsManager.GetAction takes when the configuration is loaded again.
                    xmlTextWriter.WriteAttributeString("actiontype",
                        (_action as VideoOS.RemoteClient.Application.Common.Plugin.IAction).FullName);
                }

                xmlTextWriter.WriteAttributeString("deadzoneRelative", Convert.ToString(_deadzoneRelative, CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();
            }
        }
    }

    /// <summary>
    /// Holds the button configuration data for a single button input of a joystick device.
    /// </summary>
    public class Button
    {
        /// <summary>
        /// The unique button ID
        /// </summary>
        protected int _id;

        /// <summary>
        /// The action name class
        /// </summary>
        protected String _actionName;

        /// <summary>
        /// The action parameter
        /// </summary>
        private string _actionParameter;

        /// <summary>
        /// Creates a new instance of the Button class.
        /// </summary>
        /// <param name="id">The button ID</param>
        public Button(int id)
        {
            _id = id;
            _actionName = "";
            _actionParameter = "";
        }

        /// <summary>
        /// actionparameter is optional so that older files load, but actiontype is required and a
        /// missing one throws.
        /// </summary>
        internal Button(XmlNode buttonNode)
        {
            _id = Convert.ToInt32(buttonNode.Attributes["id"].InnerText, CultureInfo.InvariantCulture);
            _actionName = buttonNode.Attributes["actiontype"].InnerText;
            if (buttonNode.Attributes["actionparameter"] != null)
            {
                _actionParameter = buttonNode.Attributes["actionparameter"].InnerText;
            }
            else
            {
                _actionParameter = String.Empty;
            }
        }

        /// <summary>
        /// Gets the button ID
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Gets and sets the button action
        /// </summary>
        public VideoOS.RemoteClient.Application.Common.Plugin.IButtonAction Action
        {
            // Resolved on every read. It returns null when the name is unknown, empty, or refers
            // to an action that is not a button action.
            get
            {
                VideoOS.RemoteClient.Application.Common.Plugin.IButtonAction action = null;
                try
                {
                    action = (VideoOS.RemoteClient.Application.Actions.ActionsManager.GetAction(_actionName)
                        as VideoOS.RemoteClient.Application.Common.Plugin.IButtonAction);
                }
                catch (Exception)
                {
                    action = null;
                }
                return action;
            }

            set
            {
                if (value != null)
                {
                    // Only the name is kept, so getting Action afterwards gives whatever GetAction
                    // returns for that name, not necessarily the object that was assigned.
                    _actionName = (value as VideoOS.RemoteClient.Application.Common.Plugin.IAction).FullName;
                }
                else
                {
                    _actionName = "";
                }
            }
        }

        public string ActionParameter
        {
            get { return _actionParameter; }
            set { _actionParameter = value; }
        }

        internal void Serialize(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement("button");
            xmlTextWriter.WriteAttributeString("id", Convert.ToString(_id, CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("actiontype", _actionName);
            xmlTextWriter.WriteAttributeString("actionparameter", _actionParameter);
            xmlTextWriter.WriteEndElement();
        }
    }

    /// <summary>
    /// Holds the configuration data for a single joystick device.
    /// </summary>
    public class Joystick
    {
        /// <summary>
        /// The unique joystick ID
        /// </summary>
        protected Guid _id;

        /// <summary>
        /// Object for internal locks.
        /// </summary>
        protected object ressourceLockObejct = new object();

        /// <summary>
        /// List of axis on the joystick
        /// </summary>
        protected ArrayList _axis = new ArrayList();

        /// <summary>
        /// List of buttons on the joystick
        /// </summary>
        protected ArrayList _buttons = new ArrayList();

        /// <summary>
        /// Creates a new instance of the Joystick class.
        /// </summary>
        /// <param name="id">The joystick ID</param>
        public Joystick(Guid id)
        {
            _id = id;
        }

        /// <summary>
        /// The children of the first "axis" element and of the first "button" element are the
        /// individual axis and button elements. If either wrapper element is missing, the foreach
        /// throws.
        /// </summary>
        internal Joystick(XmlNode joystickNode)
        {
            _id = new System.Guid(joystickNode.Attributes["id"].InnerText);
            foreach (XmlNode axisNode in joystickNode.SelectSingleNode("axis"))
            {
                _axis.Add(new Axis(axisNode));
            }
            foreach (XmlNode buttonNode in joystickNode.SelectSingleNode("button"))
            {
                _buttons.Add(new Button(buttonNode));
            }
        }

        /// <summary>
        /// Gets the joystick ID
        /// </summary>
        public Guid Id
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _id;
                }
            }
        }

        /// <summary>
        /// Gets the configurations for the joysticks axis
        /// </summary>
        public ArrayList Axis
        {
            // Returns the live list, not a copy. The lock covers only reading the field, so
            // callers that add to or loop over the list are not synchronized with GetAxis or
            // Serialize.
            get
            {
                lock (ressourceLockObejct)
                {
                    return _axis;
                }
            }
        }

        /// <summary>
        /// Gets the configuration for the joysticks buttons
        /// </summary>
        public ArrayList Buttons
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _buttons;
                }
            }
        }

        /// <summary>
        /// Gets the assigned axis configuration for an axis
        /// </summary>
        /// <param name="id">The ID of the requested axis</param>
        /// <returns>The axis configuration</returns>
        public Axis GetAxis(int id)
        {
            lock (ressourceLockObejct)
            {
                // When ids repeat, the first matching axis in list order is returned. Null means
                // the axis is not configured.
                foreach (Axis axis in _axis)
                {
                    if (axis.Id == id)
                    {
                        return axis;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the assigned button configuration for an button
        /// </summary>
        /// <param name="id">The ID of the requested button</param>
        /// <returns>The button configuration</returns>
        public Button GetButton(int id)
        {
            lock (ressourceLockObejct)
            {
                foreach (Button button in _buttons)
                {
                    if (button.Id == id)
                    {
                        return button;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Nests each axis and each button inside one "axis" and one "button" wrapper element. The
        /// XmlNode constructor depends on this layout, so it is written even when the lists are
        /// empty.
        /// </summary>
        internal void Serialize(XmlTextWriter xmlTextWriter)
        {
            lock (ressourceLockObejct)
            {
                xmlTextWriter.WriteStartElement("joystick");
                xmlTextWriter.WriteAttributeString("id", _id.ToString());

                xmlTextWriter.WriteStartElement("axis");
                foreach (Axis axis in _axis)
                {
                    axis.Serialize(xmlTextWriter);
                }
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("button");
                foreach (Button button in _buttons)
                {
                    button.Serialize(xmlTextWriter);
                }
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();
            }
        }
    }

    /// <summary>
    /// This class contains the complete configuration for the joystick plugin.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Is plugin enabled setting
        /// </summary>
        protected volatile bool _enabled;

        /// <summary>
        /// Object for internal locks.
        /// </summary>
        protected object ressourceLockObject = new object();

        /// <summary>
        /// Collection of joystick configurations
        /// </summary>
        protected ArrayList _joysticks = new ArrayList();

        /// <summary>
        /// Creates a new empty instance of the Configuration class.
        /// </summary>
        public Configuration()
        {
            _enabled = true;
        }

        /// <summary>
        /// Creates a new instance of the Configuration class and initializes it with existing configuration values.
        /// </summary>
        /// <param name="configurationXml">The configuration settings</param>
        public Configuration(XmlDocument configurationXml)
        {
            XmlNode joystickConfigurationNode = configurationXml.SelectSingleNode("/joystickconfiguration");
            _enabled = Convert.ToBoolean(joystickConfigurationNode.Attributes["enabled"].InnerText, CultureInfo.InvariantCulture);

            foreach (XmlNode joystickNode in configurationXml.SelectSingleNode("/joystickconfiguration/joysticks"))
            {
                _joysticks.Add(new Joystick(joystickNode));
            }
        }

        /// <summary>
        /// Gets and sets if the plugin is enabled
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                _enabled = value;
            }
        }

        /// <summary>
        /// Gets the collection of joystick configurations.
        /// </summary>
        public ArrayList Joysticks
        {
            get
            {
                lock (ressourceLockObject)
                {
                    return _joysticks;
                }
            }
        }

        /// <summary>
        /// Gets the assigned configuration of a joystick
        /// </summary>
        /// <param name="id">The ID of the requested joystick</param>
        /// <returns>The joystick configuration</returns>
        public Joystick GetJoystick(Guid id)
        {
            lock (ressourceLockObject)
            {
                foreach (Joystick joystick in _joysticks)
                {
                    if (joystick.Id == id)
                    {
                        return joystick;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Serializes the plugin settings into a XmlDocument object as current configuration.
        /// </summary>
        /// <returns>Configuration as XmlDocument object.</returns>
        public XmlDocument Serialize()
        {
            // The document is built with a writer over a memory stream and then parsed back. This
            // way the returned XmlDocument goes through the same format checks that loading it
            // later will.
            lock (ressourceLockObject)
            {
                XmlDocument configurationDocument = new XmlDocument();
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    XmlTextWriter stringWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
                    stringWriter.WriteStartDocument(true);
                    stringWriter.WriteStartElement("joystickconfiguration");
                    stringWriter.WriteAttributeString("enabled", Convert.ToString(_enabled, CultureInfo.InvariantCulture));

                    stringWriter.WriteStartElement("joysticks");
                    foreach (Joystick joystick in _joysticks)
                    {
                        joystick.Serialize(stringWriter);
                    }
                    stringWriter.WriteEndElement();

                    stringWriter.WriteEndElement();
                    stringWriter.WriteEndDocument();

                    // The writer has to be flushed and the stream rewound to the start before
                    // Load, or Load would see a partial document or none.
                    stringWriter.Flush();
                    memoryStream.Position = 0;
                    configurationDocument.Load(memoryStream);
                    stringWriter.Close();
                }
                return configurationDocument;
            }
        }

        /// <summary>
        /// Adds new default joystick configurations for newly discovered joysticks.
        /// </summary>
        /// <param name="joystickManager">The joystick manager</param>
        /// <returns>Collection of newly added joystick configurations.</returns>
        public List<Joystick> AddNewJoysticks(JoystickManager joystickManager)
        {
            // Only devices whose Guid is not already configured are added. Existing entries are
            // never changed or removed, even for devices that are no longer present.
            lock (ressourceLockObject)
            {
                List<Joystick> joysticks = new List<Joystick>();

                foreach (JoystickDevice joystickDevice in joystickManager.JoystickDevices)
                {
                    bool found = false;
                    foreach (Joystick joystick in _joysticks)
                    {
                        if (joystick.Id == joystickDevice.Id)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // Add as new joystick to configuration
                        Joystick joystickConfig = new Joystick(joystickDevice.Id);
                        _joysticks.Add(joystickConfig);

                        // Add all axiss as disabled
                        foreach (JoystickAxisInput joystickAxis in joystickDevice.JoystickAxisList)
                        {
                            // A new axis has no action, is not inverted, is relative, and uses the
                            // default deadzone.
                            Axis axis = new Axis(joystickAxis.Id);
                            joystickConfig.Axis.Add(axis);
                        }
                        // Add all buttons as disabled
                        foreach (JoystickButtonInput joystickButton in joystickDevice.JoystickButtonList)
                        {
                            // A new button has an empty action name, so its Action is null until
                            // one is assigned.
                            Button button = new Button(joystickButton.Id);
                            joystickConfig.Buttons.Add(button);
                        }
                        joysticks.Add(joystickConfig);
                    }
                }
                // Holds only the entries added by this call, and is empty when every device was
                // already known. The same objects are also in Joysticks.
                return joysticks;
            }
        }
    }
}
