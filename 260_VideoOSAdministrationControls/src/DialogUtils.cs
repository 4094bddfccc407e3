using System;
using System.Globalization;
using System.Net.Mail;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    ///  Little utility functions, mostly for validating and displaying things in dialogs
    /// </summary>
    public static class DialogUtils
    {
        /// <summary>
        /// Validates if string contains Uri, displays error message to owner if not.
        /// </summary>
        /// <param name="uriString">Text to check, if it is an Uri</param>
        /// <param name="warnAboutLocalhost">Display additional warning message if text contains localhost name?</param>
        /// <param name="owner">Owner window for message boxes</param>
        /// <param name="allowHttps">true, if this address is allowe to contain https</param>
        /// <returns>result of validation operation</returns>
        public static bool ValidateUri(string uriString, bool warnAboutLocalhost, IWin32Window owner, bool allowHttps)
        {
            Uri uri;
            // Only absolute addresses are accepted; file URIs are rejected even when they parse.
            if (Uri.TryCreate(uriString, UriKind.Absolute, out uri) && !uri.IsFile)
            {
                // && binds tighter than ||, so http is always accepted and https only when
                // allowHttps is true; any other scheme falls through to the error.
                if (String.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                    String.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) && allowHttps )
                {
                    // Lowercased so the loopback comparisons below are case-insensitive, e.g.
                    // "LocalHost" matches.
                    string host = uri.Host.ToLower(CultureInfo.CurrentCulture);
                    if (warnAboutLocalhost)
                    {
                        if (host == "localhost" || host == "127.0.0.1" || host == "::1")
                        {
                            // A loopback address is kept only if the user answers Yes; No returns
                            // false without the invalid-address error.
                            return (Utils.ShowMessage(OemResources.Instance.Manager.ApplicationName,
                                                      Properties.Forms.MsgBoxShouldNotUseLocalHost,
                                                      MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                                      owner) == DialogResult.Yes);
                        }
                    }
                    return true;
                }
            }
            // Reached for unparsable, relative, file or disallowed-scheme input; the message shows
            // the text as given.
            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(
                CultureInfo.CurrentCulture, Properties.Forms.MsgBoxInvalidURI, uriString), owner);
            return false;
        }

        /// <summary>
        /// Validates if the control contains a valid Uri, displays error message if not.
        /// </summary>
        /// <param name="txtCtrl">Control to take Uri string from</param>
        /// <param name="allowEmpty">if the control can be empty</param>
        /// <param name="warnAboutLocalhost">Display additional warning message if text contains localhost name?</param>
        /// <param name="owner">Owner window for message boxes</param>
        /// <param name="allowHttps">true, if this address is allowe to contain https</param>
        /// <returns>result of validation operation</returns>
        /// <exception cref="ArgumentNullException">If txtCtrl is null</exception>
        /// <remarks>Removes leading and trailing spaces and tabs from the control's text</remarks>
        public static bool ValidateUri(TextEditorControlBase txtCtrl, bool allowEmpty, bool warnAboutLocalhost, IWin32Window owner, bool allowHttps)
        {
            if (txtCtrl == null)
            {
                throw new ArgumentNullException("txtCtrl");
            }

            // Trim removes all leading and trailing white space, not only spaces and tabs.
            string txtStr = txtCtrl.Text.Trim();

            // Empty text is valid only with allowEmpty; otherwise it goes on to ValidateUri, which
            // reports it as invalid.
            bool isValid = String.IsNullOrEmpty(txtStr) & allowEmpty;
            if (!isValid)
            {
                isValid = ValidateUri(txtStr, warnAboutLocalhost, owner, allowHttps);
            }

            //In any case remove leading/trailing whitespaces and set back to control's Text.
            txtCtrl.Text = txtStr;

            if (!isValid)
            {
                // The control gets focus with its text selected so the user can correct it at
                // once.
                txtCtrl.Focus();
                txtCtrl.SelectAll();
            }

            return isValid;
        }

        /// <summary>
        /// Validates email address, displays error message if it is invalid.
        /// </summary>
        /// <param name="email">Email address to validate. Could be empty.</param>
        /// <param name="owner">Owner window for message boxes</param>
        /// <returns>true if the email address is valid and false otherwise.</returns>
        public static bool ValidateEMail(string email, IWin32Window owner)
        {
            // Null or empty counts as invalid here too, so the error is shown for a blank address.
            if (!ValidateEmailAddress(email))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                         string.Format(CultureInfo.CurrentCulture,
                                                       Properties.Forms.MsgBoxInvalidEMail, email), owner);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates email address doesn't display message,
        /// check if email address has value and has correct format
        /// </summary>
        /// <param name="email">Email address to validate. Could be empty.</param>
        /// <returns>true if the email address has value and has correct format and false otherwise.</returns>
        public static bool ValidateEmailAddress(string email)
        {
            try
            {
                // Null and empty are rejected before construction, because MailAddress throws
                // other exception types than FormatException for them.
                if (!String.IsNullOrEmpty(email))
                {
                    new MailAddress(email);
                    return true;
                }
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Validates TCP port string, may not be empty or equal 0
        /// </summary>
        /// <param name="value">Port string to validate</param>
        /// <returns>true, if value is valid TCP port</returns>
        public static bool ValidateTcpPort(string value)
        {
            return ValidateTcpPort(value, false);
        }

        /// <summary>
        /// Validates TCP port string
        /// </summary>
        /// <param name="value">Port string to validate</param>
        /// <param name="allowZero">TCP port 0 was earlier a valid value. Should no longer be possible</param>
        /// <returns>Returns true if the string is a valid TCP port</returns>
        public static bool ValidateTcpPort(string value, bool allowZero)
        {
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }

            ushort portValue;
            // ushort limits the range to 0–65535, so "65536" and "-1" fail to parse; 0 passes only
            // with allowZero.
            return ushort.TryParse(value, out portValue) && (portValue > 0 || allowZero);
        }

        /// <summary>
        /// Loads a list of supported languages, selecting current ui language if present.
        /// </summary>
        /// <param name="languageComboBox">combo box to load language specs into</param>
        public static void LoadLanguageSettings(ComboBox languageComboBox)
        {
            // Uses the culture currently configured in the application settings.
            string currentCultureSpec = StaticApp.App.Settings.CurrentCultureSpecName;
            LoadLanguageSettings(languageComboBox, currentCultureSpec);
        }

        /// <summary>
        /// Loads a list of supported languages, selecting selected language if present.
        /// </summary>
        /// <param name="languageComboBox">combo box to load language specs into</param>
        /// <param name="selectedLanguage">Currently selected culture spec</param>
        public static void LoadLanguageSettings(ComboBox languageComboBox, string selectedLanguage)
        {
            if (languageComboBox != null)
            {
                // The list is bound to the supported cultures; the item whose Name equals
                // selectedLanguage, e.g. "da-DK", is selected. With no match the default selection
                // stays, and a null combo box is ignored.
                languageComboBox.DataSource = new BindingSource(StaticApp.App.Settings.SupportedCultures, null);
                languageComboBox.DisplayMember = "NativeName";
                languageComboBox.ValueMember = "Name";
                foreach (CultureInfo ci in languageComboBox.Items)
                {
                    if (ci.Name == selectedLanguage)
                    {
                        languageComboBox.SelectedItem = ci;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Converts management server Version to the public version number string.
        /// </summary>
        /// <param name="version">The version to convert.</param>
        /// <returns>Version converted to public version number string.</returns>
        public static string ConvertManagementServerVersionToString(Version version)
        {
            if (version == null)
            {
                // Null is rejected up front because Major, Minor and Revision are read below.
                throw new ArgumentNullException("version");
            }

            int unicodeValueOfCharLowerCaseA = 0x61;

            string minor;
            // From major 12 on the minor number is kept; below 12 it is shifted down by one with a
            // floor of 0, e.g. 11.3.x shows as "11.2" and 12.3.x as "12.3".
            if (version.Major >= 12)
            {
                minor = string.Format(CultureInfo.CurrentCulture, "{0}", version.Minor);
            }
            else
            {
                minor = string.Format(CultureInfo.CurrentCulture, "{0}", version.Minor > 0 ? version.Minor - 1 : 0);
            }
            // Revision becomes a letter: 1 gives 'a', 2 gives 'b'. Zero or an undefined revision
            // (-1) also gives 'a'.
            string revision = char.ConvertFromUtf32(unicodeValueOfCharLowerCaseA + (version.Revision > 0 ? version.Revision - 1 : 0));

            return string.Format(CultureInfo.CurrentCulture, "{0}.{1}{2}", version.Major, minor, revision);
        }
    }
}
