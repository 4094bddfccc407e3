using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// The client profile control specification is used to specify the control elements that appear in the client, when the setting is edited.
    /// </summary>
    public class ClientProfileControlSpecification
    {
        internal ClientProfileControlSpecification(XmlNode controlNode)
        {
            // ID and ControlType are required; a missing one throws NullReferenceException, while
            // the other attributes are optional and stay null.
            this.ID = controlNode.SelectSingleNode("@ID").Value;

            if (controlNode.SelectSingleNode("@Enum") != null)
            {
                this.Enum = controlNode.SelectSingleNode("@Enum").Value;
            }

            this.ControlType = controlNode.SelectSingleNode("@ControlType").Value;
            
            if (controlNode.SelectSingleNode("@ComboBoxPluginClassName") != null)
            {
                this.ComboBoxPluginClassName = controlNode.SelectSingleNode("@ComboBoxPluginClassName").Value;
            }

            if (controlNode.SelectSingleNode("@ButtonPluginClassName") != null)
            {
                this.ButtonPluginClassName = controlNode.SelectSingleNode("@ButtonPluginClassName").Value;
            }

            if (controlNode.SelectSingleNode("@ValidationPluginClassName") != null)
            {
                this.ValidationPluginClassName = controlNode.SelectSingleNode("@ValidationPluginClassName").Value;
            }

            if (controlNode.SelectSingleNode("@AssemblyFileName") != null)
            {
                this.AssemblyFileName = controlNode.SelectSingleNode("@AssemblyFileName").Value;
            }

            // A missing or non-boolean value leaves this false.
            if (controlNode.SelectSingleNode("@ReportDisplayValueAsPicture") != null && bool.TryParse(controlNode.SelectSingleNode("@ReportDisplayValueAsPicture").Value, out var isEnabled))
            {
                this.ReportDisplayValueAsPicture = isEnabled;
            }
            
            // Only direct Value children are read, in document order; a control with none gets an
            // empty list, never null.
            this.Elements = new List<ClientProfileControlValueSpecification>();
            foreach (XmlNode childNode in controlNode.SelectNodes("Value"))
            {
                var element = new ClientProfileControlValueSpecification(childNode);
                this.Elements.Add(element);
            }
        }

        /// <summary>
        /// Gets the name of the control.
        /// </summary>
        public string ID { get; private set; }
        
        /// <summary>
        /// Gets the enum name for the control.
        /// </summary>
        public string Enum { get; private set; }

        /// <summary>
        /// Gets the ControlType. Supported ControlTypes are: Options, Checkbox, Button, Label, Spinbox, Textbox
        /// </summary>
        public string ControlType { get; private set; }
        
        /// <summary>
        /// Gets the class name of the combobox plugin. This only applies to the control ControlType "Options".
        /// </summary>
        public string ComboBoxPluginClassName { get; private set; }
        
        /// <summary>
        /// Gets the class name of the button plugin. This only applies to the control ControlType "Button".
        /// </summary>
        public string ButtonPluginClassName { get; private set; }

        /// <summary>
        /// Gets the class name of the validation plugin.
        /// </summary>
        public string ValidationPluginClassName { get; private set; }

        /// <summary>
        /// Gets the assembly filename where the ComboBoxPlugin or Validationplugin is located.
        /// </summary>
        public string AssemblyFileName { get; private set; }
        
        /// <summary>
        /// Whether the setting's value should be regarded as a picture when the value is to be displayed on the Management Server or in reports and when the display value is read from the server.
        /// </summary>
        public bool ReportDisplayValueAsPicture { get; private set; }


        /// <summary>
        /// Gets the list of ClientProfileControlValueSpecification.
        /// </summary>
        public List<ClientProfileControlValueSpecification> Elements { get; private set; }

    }
}
