/*
 * Checks the address, gateway and mask typed into WinForms text boxes against the address family
 * chosen in a combo box, and shows an inline error label for each field that fails. The family is
 * read on every check by passing the combo's SelectedItem through the injected function, so
 * changing the combo changes the rules at the next Validate call. Initialize hides all three
 * labels. Validate checks address, gateway, then mask and stops at the first failure, so labels
 * for later fields keep whatever visibility they already had.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.RecorderAddIn.EditHardware
                    {
    internal class HardwareNetworkSettingsValidator
    {
        private readonly Label _ipAddressErrorLabel;
        private readonly Label _gatewayErrorLabel;
        private readonly Label _maskErrorLabel;
        private readonly Func<object, IPAddressType> _ipAddressVersionFunc;
        private readonly ComboBox _ipAddressVersionCombo;
        private readonly TextBox _ipAddressText;
        private readonly TextBox _gatewayText;
        private readonly TextBox _maskText;

        public HardwareNetworkSettingsValidator(ComboBox ipAddressVersionCombo, Func<object, IPAddressType> ipAddressVersionFunc, TextBox ipAddressText, TextBox gatewayText, TextBox maskText, Label ipAddressErrorLabel, Label gatewayErrorLabel, Label maskErrorLabel)
        {
            _ipAddressVersionCombo = ipAddressVersionCombo;
            _ipAddressText = ipAddressText;
            _gatewayText = gatewayText;
            _maskText = maskText;
            _ipAddressErrorLabel = ipAddressErrorLabel;
            _gatewayErrorLabel = gatewayErrorLabel;
            _maskErrorLabel = maskErrorLabel;
            _ipAddressVersionFunc = ipAddressVersionFunc;
        }

        public void Initialize()
        {
            _ipAddressErrorLabel.Visible = false;
            _gatewayErrorLabel.Visible = false;
            _maskErrorLabel.Visible = false;
        }

        public bool Validate()
        {
            return IsValidIpAddress(_ipAddressText.Text, _ipAddressErrorLabel) &&
                   IsValidIpAddress(_gatewayText.Text, _gatewayErrorLabel) &&
                   IsValidMask(_maskText.Text, _maskErrorLabel);
        }

        /// <summary>
        /// Static and independent of the combo: text passes if it fits either family's format.
        /// </summary>
        public static bool ValidateIpAddress(string ipAddress)
        {
            return IsValidIPv4(ipAddress) || IsValidIPv6(ipAddress);
        }

        private bool IsValidIpAddress(string ipAddress, Label errorLabel)
        {
            var isIpType = IPAddress.TryParse(ipAddress, out _);

            // The gateway is held to the same rules as the address. If the function returns
            // neither IPv4 nor IPv6, both branches are skipped and the field passes.
            if (_ipAddressVersionFunc(_ipAddressVersionCombo.SelectedItem) == IPAddressType.IPv4 && (!isIpType || !IsValidIPv4(ipAddress)))
            {
                errorLabel.Text = EditHardwareResources.InlineInvalidFormatValidationMessage;
                errorLabel.Visible = true;
                return false;
            }

            if (_ipAddressVersionFunc(_ipAddressVersionCombo.SelectedItem) == IPAddressType.IPv6 && (!isIpType || !IsValidIPv6(ipAddress)))
            {
                errorLabel.Text = EditHardwareResources.InlineInvalidFormatValidationMessage;
                errorLabel.Visible = true;
                return false;
            }

            errorLabel.Visible = false;
            return true;
        }

        private static bool IsValidIPv4(string ip)
        {
            if (string.IsNullOrWhiteSpace(ip))
                return false;

            var arr = ip.Split('.');

            return arr.Length == 4 && arr.All(r => byte.TryParse(r, out _));
        }

        private static bool IsValidIPv4Mask(string mask)
        {
            // check individual octets
            if (!IsValidIPv4(mask))
                return false;

            // check mask
            var bytes = mask.Split('.').AsEnumerable()
                .Reverse()
                .Select(r => byte.TryParse(r, out var parsedByte) ? parsedByte : (byte)0)
                .ToArray();

            // BitArray numbers bits from bit 0 of the first byte, so reversing the octets yields
            // the whole 32-bit mask from its lowest bit upward.
            var bits = new System.Collections.BitArray(bytes);

            var numberOfBits = bits.OfType<bool>()
                .SkipWhile(bit => !bit);

            return !numberOfBits.Any(bit => !bit);
        }

        private static bool IsValidIPv6(string ip)
        {
            // check if null or empty
            if (string.IsNullOrWhiteSpace(ip))
                return false;

            // Needs a colon first, so dotted IPv4 text is rejected before parsing.
            if (!ip.Contains(":"))
                return false;

            // check if able to parse as IPv6
            if (!IPAddress.TryParse(ip, out var parsedIp))
                return false;

            if (parsedIp.AddressFamily != AddressFamily.InterNetworkV6)
                return false;

            return true;
        }

        private static bool IsValidIPv6Mask(string mask)
        {
            // check if null or empty
            if (string.IsNullOrWhiteSpace(mask))
                return false;

            // check if mask is within range of 1-128
            if (!byte.TryParse(mask, out var parsedMask))
                return false;

            // The IPv6 mask is a prefix length rather than an address: "64" passes, while "0",
            // "129" and anything above 255 fail.
            if (parsedMask == 0 || parsedMask > 128)
                return false;

            return true;
        }

        /// <summary>
        /// Unlike the address check, the mask is never tested with IPAddress.TryParse; only the
        /// family-specific rules apply.
        /// </summary>
        private bool IsValidMask(string mask, Label errorLabel)
        {
            if (_ipAddressVersionFunc(_ipAddressVersionCombo.SelectedItem) == IPAddressType.IPv4 && !IsValidIPv4Mask(mask))
            {
                errorLabel.Text = EditHardwareResources.InlineInvalidFormatValidationMessage;
                errorLabel.Visible = true;
                return false;
            }

            if (_ipAddressVersionFunc(_ipAddressVersionCombo.SelectedItem) == IPAddressType.IPv6 && !IsValidIPv6Mask(mask))
            {
                errorLabel.Text = EditHardwareResources.InlineInvalidFormatValidationMessage;
                errorLabel.Visible = true;
                return false;
            }

            errorLabel.Visible = false;
            return true;
        }
    }
}
