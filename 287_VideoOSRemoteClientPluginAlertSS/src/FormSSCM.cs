/*
 * Registers this machine's connection settings with a plugin by copying values from the registry
 * into a plugin configuration XML file, then running a companion registration program. On load the
 * form hides itself, writes the registry values into pluginconfiguration.xml beside the running
 * executable, starts SSCMRegister.Exe from the same folder, waits for it to exit and then closes.
 * The registry getters read values under one HKEY_LOCAL_MACHINE key, and some of them write a
 * default back when a value is unset. The XML update must return true before the register program
 * runs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace VideoOS.RemoteClient.Plugin.Alert.SSCMInstaller
{
    public partial class FormSSCM : Form
    {
        /// <summary>
        /// Every registry read and write goes under this subkey of HKEY_LOCAL_MACHINE. The string
        /// getters open it writable so that they can store their defaults.
        /// </summary>
        private static readonly string _RegistryKey = @"SOFTWARE\VideoOS\Transact";
        private static readonly string _RegistryIdProperty = "Id";
        private static readonly string _RegistrySOAPServiceNameProperty = "SOAP.Service.Name";
        private static readonly string _DefaultSOAPServiceName = "Service";
        private static readonly string _RegistrySOAPServiceHostProperty = "SOAP.Service.Host";
        private static readonly string _RegistrySOAPServicePortProperty = "SOAP.Service.Port";
        private static readonly string _RegistrySOAPServiceOutsideHostProperty = "SOAP.Service.OutsideHost";
        private static readonly string _RegistrySOAPServiceOutsidePortProperty = "SOAP.Service.OutsidePort";
        /// <summary>
        /// Ports are kept as strings because they are stored as REG_SZ values and copied unchanged
        /// into XML attributes.
        /// </summary>
        private static readonly string _DefaultSOAPServicePort = "9001";
        private static readonly string _DefaultSOAPServiceOutsideHost = "";
        private static readonly string _DefaultSOAPServiceOutsidePort = "9001";

        public FormSSCM()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the form again first because the load handler hides it. The message is the
        /// caller's text, a blank line, then the exception's message.
        /// </summary>
        private void ShowError(string errorText, Exception ex)
        {
            this.Show();
            string messageErrorTextWithException = System.String.Format("{0}{1}{1}{2}", errorText, Environment.NewLine, ex.Message);
            MessageBox.Show(this, messageErrorTextWithException, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// A missing value and an empty value are both treated as unset. In either case the default
        /// is written back under the key and returned.
        /// </summary>
        private string GetTransactSOAPServiceOutsideHost()
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_RegistryKey, true))
            {
                string returnValue;

                returnValue = key.GetValue(_RegistrySOAPServiceOutsideHostProperty, "").ToString();
                if (returnValue == "")
                {
                    key.SetValue(_RegistrySOAPServiceOutsideHostProperty, _DefaultSOAPServiceOutsideHost, RegistryValueKind.String);
                    returnValue = _DefaultSOAPServiceOutsideHost;
                }

                return returnValue;
            }
        }

        private string GetTransactSOAPServiceOutsidePort()
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_RegistryKey, true))
            {
                string returnValue;

                returnValue = key.GetValue(_RegistrySOAPServiceOutsidePortProperty, "").ToString();
                if (returnValue == "")
                {
                    key.SetValue(_RegistrySOAPServiceOutsidePortProperty, _DefaultSOAPServiceOutsidePort, RegistryValueKind.String);
                    returnValue = _DefaultSOAPServiceOutsidePort;
                }

                return returnValue;
            }
        }

        private string GetTransactSOAPServicePort()
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_RegistryKey, true))
            {
                string returnValue;

                returnValue = key.GetValue(_RegistrySOAPServicePortProperty, "").ToString();
                if (returnValue == "")
                {
                    key.SetValue(_RegistrySOAPServicePortProperty, _DefaultSOAPServicePort, RegistryValueKind.String);
                    returnValue = _DefaultSOAPServicePort;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Unlike the other getters, the default here is the local machine's DNS host name from
        /// Dns.GetHostName. It is looked up once to store it and again to return it.
        /// </summary>
        private string GetTransactSOAPServiceHost()
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_RegistryKey, true))
            {
                string returnValue;

                returnValue = key.GetValue(_RegistrySOAPServiceHostProperty, "").ToString();
                if (returnValue == "")
                {
                    key.SetValue(_RegistrySOAPServiceHostProperty, System.Net.Dns.GetHostName(), RegistryValueKind.String);
                    returnValue = System.Net.Dns.GetHostName();
                }

                return returnValue;
            }
        }

        private string GetTransactSOAPServiceName()
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_RegistryKey, true))
            {
                string returnValue;

                returnValue = key.GetValue(_RegistrySOAPServiceNameProperty, "").ToString();
                if (returnValue == "")
                {
                    key.SetValue(_RegistrySOAPServiceNameProperty, _DefaultSOAPServiceName, RegistryValueKind.String);
                    returnValue = _DefaultSOAPServiceName;
                }

                return returnValue;
            }
        }
        /// <summary>
        /// Opens the key read-only because nothing is written here. A missing Id falls back to the
        /// text of Guid.Empty. If the stored text does not parse as a GUID, the parse error is
        /// shown and Guid.Empty is returned, so the caller carries on with the empty GUID.
        /// </summary>
        private Guid GetTransactId()
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_RegistryKey))
            {
                string content = key.GetValue(_RegistryIdProperty, Guid.Empty.ToString()).ToString();

                Guid returnValue = Guid.Empty;

                try
                {
                    returnValue = new Guid(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Returns true only if every step through Save completes. Any exception from a registry
        /// read, a file attribute call, loading or saving is caught here, reported with the
        /// UpdateSoapFail text, and makes the result false.
        /// </summary>
        private bool UpdateSOAPData()
        {
            bool returnValue = true;

            try
            {
                // The XML file is found beside the entry assembly, which is the running
                // executable, not in the current working directory.
                string folder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                string path = Path.Combine(folder, "pluginconfiguration.xml");

                // All registry values are gathered before the file is touched. Defaults are
                // therefore written to the registry even if a later XML step throws.
                Guid alertTransactInstallationGuid = GetTransactId();
                string soapServiceName = GetTransactSOAPServiceName();
                string soapHost = GetTransactSOAPServiceHost();
                string soapPort = GetTransactSOAPServicePort();
                string soapOutsideHost = GetTransactSOAPServiceOutsideHost();
                string soapOutsidePort = GetTransactSOAPServiceOutsidePort();

                string xPath = @"/*/pluginconfigurations/pluginconfiguration[@id=""B18CDE7B-7644-446c-AAE7-BE0197EBB096""]/transactplugin/connections";

                XmlDocument document = new XmlDocument();
                // Clears only the ReadOnly bit and keeps the other attributes, so that Save can
                // overwrite the file. The bit is not set again afterwards.
                FileAttributes fileAttributes = File.GetAttributes(path);
                if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fileAttributes = fileAttributes & ~FileAttributes.ReadOnly;
                    File.SetAttributes(path, fileAttributes);
                }
                document.Load(path);

                // Adds an id predicate to the same path, using the GUID's default text form:
                // lowercase hex digits in 8-4-4-4-12 groups separated by hyphens. For example,
                // Guid.Empty gives [@id="00000000-0000-0000-0000-000000000000"].
                string searchForConfiguration = xPath + @"[@id=""" + alertTransactInstallationGuid + @"""]";

                XmlElement connectionElement = document.SelectSingleNode(searchForConfiguration) as XmlElement;
                // When nothing matches, a new connection element is appended to the first node
                // that the base path selects.
                if (connectionElement == null)
                {
                    searchForConfiguration = xPath;
                    XmlNode basePath = document.SelectSingleNode(searchForConfiguration);

                    XmlElement element = document.CreateElement("connection");
                    basePath.AppendChild(element);
                    connectionElement = element;
                }
                // The six attributes are set on whichever element was found or created, and any
                // existing values are overwritten.
                connectionElement.SetAttribute("id", alertTransactInstallationGuid.ToString());
                connectionElement.SetAttribute("name", soapServiceName);
                connectionElement.SetAttribute("host", soapHost);
                connectionElement.SetAttribute("port", soapPort);
                connectionElement.SetAttribute("outsidehost", soapOutsideHost);
                connectionElement.SetAttribute("outsideport", soapOutsidePort);
                document.Save(path);
            }
            catch (Exception ex)
            {
                returnValue = false;
                ShowError(Properties.Resources.UpdateSoapFail, ex);
            }

            return returnValue;
        }

        /// <summary>
        /// Starts the program from the executable's folder and blocks the UI thread until it exits.
        /// Its exit code is not read, so true means only that it started and finished without an
        /// exception. Errors are reported with the SSCMFail text.
        /// </summary>
        private bool RunSSCMRegister()
        {
            bool returnValue = true;

            try
            {
                string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                path = Path.Combine(path, "SSCMRegister.Exe");

                Process process = Process.Start(path);
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                returnValue = false;
                ShowError(Properties.Resources.SSCMFail, ex);
            }

            return returnValue;
        }

        /// <summary>
        /// Runs the two steps in order and stops at the first one that returns false, because that
        /// step has already shown its own error. The confirmation appears only when both steps
        /// succeed.
        /// </summary>
        private void Install()
        {
            if (UpdateSOAPData())
            {
                if (RunSSCMRegister())
                    MessageBox.Show(this, Properties.Resources.InstallOK, this.Text);
            }
        }

        private void _installButton_Click(object sender, EventArgs e)
        {
            Install();
        }

        private void _closelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs the same sequence as the install button as soon as the form loads, without the
        /// success message. Exceptions that escape the helpers are shown after the form is made
        /// visible again. Close runs whatever the outcome, so the form never stays open after
        /// loading.
        /// </summary>
        private void FormSSCM_Load(object sender, EventArgs e)
        {
            this.Hide();
            try
            {
                if (UpdateSOAPData())
                {
                    RunSSCMRegister();
                }
            } catch (Exception ex)
            {
                this.Show();
                MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Close();
        }
    }
}
