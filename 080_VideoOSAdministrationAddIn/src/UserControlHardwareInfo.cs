/*
 * Shows and edits the details of a single IPHardware in an administration tab. AcceptControls
 * stores the hardware when it is the only item selected. Activate calls RefreshData to fill the
 * read-only boxes from the hardware's definition, settings, hosting data and the management
 * server, then grows the scroll area for any optional panels. Edits to the name and description
 * boxes are written straight back to Hardware through control_ValueChanged, guarded by _loading so
 * that refilling the boxes does not count as a user edit. The buttons dump settings or the
 * definition to temporary XML files, open the device address, or launch the update-hardware
 * wizard.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Management.VmoClient;
using Keys = System.Windows.Forms.Keys;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;
using HostedHardware = VideoOS.Common.Integration.Configuration.HostedHardware;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// A panel to show infomation about a hardware
    /// </summary>
    public partial class UserControlHardwareInfo : TabPluginUserControlRecorder
    {
        #region Private fields

        /// <summary>
        /// True while the boxes are being filled from Hardware, so the ValueChanged events raised
        /// by that filling neither write back to Hardware nor mark the tab dirty.
        /// </summary>
        private bool _loading;

        private const string id = "HardwareInfo";
        /// <summary>
        /// Extra pixels added below each optional panel when the scroll height is grown in
        /// Activate.
        /// </summary>
        private const int _verticalMargin = 13;
        /// <summary>
        /// Baseline AutoScrollMinSize height, read once after InitializeComponent has applied the
        /// resources; Deactivate restores it and Activate adds panel heights on top of it.
        /// </summary>
        private readonly int _originalHeight;

        #endregion

        #region Private properties

        /// <summary>
        /// Gets or sets the hardware.
        /// </summary>
        /// <value>The hardware.</value>
        protected IPHardware Hardware { get; set; }

        #endregion

        public override string ID
        {
            get { return id; }
        }

        /// <summary>
        /// Creates a new instance of the UserControlHardwareInfo class.
        /// </summary>
        public UserControlHardwareInfo()
        {
            InitializeComponent();

            // Captured before any optional panel is made visible, so it reflects the layout with
            // those panels hidden.
            _originalHeight = AutoScrollMinSize.Height;
        }

        /// <summary>
        /// Determines whether the control is suitable for displaying information about/for the specified devices/hardware/recorders/device groups.
        /// </summary>
        /// <param name="devices">The devices.</param>
        /// <param name="hardware">The hardware.</param>
        /// <param name="recorders">The recorders.</param>
        /// <param name="deviceGroups">The device groups.</param>
        /// <returns>
        /// <c>True</c> if the control is suitable for displaying information about/for the specified devices/hardware/recorders/device groups; otherwise, <c>false</c>.
        /// </returns>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // Accepts only when hardware is the only non-null array and it holds exactly one item,
            // storing that item as a side effect; with two hardware items, or any device, recorder
            // or group array present, it returns false and leaves Hardware unchanged.
            if (devices == null && hardware != null && recorders == null && deviceGroups == null)
            {
                if (hardware.Length == 1)
                {
                    Hardware = hardware[0];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Activates this control.
        /// </summary>
        public override void Activate()
        {
            // RefreshData sets _loading back to false in its finally block, so the flag is already
            // false again for the rest of this method.
            _loading = true;
            RefreshData();

            // Nothing in this method changes this value, so it adds 0 to the height sum below.
            int hiddenHardwareHeight = 0;
            int additionalItemsHeight = 0;
            int supportItemsHeight = 0;

            // RefreshData shows pnlHostedHardware only in this case, so its height plus the margin
            // is reserved only then.
            if (Hardware.HasHostedHardware)
            {
                additionalItemsHeight = pnlHostedHardware.Size.Height + _verticalMargin;
            }

            // The equality test means the support panel appears only when Ctrl alone is held at
            // activation; Ctrl+Shift does not count.
            if (ModifierKeys == Keys.Control)
            {
                pnlSupportInfo.Visible = true;
                if (Hardware != null)
                {
                    ShowHiddenSupportControls();
                }

                supportItemsHeight = pnlSupportInfo.Height + _verticalMargin;
            }

            // Example: an original height of 400, a 60-pixel hosted panel (73 with margin) and a
            // 50-pixel support panel (63 with margin) give 400 + 0 + 73 + 63 = 536.
            AutoScrollMinSize = new Size(AutoScrollMinSize.Width, _originalHeight + hiddenHardwareHeight + additionalItemsHeight + supportItemsHeight);
            _loading = false;
        }

        /// <summary>
        /// Show ID-related UI controls
        /// </summary>
        private void ShowHiddenSupportControls()
        {
            // Shows the hardware ID in upper case after the prefix "ID = ".
            hardwareIdTxt.Visible = true;
            hardwareIdTxt.Text = "ID = " + Hardware.ID.ToString().ToUpperInvariant();
        }

        /// <summary>
        /// Deactivates this control.
        /// </summary>
        public override void Deactivate()
        {
            // Resets only the support panel and the scroll height; the hosted panel's visibility
            // is decided again by the next RefreshData.
            pnlSupportInfo.Visible = false;
            AutoScrollMinSize = new Size(AutoScrollMinSize.Width, _originalHeight);
        }

        /// <summary>
        /// Validates the dataentered by the user and save it if nessesary.
        /// </summary>
        /// <returns></returns>
        public override bool ValidateAndSave()
        {
            // Only the name and description are persisted here, and the result is always true.
            SaveNameFields();

            return true;
        }

        /// <summary>
        ///   Save the  name and description fields
        /// </summary>
        private void SaveNameFields()
        {
            // A name that is empty after trimming is ignored, so the previous name stays; a
            // description may be cleared, and a whitespace-only description becomes empty.
            if (Hardware.Name != txtName.Text.Trim() && txtName.Text.Trim().Length > 0)
            {
                Hardware.Name = txtName.Text.Trim();
            }
            if (Hardware.Description != txtDescription.Text.Trim())
            {
                Hardware.Description = txtDescription.Text.Trim();
            }
        }

        /// <summary>
        /// Each capability read has its own try block, so a failure shows "?" in that box only, and
        /// the finally block clears _loading even if an exception escapes.
        /// </summary>
        public override void RefreshData()
        {
            _loading = true;

            try
            {
                pnlHostedHardware.Visible = Hardware.HasHostedHardware;
                // ICP hardware swaps the MAC and serial-number labels for lblICPID and lblSLC, so
                // the same txtMAC and txtSerialNumber boxes hold different values depending on the
                // hardware kind.
                lblICPID.Visible = Hardware.IsInterconnectedProduct;
                lblMACAdress.Visible = !Hardware.IsInterconnectedProduct;
                lblSLC.Visible = Hardware.IsInterconnectedProduct;
                lblSerialnumber.Visible = !Hardware.IsInterconnectedProduct;
                // Non-interconnected hardware always gets the button; interconnected hardware gets
                // it only when a configuration URL exists.
                cmdURI.Enabled = !Hardware.IsInterconnectedProduct ||
                                 Hardware.HasConfigurationUrl;

                if (!Hardware.HasHostedHardware)
                {
                    // Shows the address in the form FormatHardwareUri gives it, which is rewritten
                    // to https when the hardware has https enabled.
                    txtIPAddress.Text = FormatHardwareUri(Hardware.Uri);
                }
                else
                {
                    // Any of these stays "?" if the lookup throws before it is assigned; for
                    // example, if the hosted hardware is found but reading its hosting server
                    // throws, the registered name is shown while the server name and address stay
                    // "?".
                    string hostedHardwareName = "?";
                    string hostingServerName = "?";
                    string hostingServerAddress = "?";

                    try
                    {
                        using (ReadOnlyConfigurationManager manager =
                               new ReadOnlyConfigurationManager(new HostingDataLoader()))
                        {
                            HostedHardware hostedHardware = manager.FindHostedHardwareById(Hardware.HostedHardwareId);
                            hostedHardwareName = hostedHardware.Name;
                            hostingServerName = hostedHardware.HostingServer.Name;
                            hostingServerAddress = hostedHardware.HostingServer.InternalAddress;
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    txtRegisteredHardware.Text = hostedHardwareName;
                    txtHostingServer.Text = hostingServerName;
                    // For hosted hardware, the address box shows the hosting server's internal
                    // address rather than the hardware URI, and cmdURI_Click_1 may open this text.
                    txtIPAddress.Text = hostingServerAddress;
                }

                txtName.Text = Hardware.Name;
                txtDescription.Text = Hardware.Description;

                // Timestamps are shown in local time in the "g" format (short date and short time)
                // of the current culture; a null timestamp leaves the box empty rather than "?".
                DateTime? lastUpdatedPwd = Hardware.CredentialsLastModified?.ToLocalTime();
                txtPwdLastUpdate.Text = lastUpdatedPwd?.ToString("g", CultureInfo.CurrentCulture);
                DateTime? lastUpdatedHw = Hardware.HardwareDataLastUpdated?.ToLocalTime();
                txtHardwareLastUpdated.Text = lastUpdatedHw?.ToString("g", CultureInfo.CurrentCulture);

                // Firmware Version based on hardware definition and settings
                try
                {
                    // Only the label text switches between product version and firmware version;
                    // the value shown comes from the FirmwareVersion capability in both cases.
                    lblVersion.Text = Hardware.IsIcpOrDrarivelDriver
                        ? Properties.Resources.HardwareInfoTabProductVersion
                        : Properties.Resources.HardwareInfoTabFirmwareVersion;

                    txtFirmwareVersion.Text =
                        DisplayHardwareInfoString(DefinitionUtility.GetCapabilityDisplayValue(Hardware.Definition,
                            Hardware.Settings, TypeReferenceIds.FirmwareVersion));
                }
                catch
                {
                    txtFirmwareVersion.Text = "?";
                }

                // MacAddress based on hardware definition and settings
                string macValue = DefinitionUtility.GetCapabilityDisplayValue(Hardware.Definition,
                    Hardware.Settings, TypeReferenceIds.MacAddress);
                // Due to UI constraints there are extra manipulation around this property for non ICP
                if (Hardware.IsInterconnectedProduct)
                {
                    // The raw value is shown as is, so a null leaves the box empty instead of "?".
                    txtMAC.Text = macValue;
                }
                else
                {
                    try
                    {
                        txtMAC.Text = DisplayHardwareInfoString(macValue);
                        // Remove : for mac adress if needed
                        if (macValue != null)
                        {
                            // The pattern is unanchored and case-insensitive and looks for six hex
                            // pairs with optional ':' or '-' between them; "00-1A-2B-3C-4D-5E"
                            // becomes "00:1A:2B:3C:4D:5E" and "001a2b3c4d5e" becomes
                            // "00:1a:2b:3c:4d:5e", keeping the letter case. A value that does not
                            // match keeps the text set just above.
                            Match match = Regex.Match(macValue, @"(?<a>[0-9a-f]{2})[:-]?(?<b>[0-9a-f]{2})[:-]?(?<c>[0-9a-f]{2})[:-]?(?<d>[0-9a-f]{2})[:-]?(?<e>[0-9a-f]{2})[:-]?(?<f>[0-9a-f]{2})[:-]?", RegexOptions.IgnoreCase);
                            if (match.Success)
                            {
                                txtMAC.Text = $"{match.Groups["a"]}:{match.Groups["b"]}:{match.Groups["c"]}:{match.Groups["d"]}:{match.Groups["e"]}:{match.Groups["f"]}";
                            }
                        }
                    }
                    catch
                    {
                        txtMAC.Text = "?";
                    }

                }

                // Serial number based on hardware definition and settings
                try
                {
                    txtSerialNumber.Text =
                        DisplayHardwareInfoString(DefinitionUtility.GetCapabilityDisplayValue(Hardware.Definition,
                            Hardware.Settings, TypeReferenceIds.SerialNumber));
                }
                catch
                {
                    txtSerialNumber.Text = "?";
                }

                // Product Name (Id), based on hardware definition and settings
                try
                {
                    string productName;
                    // Interconnected hardware uses the ProductName capability; other hardware
                    // prefers the detected model name and falls back to ProductId only when that
                    // value is null.
                    if (Hardware.IsInterconnectedProduct)
                    {
                        productName = DefinitionUtility.GetCapabilityDisplayValue(Hardware.Definition,
                            Hardware.Settings, TypeReferenceIds.ProductName);
                    }
                    else
                    {
                        productName = DefinitionUtility.GetCapabilityDisplayValue(Hardware.Definition,
                                Hardware.Settings, TypeReferenceIds.DetectedModelName) ??
                            DefinitionUtility.GetCapabilityDisplayValue(Hardware.Definition,
                                Hardware.Settings, TypeReferenceIds.ProductId);
                    }
                    txtProductID.Text = DisplayHardwareInfoString(productName);
                }
                catch
                {
                    txtProductID.Text = "?";
                }

                string driverName = "?";
                try
                {
                    // The driver name comes from the management server's object repository rather
                    // than from Hardware; only VmoException is caught and logged, and any other
                    // exception leaves RefreshData.
                    Management.VmoClient.Hardware managementServerHardware =
                        StaticApp.App.VmoClient
                            .Repositories.GetObjectById<Management.VmoClient.Hardware>(Hardware.ID, false);
                    if (managementServerHardware != null)
                    {
                        HardwareDriver activeDriver = managementServerHardware.GetActiveDriver();
                        if(activeDriver != null)
                        {
                            driverName = activeDriver.Name;
                        }
                    }
                }
                catch (VmoException e)
                {
                    App.Logger.LogWarning("Failed to find driver for hardware. Recorder: {0}; Driver: {1}; Hardware: {2} ({3}); Exception: {4}",
                        Hardware.IDRecorder,
                        Hardware.IDHardwareDriver,
                        Hardware.ID, Hardware.Name,
                        e);
                }
                txtDriver.Text = driverName;
            }
            finally
            {
                _loading = false;
            }
        }

        /// <summary>
        /// Maps null to "?"; an empty string is passed through unchanged.
        /// </summary>
        private static string DisplayHardwareInfoString(string value)
        {
            return value ?? "?";
        }

        /// <summary>
        /// Wired to txtName and txtDescription. Outside loading, an edit is saved to Hardware
        /// immediately and the tab is marked dirty.
        /// </summary>
        private void control_ValueChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                if (sender == txtName || sender == txtDescription)
                {
                    SaveNameFields();
                }

                SetDirty();
            }

            // Outside the _loading check, so refilling the boxes during RefreshData also raises
            // NameChanged for listeners.
            if (sender == txtName || sender == txtDescription)
            {
                OnTabPluginEvent(this,
                    new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, Hardware));
            }
        }

        private void cmdSettingsXml_Click(object sender, EventArgs e)
        {
            // The ".xml" suffix is appended to the generated temporary name, so the settings are
            // written to that suffixed path and opened from there.
            string tempName = Path.GetTempFileName() + ".xml";
            using (StreamWriter sw = File.CreateText(tempName))
            {
                sw.Write(Hardware.SettingsAsXml);
                sw.Close();
            }
            Process.Start(tempName);
        }

        private void cmdDefinition_Click(object sender, EventArgs e)
        {
            string tempName = Path.GetTempFileName() + ".xml";
            using (StreamWriter sw = File.CreateText(tempName))
            {
                // Writes MainDefinition only, not the Definition used for capability lookups
                // elsewhere.
                sw.Write(Hardware.MainDefinition.SaveAsXml());
                sw.Close();
            }
            Process.Start(tempName);
        }

        private void cmdURI_Click_1(object sender, EventArgs e)
        {
            try
            {
                // With a configuration URL the RemoteLogOnAddress capability is opened; otherwise
                // it opens whatever the address box shows, which is the formatted hardware URI or,
                // for hosted hardware, the hosting server's internal address.
                string address = Hardware.HasConfigurationUrl
                    ? DefinitionUtility.GetCapabilityDisplayValue(Hardware.Definition, Hardware.Settings,
                        TypeReferenceIds.RemoteLogOnAddress)
                    : txtIPAddress.Text;

                // UseShellExecute lets the system's default handler open the address, such as a
                // browser for an http URL.
                Process process = new Process
                {
                    StartInfo =
                    {
                        FileName = address,
                        UseShellExecute = true,
                        RedirectStandardOutput = false,
                        Arguments = ""
                    }
                };

                process.Start();
            }
            catch (Win32Exception ex)
            {
                // A Win32Exception, for example when no handler exists for the address, is
                // reported as a warning that includes the exception message.
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName,
                    string.Format(CultureInfo.CurrentCulture, Properties.Forms.HardwareInfoBrowserError, ex.Message),
                    this);
            }
            catch (InvalidOperationException ex)
            {
                // Process.Start throws InvalidOperationException when no file name is set, for
                // example when the chosen address is empty; it is reported the same way.
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName,
                    string.Format(CultureInfo.CurrentCulture, Properties.Forms.HardwareInfoBrowserError, ex.Message),
                    this);
            }
        }

        public override string HelpTopic
        {
            get { return "Device_Info"; }
        }

        private void btnUpdateHardware_Click(object sender, EventArgs e)
        {
            // Drivers are looked up on the recording server by the hardware's recorder ID; the
            // null-conditional call yields null when that server entry is null, and
            // CanDisplayUpdateHardwareWizard receives that value and decides whether to continue.
            var hardwareDrivers = StaticApp.App.VmoClient.ManagementServer.RecordingServers[Hardware.Recorder.ID]
                ?.GetActiveHardwareDrivers();

            if (!ReplaceHardwareTools.CanDisplayUpdateHardwareWizard(Hardware, hardwareDrivers, this))
            {
                return;
            }

            // HttpsPort is "0" when https is disabled, because GetHttpsPort returns 0 in that
            // case.
            var params2 = new ReplaceHardwareParameters
            {
                RecorderId = Hardware.Recorder.ID,
                RecorderName = Hardware.Recorder.Name,
                ServerManager = StaticApp.App.ServerCommandResponse,
                HardwareDrivers = hardwareDrivers,
                HttpsEnabled = IsHttpsEnabled(),
                HttpsPort = GetHttpsPort().ToString(CultureInfo.InvariantCulture),
                OldSelectedDriverId = Hardware.IDHardwareDriver,
                OldSelectedDriverNumber = Hardware.DriverNumber,
                OldIPHardware = Hardware
            };

            using (DialogUpdateHardwareWizard wizard = new DialogUpdateHardwareWizard(Hardware.IsIcpOrDrarivelDriver))
            {
                wizard.Parameters = params2;
                // On OK, an F5 keystroke is sent to the active application.
                if (wizard.ShowDialog(this) == DialogResult.OK)
                    SendKeys.Send("{F5}");
            }
        }

        /// <summary>
        /// With https enabled, only the host is kept and a new https URI is built on the https
        /// port, dropping the original scheme, port and path; otherwise the stored URI is shown
        /// unchanged.
        /// </summary>
        private string FormatHardwareUri(Uri hardwareUri)
        {
            return IsHttpsEnabled()
                ? UriHandler.CreateHttpsUri(hardwareUri.Host, GetHttpsPort()).AbsoluteUri
                : hardwareUri.AbsoluteUri;
        }

        /// <summary>
        /// Reads the raw capability value rather than its display value; only "Yes" in any letter
        /// case counts, so null, "No" or anything else means disabled.
        /// </summary>
        private bool IsHttpsEnabled()
        {
            string httpsValue = DefinitionUtility.GetCapabilityValue(Hardware.Definition,
                Hardware.Settings, TypeReferenceIds.HttpsEnabled);
            return httpsValue != null && string.Compare(httpsValue, "Yes", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Returns 0 when https is disabled and 443 when the port text cannot be parsed; other
        /// exceptions from the conversion are not caught.
        /// </summary>
        private int GetHttpsPort()
        {
            if (!IsHttpsEnabled())
            {
                return 0;
            }

            var httpsPort = DefinitionUtility.GetCapabilityDisplayValue(Hardware.Definition,
                Hardware.Settings, TypeReferenceIds.HttpsPort);
            try
            {
                return UriHandler.ConvertStringToPort(httpsPort);
            }
            catch (FormatException)
            {
                return 443;
            }
        }
    }
}
