/*
 * Shows a modal offline start window, owned by the application's main window, that explains the
 * offline state with product and company names. It keeps a persisted "do not show again" flag. The
 * constructor loads the flag from the user's local settings and puts it in the check box. Closing
 * the window writes it back only when the box differs from the loaded value, and DoNotShowDialog
 * exposes the result to the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers;
using System.Text;

using VideoOS.RemoteClient.Application.UI.StartUpScreen.Offline.resources;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.StartUpScreen.Offline
{
    /// <summary>
    /// Interaction logic for OfflineStartWindow.xaml
    /// </summary>
    public partial class OfflineStartWindow : Window
    {
        private ControllerManager _controllerManager;

        /// <summary>
        /// Defaults to false, which is also the value used whenever the stored setting is absent or
        /// unreadable.
        /// </summary>
        private bool _doNotShowDialog;

        public OfflineStartWindow(ControllerManager controllerManager)
        {
            InitializeComponent();

            Owner = System.Windows.Application.Current.MainWindow;
            _controllerManager = controllerManager;

            _controllerManager.ThemeController.AddWpfControl(this, false);
            
            Title = OemResourceController.Instance.ProductNameWithVersionDisplayString;

            _topLogo.Source = OemResourceController.Instance.FrontpageProductNameImage;


            string displayString = string.Format(CultureInfo.CurrentCulture, "{0} {1}", OemResourceController.Instance.CompanyNameString, OemResourceController.Instance.ProductNameString);
            FlowDocument document = new FlowDocument(new Paragraph(
                                                                   new Run(string.Format(CultureInfo.CurrentCulture, Strings.OfflineInformation, displayString, OemResourceController.Instance.ProductNameString))));

            _textArea.Document = document;

            // Must run before the check box is set on the next line; otherwise the box would show
            // the default false instead of the saved choice.
            ReadSettings();

            _doNotShowCheckBox.IsChecked = _doNotShowDialog;
        }

        public bool DoNotShowDialog
        {
            get { return _doNotShowDialog; }
        }

        /// <summary>
        /// Builds an XML document in memory holding a single display element whose donotshow
        /// attribute is "True" or "False", and stores it under the OfflineStartScreenSettings user
        /// setting. Without a controller manager nothing is saved.
        /// </summary>
        private void WriteSettings()
        {
            if (_controllerManager == null)
                return;

            using (MemoryStream ms = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(ms, Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement(@"display");
                writer.WriteAttributeString(@"donotshow", Convert.ToString(_doNotShowDialog, CultureInfo.InvariantCulture));
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                // The stream must be rewound to the start after writing, or XmlDocument.Load would
                // read from the end and find no root element.
                ms.Position = 0;
                XmlDocument doc = new XmlDocument();
                doc.Load(ms);
                writer.Close();

                _controllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserSetting(@"OfflineStartScreenSettings", doc);
            }
        }

        private void ReadSettings()
        {
            if (_controllerManager == null)
                return;

            XmlDocument doc = _controllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserSetting(@"OfflineStartScreenSettings");
            if (doc != null)
            {
                // A stored document without a display element or donotshow attribute throws inside
                // the try, as does a value that is not a boolean; both cases fall back to false.
                XmlNode displayNode = doc.SelectSingleNode("/display");
                try
                {
                    _doNotShowDialog = Convert.ToBoolean(displayNode.Attributes[@"donotshow"].InnerText, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    _doNotShowDialog = false;
                }
            }
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            // An indeterminate (null) check state also counts as a change here, but it leaves the
            // flag unchanged, so the old value is written again.
            if (_doNotShowCheckBox.IsChecked != _doNotShowDialog)
            {
                if (_doNotShowCheckBox.IsChecked != null)
                    _doNotShowDialog = _doNotShowCheckBox.IsChecked.Value;

                WriteSettings();
            }

            Close();
        }
        
    }
}
