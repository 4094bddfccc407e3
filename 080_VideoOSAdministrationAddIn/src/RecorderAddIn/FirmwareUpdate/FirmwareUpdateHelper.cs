using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.View;
using VideoOS.Common.Controls;
using IPHardware = VideoOS.Common.Integration.Configuration.IPHardware;

namespace VideoOS.Administration.AddIn.RecorderAddIn.FirmwareUpdate
{
    /// <summary>
    /// Helper methods for the Firmware update stuff.
    /// </summary>
    internal class FirmwareUpdateHelper
    {
        /// <summary>
        /// Windows Forms owner overload; a null owner becomes IntPtr.Zero, so the wizard opens
        /// without an owner window.
        /// </summary>
        internal static bool RunWizard(System.Windows.Forms.IWin32Window owner, IFirmwareUpdateHandler handler,
                                IEnumerable<IPHardware> fixedSelection
        )
        {
            return RunWizard(owner?.Handle ?? IntPtr.Zero, handler, fixedSelection);
        }

        /// <summary>
        /// WPF interop owner overload; like the Forms overload, a null owner means no owner window.
        /// </summary>
        internal static bool RunWizard(System.Windows.Interop.IWin32Window owner, IFirmwareUpdateHandler handler,
                                IEnumerable<IPHardware> fixedSelection
        )
        {
            return RunWizard(owner?.Handle ?? IntPtr.Zero, handler, fixedSelection);
        }

        /// <summary>
        /// The handler is required and checked here; fixedSelection is passed on to the wizard as
        /// given, null included.
        /// </summary>
        internal static bool RunWizard(IntPtr handle, IFirmwareUpdateHandler handler,
                                 IEnumerable<IPHardware> fixedSelection
        )
        {
            if (handler == null)
                throw new ArgumentNullException("handler");

            var dlg = new WizardFirmwareUpdateWindow(handler, fixedSelection, CorporateHelp.Instance);
            // An owner is set only for a nonzero handle, so a Forms or interop parent can own the
            // WPF wizard and keep it in front while modal.
            if (handle != IntPtr.Zero)
            {
                var w = new WindowInteropHelper(dlg);
                w.Owner = handle;
            }

            // ShowDialog returns a nullable bool; only an explicit true counts as success, so
            // false and null both return false.
            return WindowExtensions.ShowDialogWithHelpSuppressed(dlg) == true;
        }

        /// <summary>
        /// Determines if the FirmwareUpgradeSupported property is equal to "Yes".
        /// </summary>
        /// <param name="hwInfo">The hardware item in question.</param>
        /// <returns>
        /// true if the device supports firmware update;
        /// false if the device does not support firmware update;
        /// </returns>
        public static bool GetFirmwareUpgradeCapability(IPHardware hwInfo)
        {
            bool canUpgrade = false;
            // Get the actual FirmwareUpgradeSupported property
            string fwProp = hwInfo.Settings.Get("hardware", "FirmwareUpgradeSupported");
            // The match ignores case, so "yes" or "YES" also allows an upgrade; a missing setting
            // counts as unsupported.
            if (fwProp != null && string.Compare(fwProp, "Yes", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Support config says gets a go
                canUpgrade = true;
            }

            return canUpgrade;
        }

        /// <summary>
        /// Determines if the fw properties say that the hardware item can be upgraded and the item is enabled.
        /// </summary>
        /// <param name="hardwareTreeItem">The IPHardware item in question.</param>
        /// <returns>
        /// true if the device supports firmware update and the hardware item is enabled;
        /// false if it doesn't or not;
        /// </returns>
        public static bool IsFirmwareUpdateSupported(IPHardware hardwareTreeItem)
        {
            // Both conditions must hold: the settings must allow the upgrade and the hardware must
            // be enabled.
            return GetFirmwareUpgradeCapability(hardwareTreeItem) && hardwareTreeItem.Enabled;
        }

        /// <summary>
        /// Gets the cameras model.
        /// </summary>
        /// <param name="hwInfo">The hardware item in question.</param>
        /// <returns>The model of the hardware if found, or null.</returns>
        public static string GetModel(IPHardware hwInfo)
        {
            // Use Vendor's model name, and default to product ID
            string model = hwInfo.Settings.Get("hardware", "DetectedModelName");
            // An empty detected model name is treated like a missing one, so ProductID is used
            // instead; the result can still be null.
            if (string.IsNullOrEmpty(model))
            {
                model = hwInfo.Settings.Get("hardware", "ProductID");
            }

            return model;
        }

        /// <summary>
        /// Gets the Mac Address of the device.
        /// </summary>
        /// <param name="hwInfo">The hardware item in question.</param>
        /// <returns>The Mac address in all uppercase, or null.</returns>
        public static string GetMacAddress(IPHardware hwInfo)
        {
            if (hwInfo == null)
                throw new ArgumentNullException("hwInfo");
            // Upper-casing makes MAC values compare the same regardless of how the device reports
            // their case.
            return hwInfo.Settings.Get("hardware", "MacAddress")?.ToUpperInvariant();
        }

        /// <summary>
        /// Determines if the Firmware Update functionality in the Management Application is supported or not. 
        /// </summary>
        /// <param name="hardwareTreeItem">The hardware.</param>
        /// <returns>Returns the reason for when the feature is not supported according to the recorder.</returns>
        public static FirmwareUpdateUnsupportedReason? DetermineFirmwareUpdateSupport(IPHardware hardwareTreeItem)
        {
            // The MAC is read first, so a null hardware item throws ArgumentNullException before
            // any other check.
            string macAddress = GetMacAddress(hardwareTreeItem);

            // The checks run in a fixed order, so only the first failing reason is returned: not
            // supported, then disabled, then no MAC address.
            if (!GetFirmwareUpgradeCapability(hardwareTreeItem))
            {
                return FirmwareUpdateUnsupportedReason.DriverUnsupported;
            }

            if (!hardwareTreeItem.Enabled)
            {
                return FirmwareUpdateUnsupportedReason.HardwareDisabled;
            }

            if (string.IsNullOrEmpty(macAddress))
            {
                return FirmwareUpdateUnsupportedReason.NoMacAddress;
            }

            // Supported
            return null;
        }
    }
}
