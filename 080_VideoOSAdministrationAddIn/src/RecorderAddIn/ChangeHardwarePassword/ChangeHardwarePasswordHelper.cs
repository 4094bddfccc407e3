using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn.RecorderAddIn.ChangeHardwarePassword
{
    /// <summary>
    /// Helper methods mainly used for the change hardware password wizard.
    /// </summary>
    internal class ChangeHardwarePasswordHelper
    {
        /// <summary>
        /// Runs the wizard with the handle of a Win32Window parent
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="handler"></param>
        /// <param name="generator"></param>
        /// <param name="fixedSelection"></param>
        /// <returns></returns>
        internal static bool RunWizard(System.Windows.Forms.IWin32Window owner, IChangeHardwarePasswordHandler handler, IPasswordGenerator generator, IEnumerable<IPHardware> fixedSelection)
        {
            // A null owner becomes IntPtr.Zero, which the handle overload treats as having no
            // owner.
            return RunWizard(owner == null ? IntPtr.Zero : owner.Handle, handler, generator, fixedSelection);
        }

        /// <summary>
        /// Runs the wizard with the handle of a Win32Window parent
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="handler"></param>
        /// <param name="generator"></param>
        /// <param name="fixedSelection"></param>
        /// <returns></returns>
        internal static bool RunWizard(System.Windows.Interop.IWin32Window owner, IChangeHardwarePasswordHandler handler, IPasswordGenerator generator, IEnumerable<IPHardware> fixedSelection)
        {
            return RunWizard(owner == null ? IntPtr.Zero : owner.Handle, handler, generator, fixedSelection);
        }

        /// <summary>
        /// Runs the wizard with the handle of a parent window
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="handler"></param>
        /// <param name="generator"></param>
        /// <param name="fixedSelection"></param>
        /// <returns></returns>
        internal static bool RunWizard(IntPtr handle, IChangeHardwarePasswordHandler handler, IPasswordGenerator generator, IEnumerable<IPHardware> fixedSelection)
        {
            // The handler is the only argument checked here. The generator and the fixed selection
            // are passed on to WizardWindow as they are.
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            WizardWindow wizardWindow = new WizardWindow(handler, generator, fixedSelection, CorporateHelp.Instance);
            // An owner is set only when a real window handle exists. A zero handle shows the
            // wizard without an owner window.
            if (handle != IntPtr.Zero)
            {
                // WindowInteropHelper lets a WPF window take a Win32 handle as its owner. This
                // keeps the wizard in front of a Windows Forms or native parent while it is open.
                WindowInteropHelper helper = new WindowInteropHelper(wizardWindow);
                helper.Owner = handle;
            }

            // The dialog returns a nullable bool. Only an explicit true counts as success, so
            // false and null both mean the wizard was cancelled or closed.
            return (wizardWindow.ShowDialogWithHelpSuppressed()) == true;
        }

        /// <summary>
        /// Reads the mac address from the IPHardware setting.  
        /// </summary>
        /// <param name="hwInfo"></param>
        /// <returns></returns>
        public static string GetMacAddress(IPHardware hwInfo)
        {
            if(hwInfo == null)
            {
                throw new ArgumentNullException("hwInfo");
            }

            string mac = hwInfo.Settings.Get("hardware", "MacAddress");
            // The MAC address is upper-cased with invariant rules so comparisons do not depend on
            // the console culture. A null setting stays null rather than becoming an empty string.
            return mac == null ? null : mac.ToUpperInvariant();
        }

        /// <summary>
        /// Reads the 'model' from the IPHardware settings -- prefers 'DetectedModelName' and falls back to 'ProductID' if it doesn't exist.
        /// </summary>
        /// <param name="hwInfo"></param>
        /// <returns></returns>
        public static string GetModel(IPHardware hwInfo)
        {
            string model = hwInfo.Settings.Get("hardware", "DetectedModelName");
            // An empty DetectedModelName is treated like a missing one. The method then falls back
            // to ProductID, which may itself be null.
            if (string.IsNullOrEmpty(model))
            {
                model = hwInfo.Settings.Get("hardware", "ProductID");
            }

            return model;
        }

        /// <summary>
        /// Reads the setting indicating if password change is supported by the hardware.  
        /// </summary>
        /// <param name="hwInfo"></param>
        /// <returns></returns>
        public static bool GetPasswordChangeCapability(IPHardware hwInfo)
        {
            bool hwSupportsPasswordChange = false;
            string pwchangeCap = hwInfo.Settings.Get("hardware", "PasswordChangeSupported");

            // Only the text "Yes" in any letter case enables password change. A missing value,
            // "True", "1" or any other value leaves it false.
            if (pwchangeCap != null && string.Compare(pwchangeCap, "Yes", StringComparison.OrdinalIgnoreCase) == 0)
            {
                hwSupportsPasswordChange = true;
            }

            return hwSupportsPasswordChange;
        }

        /// <summary>
        /// Reads the settings indicating min and/or max authentication password length
        /// </summary>
        /// <param name="hwInfo"></param>
        /// <param name="minPasswordLength"></param>
        /// <param name="maxPasswordLength"></param>
        public static void GetMinMaxPasswordLength(IPHardware hwInfo, out int? minPasswordLength, out int? maxPasswordLength)
        {
            minPasswordLength = null;
            maxPasswordLength = null;

            string minLength = hwInfo.Settings.Get("hardware", "PasswordChangeMinLength");
            string maxLength = hwInfo.Settings.Get("hardware", "PasswordChangeMaxLength");

            // A missing setting leaves the bound null, meaning no limit of that kind. A present
            // but non-numeric value makes Int32.Parse throw FormatException, and an out-of-range
            // value throws OverflowException. Nothing here catches either.
            if (minLength != null)
            {
                // Parsing uses the invariant culture because the value comes from device settings,
                // not from user input. For example, "8" gives 8 whatever the console locale is.
                minPasswordLength = Int32.Parse(minLength, System.Globalization.CultureInfo.InvariantCulture);
            }

            if (maxLength != null)
            {
                maxPasswordLength = Int32.Parse(maxLength, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Reads the setting indicating authentention password requirements
        /// </summary>
        /// <returns>A <see cref="VideoOS.Common.Integration.PasswordRequirements"/> instance</returns>
        public static PasswordRequirements GetPasswordRequirements(IPHardware hardware)
        {
            // A missing setting passes null to the parser. What the resulting requirements allow
            // depends on PasswordRequirementsParser.
            string requirementsSetting = hardware.Settings.Get("hardware", "PasswordChangeRequirements");

            PasswordRequirementsParser parser = new PasswordRequirementsParser();

            return parser.GetRequirements(requirementsSetting);
        }

        /// <summary>
        /// Determine if password change is supported for an IPHardware item.
        /// 
        /// Checks for capabilities (evaluated on hwInfo loading), as well as stuff like 'is the device enabled'
        /// and 'is the address set'
        /// </summary>
        /// <param name="hardwareTreeItem"></param>
        /// <returns>An enum value explaining why password change is not supported - if it returns without value then password change is supported</returns>
        public static PasswordChangeUnsupportedReason? DeterminePasswordChangeSupport(IPHardware hardwareTreeItem)
        {
            // The MAC address is read before any check, so a null item throws
            // ArgumentNullException here. The capability and enabled checks still run before the
            // address is tested.
            var macAddress = GetMacAddress(hardwareTreeItem);

            // The checks run in a fixed order and only the first failure is reported. A disabled
            // device that also lacks capability reports DriverUnsupported.
            if (GetPasswordChangeCapability(hardwareTreeItem) == false)
            {
                return PasswordChangeUnsupportedReason.DriverUnsupported;
            }

            if (hardwareTreeItem.Enabled == false)
            {
                return PasswordChangeUnsupportedReason.HardwareDisabled;
            }

            // An empty MAC address counts the same as an absent one. Both mean the device cannot
            // be reached by address for the change.
            if (macAddress == null || macAddress.Length == 0)
            {
                return PasswordChangeUnsupportedReason.NoMacAddress;
            }

            return null;
        }

        /// <summary>
        /// If <paramref name="password"/> does not comply with the specified length and requirements, an error message will be returned, indicating
        /// why the password was rejected, otherwise null.
        /// </summary>
        /// <param name="password"></param>
        /// <param name="minLength"></param>
        /// <param name="maxLength"></param>
        /// <param name="requirements"></param>
        /// <returns></returns>
        public static string GetPasswordError(string password, int minLength, int maxLength, PasswordRequirements requirements)
        {
            // Validate length
            if (password.Length < minLength)
            {
                // The minimum length is checked before any content rule, so a short password
                // always reports the length error first. For example, with minLength 8, "abc"
                // reports the at-least-8 message even though it has no digit.
                return String.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardware.EditHardwareResources.InlineErrorAtLeastXCharacters, minLength);
            }

            // Validate requirements (content)
            PasswordValidationResult result = requirements.ValidatePassword(password);
            // Only a content rule failure returns early. The maximum length is checked only after
            // content has passed, so a too-long password that also breaks a content rule reports
            // the content error rather than the length error.
            switch (result)
            {
                case PasswordValidationResult.NeedsDigits:
                    return EditHardware.EditHardwareResources.InlineErrorAtLeastOneDigit;
                case PasswordValidationResult.NeedsLowercase:
                    return EditHardware.EditHardwareResources.InlineErrorMustContainLowercase;
                case PasswordValidationResult.NeedsUppercase:
                    return EditHardware.EditHardwareResources.InlineErrorMustContainUppercase;
                case PasswordValidationResult.UsesForbiddenCharacter:
                    return EditHardware.EditHardwareResources.InlineErrorUnsupportedCharacter;
                case PasswordValidationResult.MissingRequiredCharacter:
                    return EditHardware.EditHardwareResources.InlineErrorAtLeastOneSymbol;
                case PasswordValidationResult.Success:
                default:
                    // Validate max length
                    if (password.Length > maxLength)
                    {
                        return String.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardware.EditHardwareResources.InlineErrorMustBeLessThanXCharacters, maxLength);
                    }
                    break;
            }
            return null;
        }
    }
}
