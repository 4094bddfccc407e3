/*
 * Shows a fixed, always-on-top dialog that explains the offline state, with a checkbox for not
 * showing it again. The constructor loads the product texts and logo, then ReadSettings restores
 * the stored choice into _doNotShowDialog and the checkbox. Pressing Close writes the setting back
 * only when the checkbox differs from the stored value, and DoNotShowDialog exposes the current
 * choice.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.StartUpScreen.Offline
{
    public partial class OfflineStartScreen : Form
    {
        private ControllerManager _controllerManager;
        private ResourceManager _stringResourceManager;
        private bool _doNotShowDialog = false;

        public OfflineStartScreen(ControllerManager controllerManager)
        {
            InitializeComponent();

            Text = OemResourceController.Instance.ProductNameString;
            _controllerManager = controllerManager;
            // The base name is built from the running assembly's name so the lookup finds the
            // embedded Strings table for this screen.
            _stringResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".UI.StartUpScreen.Offline.resources.Strings", Assembly.GetExecutingAssembly());
            _topLogoPictureBox.Image = _controllerManager.ThemeOemResourceController.LoginLogoImage;

            string company = string.Format("{0} {1}", OemResourceController.Instance.CompanyNameString, OemResourceController.Instance.ProductNameString);
            // The OfflineInformation template receives the company and product name as argument 0
            // and the product name alone as argument 1.
            _infoRichTextBox.Text = string.Format(_stringResourceManager.GetString("OfflineInformation"), company, OemResourceController.Instance.ProductNameString);

            ReadSettings();
            _doNotShowCheckBox.Checked = _doNotShowDialog;
        }

        public bool DoNotShowDialog
        {
            get
            {
                return _doNotShowDialog;
            }
        }

        /// <summary>
        /// Serializes the flag as a single display element whose donotshow attribute holds "True"
        /// or "False", and stores it as the OfflineStartScreenSettings user setting.
        /// </summary>
        private void WriteSettings()
        {
            if (_controllerManager == null)
                return;

            MemoryStream ms = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(ms, Encoding.UTF8);

            writer.WriteStartDocument(true);
            writer.WriteStartElement("display");
            writer.WriteAttributeString("donotshow", Convert.ToString(_doNotShowDialog));
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();

            // Rewinds the stream so XmlDocument.Load reads what was just written instead of
            // starting at its end.
            ms.Position = 0;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(ms);
            _controllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserSetting("OfflineStartScreenSettings", xmlDoc);

        }

        /// <summary>
        /// A missing setting leaves the default false. A document without the display element or
        /// the donotshow attribute, or with an unparsable value, throws inside the try and also
        /// resets the flag to false.
        /// </summary>
        private void ReadSettings()
        {
            if (_controllerManager == null)
                return;

            XmlDocument xmlDoc = _controllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserSetting("OfflineStartScreenSettings");
            if (xmlDoc != null)
            {
                XmlNode xmlNodeDisplay = xmlDoc.SelectSingleNode("/display");

                try
                {
                    _doNotShowDialog = Convert.ToBoolean(xmlNodeDisplay.Attributes["donotshow"].InnerText);
                }
                catch (Exception)
                {
                    _doNotShowDialog = false;
                }
            }
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            // Skips the write when the user left the checkbox as it was loaded.
            if (_doNotShowCheckBox.Checked != _doNotShowDialog)
            {
                _doNotShowDialog = _doNotShowCheckBox.Checked;
                WriteSettings();
            }

            Close();
        }
    }
}
