/*
 * Edits one e-mail notification profile: recipients, subject, body text, the gap between mails,
 * and optional image and video attachments. Init must run first, because it creates the shared
 * _settings object and stores the managers that the test mail and codec check read. LoadSettings
 * fills the controls from profile XML, and ReadSettings writes the control values back into
 * _settings and serializes them. The _loading flag stops DataChangedEvent from firing while code,
 * rather than the user, sets the controls. The alias links insert placeholders into the subject or
 * body editor that last had focus, and a static method renders stored profile XML as configuration
 * report rows.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Globalization;
using System.Net.Mail;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Vms.Utilities;
using static VideoOS.Common.Integration.NotificationEntryAlias;
using Settings = VideoOS.Common.Integration.Settings;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// This sample shows a simple control where UI settings can be entered.
    /// The settings entered are saved to and later used by the event
    /// response manager.
    /// </summary>
    public class UserControlNotificationEmail : UserControl
	{
        /// <summary>
        /// Called whenever new data are entered into the controls.
        /// Allows the caller to enable a save button etc.
        /// </summary>
        public event EventHandler DataChangedEvent;

		/// <summary>
		/// Used only by SendTestMail, which sends through its ServerManager so the outcome comes
		/// back as an error string.
		/// </summary>
		App _app;
		/// <summary>
		/// Source of the SMTP server, sender, port, SSL, logon and codec system settings read by
		/// SendTestMail and the AVI checkbox handler.
		/// </summary>
		ConfigurationManager _configurationManager;
		/// <summary>
		/// True while Load, LoadSettings and ClearData set the controls, so the change handlers
		/// skip DataChangedEvent for changes the code made itself.
		/// </summary>
		bool _loading;
		/// <summary>
		/// Replaced by each Init; LoadSettings clears and refills it, and ReadSettings sets its
		/// keys and serializes it.
		/// </summary>
		Settings _settings;
		/// <summary>
		/// Either txtSubject or txtText, or null after a forced DisableAliases; AddSystemInfo
		/// inserts into the subject only when this is txtSubject and into the body in every other
		/// case.
		/// </summary>
		Control LastfocusedTextbox;

        public UserControlNotificationEmail()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
		}

  		/// <summary>
		/// Initializes the control
		/// </summary>
		/// <param name="app">App object</param>
		/// <param name="configurationManager">Manager for configuration</param>
		public void Init(App app, ConfigurationManager configurationManager)
		{
            _app = app;
			_configurationManager = configurationManager;

			// A fresh Settings object means a repeated Init discards whatever LoadSettings had put
			// in it.
			_settings = new Settings();
		}

		void UserControlNotificationEmail_Load(object sender, EventArgs e)
		{
			// Load fires when the control is first created for display, and it overwrites the
			// checkboxes and numeric fields with defaults, so LoadSettings has to come after it
			// for loaded values to stay.
			_loading = true;
			
			// init controls
			cbIncludeImages.Checked = false;
			// The handlers are called directly because setting Checked to a value it already has
			// raises no CheckedChanged, and the enable states still need syncing; the null sender
			// also skips the codec warning.
			cbIncludeImages_CheckedChanged(null, null);
			cbIncludeAVI.Checked = false;
			cbIncludeAVI_CheckedChanged(null, null);
			            
            // Defaults are 5 images 500 apart, 2 seconds before and 4 after the event at 5 frames
            // per second; the report method labels the image gap in milliseconds and the other
            // times in seconds.
            txtNumberOfImages.Text = "5";
            txtTimeBetweenImages.Text = "500";
            txtTimeBeforeEvent.Text = "2";
            txtTimeAfterEvent.Text = "4";
            txtFramerate.Text = "5";

			txtTimeBetweenMails.Text = "0";

			_loading = false;
		}

		/// <summary>
		/// Control changed...
		/// </summary>
		void cbIncludeImages_CheckedChanged(object sender, EventArgs e)
		{
			lblNumberOfImages.Enabled = txtNumberOfImages.Enabled = cbIncludeImages.Checked;
			lblTimeBetweenImages.Enabled = txtTimeBetweenImages.Enabled = cbIncludeImages.Checked;
			// Both checkbox handlers recompute this label from both boxes, so it stays enabled
			// while either attachment type is on, whichever box changed.
			lblH265Warning.Enabled = (cbIncludeImages.Checked || cbIncludeAVI.Checked);
			cbEmbedImages.Enabled = cbIncludeImages.Checked;

			// Only changes made outside the _loading sections notify the host, for example to
			// enable a save button.
			if (!_loading && DataChangedEvent != null)
			{
				DataChangedEvent.Invoke(this, new EventArgs());
			}
		}

		/// <summary>
		/// Control changed...
		/// </summary>
		void cbIncludeAVI_CheckedChanged(object sender, EventArgs e)
		{
            // Direct calls pass a null sender and skip the codec check; events raised by the
            // checkbox itself pass it, including when code sets Checked. The warning leaves the
            // box checked.
            if (sender is UltraCheckEditor && cbIncludeAVI.Checked)
            {
                // Check that there is a codec available
                if (string.IsNullOrEmpty(this._configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVICodec].Value))
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.NoCodecConfigured, this);
                }
            }

			lblTimeBeforeEvent.Enabled = txtTimeBeforeEvent.Enabled = cbIncludeAVI.Checked;
			lblTimeAfterEvent.Enabled = txtTimeAfterEvent.Enabled = cbIncludeAVI.Checked;
			lblFramerate.Enabled = txtFramerate.Enabled = cbIncludeAVI.Checked;
            lblH265Warning.Enabled = (cbIncludeImages.Checked || cbIncludeAVI.Checked);


			if (!_loading && DataChangedEvent != null)
			{
				DataChangedEvent.Invoke(this, new EventArgs());
			}
		}

		/// <summary>
		/// Control changed...
		/// </summary>
		private void cbEmbedImages_CheckedChanged(object sender, EventArgs e)
		{
			if (!_loading && DataChangedEvent != null)
			{
				DataChangedEvent.Invoke(this, new EventArgs());
			}
		}

		/// <summary>
		/// Test EMail
		/// </summary>
		private void btnTestMail_Click(object sender, EventArgs e)
		{
			SendTestMail();
		}

		public void SendTestMail()
		{
			// mailserver
			string mailServer = _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmtpServer].Value;
			// With no SMTP server configured, nothing is validated or sent.
			if ((mailServer == null) || (mailServer.Length == 0))
			{
				Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxNoMailServerConfigured, this);
				return;
			}

			// avi codec
			string codec = _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVICodec].Value;
			if ((codec == null) || (codec.Length == 0))
			{
                // A missing codec only warns, and only when video is included; the test mail is
                // still sent afterwards.
                if (cbIncludeAVI.Checked)
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.NoCodecConfigured, this);
                }
			}

			// ValidateEmail stops on the first bad field and may also rewrite the recipients text
			// into "; "-separated form.
			if (!ValidateEmail())
			{
				return;
			}

			try
			{
				string mailServerAddress = _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmtpServer].Value;
				MailGeneratorData mailData = new MailGeneratorData();
				mailData.MailServer = mailServerAddress;
				mailData.Recipients = txtRecipients.Text;
				mailData.Sender = _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmtpSender].Value;
				mailData.Subject = txtSubject.Text;
				mailData.CustomMessage = txtText.Text;
				mailData.UseSsl = _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmtpUseSsl].ValueAsBool;
				mailData.Port = _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmtpPort].ValueAsInt32;

				// Credentials are attached only when the SMTP logon system setting is true.
				if (_configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmtpLogOn].ValueAsBool)
				{
					string loginname = _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmtpUserName].Value;
					string password = _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmtpPassword].Value;
					mailData.SetLoginMode(loginname, password);
				}

				// deliver fixed strings with resources for language support
				string MsgBoxProfileSendingMailError = NotificationProfileResources.MsgBoxProfileSendingMailError;
				string MsgBoxProfileSendingMailSuccess = NotificationProfileResources.MsgBoxProfileSendingMailSuccess;

				try // finally
				{
					// cursor busy!
					Cursor = Cursors.WaitCursor;

					// use the App to send the mail so the App can log the result - to check for AN's and to receive accurrate send error messages
					string errorMsg = _app.ServerManager.SendMail(mailData);
					// A non-empty string from SendMail means failure; it is wrapped as the inner
					// exception of an exception carrying the localized error text, which the catch
					// below passes to the error dialog.
					if (errorMsg != null && errorMsg.Length > 0)
					{
                        throw new Exception(MsgBoxProfileSendingMailError, new Exception(errorMsg));
                    }
					// The success dialog is shown while the wait cursor is still set; the finally
					// block restores the cursor once it closes.
					Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName, MsgBoxProfileSendingMailSuccess, this);
				}
				catch (Exception ex)
				{
					// The cursor is reset before the error dialog, so the dialog does not show a
					// busy cursor; the finally block resets it again in every case.
					Cursor = Cursors.Default;
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                }
				finally
				{
					Cursor = Cursors.Default;
				}

			}
			catch (Exception)
			{
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileSendingTestMailError, this);
			}
		}

		public bool ValidateEmail()
		{
			if (txtRecipients.Text.Trim().Length == 0)
			{
				Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileInvalidRecipient2, this);
				txtRecipients.Focus();
				return false;
			}

			// if there are some valid mail addresses...
			string[] recipients = txtRecipients.Text.Trim().Replace(',', ';').Split(';');
			for (int i = 0; i < recipients.Length; i++)
			{
				recipients[i] = recipients[i].Trim();
			}

			foreach (string recipient in recipients)
			{
				if (!IsValidEmailFormat(recipient))
				{
					Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileInvalidRecipient, this);
					txtRecipients.Focus();
					txtRecipients.SelectAll();
					return false;
				}
			}

			// Writing the normalized list back raises ValueChanged, which fires DataChangedEvent
			// because _loading is false here.
			txtRecipients.Text = FormatRecipientsDisplayText(recipients);

			// Title
			if (txtSubject.Text.Trim().Length == 0)
			{
				Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileInvalidSubject, this);
				txtSubject.Focus();
				return false;
			}
			try
			{
				// Parse failures, including empty text, land in the bare catch and get the
				// "invalid time" message; a negative value gets its own message, and 0 is allowed.
				if (Convert.ToInt32(txtTimeBetweenMails.Text.Trim(), CultureInfo.CurrentCulture) < 0)
				{
					Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileTimeBetweenMailsNotPositive, this);
					txtTimeBetweenMails.Focus();
					txtTimeBetweenMails.SelectAll();
					return false;
				}
			}
			catch
			{
				Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileTimeBetweenMailsInvalidTime, this);
				txtTimeBetweenMails.Focus();
				txtTimeBetweenMails.SelectAll();
				return false;
			}
			// The image count and image interval are checked only when images are included, and
			// each must be at least 1.
			if (cbIncludeImages.Checked)
			{
				try
				{
					if (Convert.ToInt32(txtNumberOfImages.Text.Trim(), CultureInfo.CurrentCulture) < 1)
					{
						Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileNumberOfImagesNotPositive, this);
						txtNumberOfImages.Focus();
						txtNumberOfImages.SelectAll();
						return false;
					}
				}
				catch
				{
					Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileNumberOfImagesNotValidNumber, this);
					txtNumberOfImages.Focus();
					txtNumberOfImages.SelectAll();
					return false;
				}
				try
				{
					if (Convert.ToInt32(txtTimeBetweenImages.Text.Trim(), CultureInfo.CurrentCulture) < 1)
					{
						Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileTimeBetweenImagesNotPositive, this);
						txtTimeBetweenImages.Focus();
						txtTimeBetweenImages.SelectAll();
						return false;
					}
				}
				catch
				{
					Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileTimeBetweenImagesInvalidTime, this);
					txtTimeBetweenImages.Focus();
					txtTimeBetweenImages.SelectAll();
					return false;
				}
			}

            // Each video time must parse on its own first, so the combined check below can parse
            // both again without throwing.
            if (cbIncludeAVI.Checked)
            {
                try
                {
                    Convert.ToInt32(txtTimeBeforeEvent.Text.Trim(), CultureInfo.CurrentCulture);
                }
                catch 
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileTimeBeforeAfterEvent, this);
                    txtTimeBeforeEvent.Focus();
                    txtTimeBeforeEvent.SelectAll();
                    return false;
                }
                try
                {
                    Convert.ToInt32(txtTimeAfterEvent.Text.Trim(), CultureInfo.CurrentCulture);
                }
                catch 
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileTimeBeforeAfterEvent, this);
                    txtTimeAfterEvent.Focus();
                    txtTimeAfterEvent.SelectAll();
                    return false;
                }
                // Only both times being below 1 is rejected. Before 0 and after 4 passes, but 0
                // and 0 fails, and focus then goes to the "after" field.
                if (((Convert.ToInt32(txtTimeBeforeEvent.Text.Trim(), CultureInfo.CurrentCulture) < 1)) &&
                    ((Convert.ToInt32(txtTimeAfterEvent.Text.Trim(), CultureInfo.CurrentCulture) < 1)))
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileTimeBeforeAfterEventTimeSpanToSmall, this);
                    txtTimeAfterEvent.Focus();
                    txtTimeAfterEvent.SelectAll();
                    return false;
                }

                try
                {
                    // The frame rate is parsed as a double in the current culture and must be
                    // strictly above 0.
                    if (Convert.ToDouble(txtFramerate.Text.Trim(), CultureInfo.CurrentCulture) <= 0)
                    {
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileFramerateNotPositive, this);
                        txtFramerate.Focus();
                        txtFramerate.SelectAll();
                        return false;
                    }
                }
                catch
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, NotificationProfileResources.MsgBoxProfileFramerateNotANumber, this);
                    txtFramerate.Focus();
                    txtFramerate.SelectAll();
                    return false;
                }
            }
			// no message to text field's... that is not required

			return true;
		}

		/// <summary>
		/// Validate email address
		/// </summary>
		/// <param name="mailAddress">E-Mail address</param>
		/// <returns><c>true</c> if valid, otherwise <c>false</c>.</returns>
		private static bool IsValidEmailFormat(string mailAddress)
		{
			// The MailAddress constructor does the format check and throws FormatException on
			// malformed input, so it also accepts forms such as a display name with an address in
			// angle brackets; null or empty returns false without trying.
			try
			{
				if (!String.IsNullOrEmpty(mailAddress))
				{
					new MailAddress(mailAddress);

					return true;
				}
				else
				{
					return false;
				}

			}
			catch (FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// Loads the settings from string parameter
		/// </summary>
		/// <param name="settings">settings</param>
		public void LoadSettings(String settings)
		{
			// _loading stays true for the whole method, so the many control assignments below
			// raise no DataChangedEvent.
			_loading = true;

			// load settings (from server)
			_settings.LoadXml(settings, SettingsLoadMethod.ClearExisting);

			// Re-enables the controls that ClearData disabled.
			txtRecipients.Enabled = lblRecipients.Enabled = true;
			// prepare email addresses
			string recipients = ReadSettingString("Recipients");
			string[] recipientArray = recipients.Split(';');

			txtRecipients.Text = FormatRecipientsDisplayText(recipientArray);

			lblSubject.Enabled = txtSubject.Enabled = true;
			// Stored line breaks are "<br>", the reverse of what ReadSettings writes, and the
			// alias conversion is the counterpart of the invariant conversion applied on save.
			txtSubject.Text = ReadSettingString("Subject").Replace("<br>", Environment.NewLine);
			txtSubject.Text = NotificationEntryAlias.ConvertToCurrentUICulture(txtSubject.Text);

			lblText.Enabled = txtText.Enabled = true;
			txtText.Text = ReadSettingString("Text").Replace("<br>", Environment.NewLine);
			txtText.Text = NotificationEntryAlias.ConvertToCurrentUICulture(txtText.Text);

			lblTimeBetweenMail.Enabled = txtTimeBetweenMails.Enabled = lblSeconds.Enabled = true;
			// A missing numeric key reads as 0, so a profile without it shows 0 rather than the
			// Load default.
			txtTimeBetweenMails.Value = ReadSettingInt("TimeBetweenMails");

			cbIncludeImages.Enabled = true;
			cbIncludeImages.Checked = ReadSettingBool("IncludeImages");

			lblNumberOfImages.Enabled = txtNumberOfImages.Enabled = true;
            txtNumberOfImages.Value = ReadSettingInt("NumberOfImages"); ;

			lblTimeBetweenImages.Enabled = txtTimeBetweenImages.Enabled = true;
			txtTimeBetweenImages.Value = ReadSettingInt("TimeBetweenImages");

			cbEmbedImages.Enabled = true;
			cbEmbedImages.Checked = ReadSettingBool("EmbedImages");
			// Called after both image checkboxes are set, so the fields enabled just above are
			// disabled again when the loaded profile has images off.
			cbIncludeImages_CheckedChanged(null, null);

            cbIncludeAVI.Enabled = true;
            cbIncludeAVI.Checked = ReadSettingBool("IncludeAVI");

			lblTimeBeforeEvent.Enabled = txtTimeBeforeEvent.Enabled = true;
			txtTimeBeforeEvent.Value = ReadSettingInt("TimeBeforeEvent");
			lblTimeAfterEvent.Enabled = txtTimeAfterEvent.Enabled = true;
			txtTimeAfterEvent.Value = ReadSettingInt("TimeAfterEvent");
			lblFramerate.Enabled = txtFramerate.Enabled = true;
			txtFramerate.Value = ReadSettingDouble("FrameRate");
			// Same for the video fields: the handler applies the loaded IncludeAVI state after the
			// values are in place.
			cbIncludeAVI_CheckedChanged(null, null);


			btnTestMail.Enabled = true;
			_loading = false;
		}

		/// <summary>
		/// Joins entries with "; ", so ["a", "b", "c"] gives "a; b; c" and a null array gives "".
		/// Every caller here passes the result of Split, which always has at least one element.
		/// </summary>
		private static string FormatRecipientsDisplayText(string[] recipients)
		{
			// Format so there is room for space after each comma in recipient list.
			string displayText = string.Empty;
			if (recipients != null)
			{
				for (int i = 0; i < recipients.Length - 1; i++)
				{
					displayText += recipients[i] + "; ";
				}
				displayText += recipients[recipients.Length - 1];
			}

			return displayText;
		}

		/// <summary>
		/// Read back settings from controls...
		/// </summary>
		public String ReadSettings()
		{
			_settings.Set("Recipients", txtRecipients.Text.Trim().Replace(" ", ""));
			// Line breaks are stored as "<br>", which LoadSettings and the report method turn back
			// into new lines.
			String text = NotificationEntryAlias.ConvertToInvariantCulture(txtSubject.Text);
			text = text.Replace(Environment.NewLine, "<br>");
			_settings.Set("Subject", text.Trim());
			text = NotificationEntryAlias.ConvertToInvariantCulture(txtText.Text);
			text = text.Replace(Environment.NewLine, "<br>");
			_settings.Set("Text", text.Trim());
			// Numbers are parsed in the current culture and written in the invariant culture, so
			// the XML does not depend on the UI language; "2,5" typed under a comma-decimal
			// culture is stored as "2.5" by the frame-rate line below. Empty or non-numeric text
			// makes Convert throw out of this method, as after ClearData.
			_settings.Set("TimeBetweenMails", 
				Convert.ToString(Convert.ToInt32(txtTimeBetweenMails.Text.Trim(), CultureInfo.CurrentCulture), CultureInfo.InvariantCulture));

			// Image and video values are saved even when their checkbox is off, so unchecking
			// keeps the previous numbers in the profile.
			_settings.Set("IncludeImages", Convert.ToString(cbIncludeImages.Checked, CultureInfo.InvariantCulture));
			_settings.Set("NumberOfImages",
				Convert.ToString(Convert.ToInt32(txtNumberOfImages.Text.Trim(), CultureInfo.CurrentCulture), CultureInfo.InvariantCulture));
			_settings.Set("TimeBetweenImages",
				Convert.ToString(Convert.ToInt32(txtTimeBetweenImages.Text.Trim(), CultureInfo.CurrentCulture), CultureInfo.InvariantCulture));
			_settings.Set("EmbedImages", Convert.ToString(cbEmbedImages.Checked, CultureInfo.InvariantCulture));

            _settings.Set("IncludeAVI", Convert.ToString(cbIncludeAVI.Checked, CultureInfo.InvariantCulture));
			_settings.Set("TimeBeforeEvent",
				Convert.ToString(Convert.ToInt32(txtTimeBeforeEvent.Text.Trim(), CultureInfo.CurrentCulture), CultureInfo.InvariantCulture));
			_settings.Set("TimeAfterEvent",
				Convert.ToString(Convert.ToInt32(txtTimeAfterEvent.Text.Trim(), CultureInfo.CurrentCulture), CultureInfo.InvariantCulture));
			_settings.Set("FrameRate",
				Convert.ToString(Convert.ToDouble(txtFramerate.Text.Trim(), CultureInfo.CurrentCulture), CultureInfo.InvariantCulture));

			return _settings.SaveAsXml();
		}

		/// <summary>
		/// Clears all data and disable all controls
		/// </summary>
		public void ClearData()
		{
			// Leaves every input disabled and empty until the next LoadSettings; _loading keeps
			// these resets from notifying the host.
			_loading = true;
			// disable all controls
			lblRecipients.Enabled = txtRecipients.Enabled = false;
			txtRecipients.Text = String.Empty;
			lblSubject.Enabled = txtSubject.Enabled = false;
			txtSubject.Text = String.Empty;
			lblText.Enabled = txtText.Enabled = false;
			txtText.Text = string.Empty;
			lblTimeBetweenMail.Enabled = txtTimeBetweenMails.Enabled = lblSeconds.Enabled = false;
			txtTimeBetweenMails.Text = String.Empty;

			// The chained assignment sets Checked to false first, then Enabled takes that same
			// false value.
			cbIncludeImages.Enabled  = cbIncludeImages.Checked = false;
			cbIncludeImages_CheckedChanged(null, null);
			lblNumberOfImages.Enabled = txtNumberOfImages.Enabled = false;
			txtNumberOfImages.Text = String.Empty;
			lblTimeBetweenImages.Enabled = txtTimeBetweenImages.Enabled = false;
			txtTimeBetweenImages.Text = String.Empty;
			cbEmbedImages.Enabled = cbEmbedImages.Checked = false;

            cbIncludeAVI.Enabled = cbIncludeAVI.Checked = false;
			cbIncludeAVI_CheckedChanged(null, null);
			lblTimeBeforeEvent.Enabled = txtTimeBeforeEvent.Enabled = false;
			txtTimeBeforeEvent.Text = String.Empty;
			lblTimeAfterEvent.Enabled = txtTimeAfterEvent.Enabled = false;
			txtTimeAfterEvent.Text = String.Empty;
			lblFramerate.Enabled = txtFramerate.Enabled = false;
			txtFramerate.Text = String.Empty;

			btnTestMail.Enabled = false;
			// The forced disable also clears LastfocusedTextbox, so a later alias insert with no
			// new focus goes to the body.
			DisableAliases(true);

			_loading = false;
		}

		/// <summary>
		/// The four readers return a type default for a missing key and otherwise convert with the
		/// invariant culture, matching how ReadSettings writes; a stored value that doesn't convert
		/// throws.
		/// </summary>
		private string ReadSettingString(String name)
		{
			object o = _settings.Get(name);
			if (o == null)
				return String.Empty;
			return o.ToString();
		}
		private int ReadSettingInt(String name)
		{
			object o = _settings.Get(name);
			if (o == null)
				return 0;
			return Convert.ToInt32(o, CultureInfo.InvariantCulture);
		}
		private bool ReadSettingBool(String name)
		{
			object o = _settings.Get(name);
			if (o == null)
				return false;
			return Convert.ToBoolean(o, CultureInfo.InvariantCulture);
		}
		private double ReadSettingDouble(String name)
		{
			object o = _settings.Get(name);
			if (o == null)
				return 0.0;
			return Convert.ToDouble(o, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The designer wires this handler to the ValueChanged event of every text and numeric
		/// editor, not only the recipients box.
		/// </summary>
		private void txtRecipients_ValueChanged(object sender, EventArgs e)
		{
			if (!_loading && DataChangedEvent != null)
			{
				DataChangedEvent.Invoke(this, new EventArgs());
			}
		}

		/// <summary>
		/// Any selected text is deleted first, so SelectionStart is the insertion point. For
		/// example, with the caret at 4 and alias text 10 characters long, the caret ends at 14
		/// with nothing selected.
		/// </summary>
		private void AddSystemInfo(NotificationEntryAlias.AliasType alias)
		{
            UltraTextEditor targetTextbox = null;
            if (LastfocusedTextbox == txtSubject)
            {
                targetTextbox = txtSubject;
            }
            else
            {
                targetTextbox = txtText;
            }
			
			if (targetTextbox.SelectionLength > 0)
			{
				targetTextbox.SelectedText = "";
			}
			int selStart = targetTextbox.SelectionStart;

            string txt = NotificationEntryAlias.GetAliasAsCurrentUICulture(alias);
			targetTextbox.SelectedText = txt;
			targetTextbox.Focus();
			targetTextbox.SelectionStart = selStart + txt.Length;
			targetTextbox.SelectionLength = 0;

		}

		/// <summary>
		/// Each link handler inserts one alias type through AddSystemInfo.
		/// </summary>
		private void linkRecName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AddSystemInfo(AliasType.RecorderName);
		}

		private void linkHardwareName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AddSystemInfo(AliasType.HardwareName);
		}

		private void linkDevName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AddSystemInfo(AliasType.DeviceName);
		}

		private void linkRuleName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AddSystemInfo(AliasType.RuleName);
		}

		private void linkTriggerTime_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AddSystemInfo(AliasType.TriggerTime);
		}

		/// <summary>
		/// Entering the subject or body records it as the alias target and enables the links.
		/// </summary>
		private void txtText_Enter(object sender, EventArgs e)
		{
			LastfocusedTextbox = txtText;
			EnableAliases();
		}

		/// <summary>
		/// The non-forced disable does nothing while a target is recorded, so the links stay
		/// enabled when focus moves from the editor to a link, and the click still knows where to
		/// insert.
		/// </summary>
		private void txtText_Leave(object sender, EventArgs e)
		{
			DisableAliases(false);
		}

		private void txtSubject_Enter(object sender, EventArgs e)
		{
			LastfocusedTextbox = txtSubject;
			EnableAliases();
		}

		private void EnableAliases()
		{
			linkDevName.Enabled = true;
			linkHardwareName.Enabled = true;
			linkRecName.Enabled = true;
			linkRuleName.Enabled = true;
			linkTriggerTime.Enabled = true;
		}
		/// <summary>
		/// A forced call clears the target and disables the links; a non-forced call acts only when
		/// no target is recorded.
		/// </summary>
		private void DisableAliases(bool ForceDisable)
		{
			if (ForceDisable)
			{
				LastfocusedTextbox = null;
				linkDevName.Enabled = false;
				linkHardwareName.Enabled = false;
				linkRecName.Enabled = false;
				linkRuleName.Enabled = false;
				linkTriggerTime.Enabled = false;
				return;
			}
			if (LastfocusedTextbox == null)
			{
				LastfocusedTextbox = null;
				linkDevName.Enabled = false;
				linkHardwareName.Enabled = false;
				linkRecName.Enabled = false;
				linkRuleName.Enabled = false;
				linkTriggerTime.Enabled = false;
			}
		}

		private void txtSubject_Leave(object sender, EventArgs e)
		{
			DisableAliases(false);
		}

		/// <summary>
		/// Focus entering a field that takes no aliases forces the links off, so they can't insert
		/// into the last subject or body by mistake.
		/// </summary>
		private void txtRecipients_Enter(object sender, EventArgs e)
		{
			DisableAliases(true);
		}

		private void txtTimeBetweenMails_Enter(object sender, EventArgs e)
		{
			DisableAliases(true);
		}
		private void btnTestMail_Enter(object sender, EventArgs e)
		{
			DisableAliases(true);
		}

		/// <summary>
		/// The user control and the data group box raise Enter when focus enters them from outside,
		/// and this also clears the alias target.
		/// </summary>
		private void UserControlNotificationEmail_Enter(object sender, EventArgs e)
		{
			DisableAliases(true);
		}

		private void grpData_Enter(object sender, EventArgs e)
		{
			DisableAliases(true);
		}

		/// <summary>
		/// Static and independent of any instance: it parses the profile XML into its own Settings
		/// and adds report rows, with the image and video sections only when their flags are stored
		/// as true.
		/// </summary>
		internal static void GetNotificationSettings(string settingsXml, KeyValueSectionsTable table)
		{
			Settings settings = new Settings();
			settings.LoadXml(settingsXml, SettingsLoadMethod.ClearExisting);

			table.AddSection(ConfigReportResources.NotificationProfileEmail);
			// A missing recipients, subject, text or interval key shows as an empty value rather
			// than failing.
			string value = settings.Get("Recipients") as String ?? string.Empty;
			value = FormatRecipientsDisplayText(value.Split(';'));
			table.AddRow(ConfigReportResources.NotificationProfileRecipients, value);

			value = settings.Get("Subject") as String ?? string.Empty;
			value = value.Replace("<br>", Environment.NewLine);
			value = NotificationEntryAlias.ConvertToCurrentUICulture(value);
			table.AddRow(ConfigReportResources.NotificationProfileSubject, value);

			value = settings.Get("Text") as String ?? string.Empty;
			value = value.Replace("<br>", Environment.NewLine);
			value = NotificationEntryAlias.ConvertToCurrentUICulture(value);
			table.AddRow(ConfigReportResources.NotificationProfileMessageText, value);

			// The stored invariant string is put into the unit format as is, without parsing.
			value = settings.Get("TimeBetweenMails") as String ?? string.Empty;
			value = string.Format(CultureInfo.CurrentUICulture, ConfigReportResources.SecondsUnit, value);
			table.AddRow(ConfigReportResources.NotificationProfileTimeBetweenMails, value);

			string valueStr = settings.Get("IncludeImages") as String;
			// A missing flag counts as false; a stored value that isn't a boolean string throws
			// from Convert.ToBoolean.
			bool valueBool = ((valueStr != null) && Convert.ToBoolean(valueStr, CultureInfo.InvariantCulture));
			if (valueBool)
			{
				table.AddSection(ConfigReportResources.NotificationProfileImages);

				// A missing key leaves the value null here, which goes to AddRow as is and formats
				// as empty in the string.Format calls below.
				value = settings.Get("NumberOfImages") as String;
				table.AddRow(ConfigReportResources.NotificationProfileNumberOfImages, value);

				value = settings.Get("TimeBetweenImages") as String;
				value = string.Format(CultureInfo.CurrentUICulture, ConfigReportResources.MillisecondsUnit, value);
				table.AddRow(ConfigReportResources.NotificationProfileTimeBetweenImages, value);
				
				valueStr = settings.Get("EmbedImages") as String;
				valueBool = ((valueStr != null) && Convert.ToBoolean(valueStr, CultureInfo.InvariantCulture));
				table.AddRow(ConfigReportResources.NotificationProfileEmbedImages, valueBool ? ConfigReportResources.Yes : ConfigReportResources.No);
			}

			valueStr = settings.Get("IncludeAVI") as String;
			valueBool = ((valueStr != null) && Convert.ToBoolean(valueStr, CultureInfo.InvariantCulture));
			if (valueBool)
			{
				table.AddSection(ConfigReportResources.NotificationProfileVideo);

				value = settings.Get("TimeBeforeEvent") as String;
				value = string.Format(CultureInfo.CurrentUICulture, ConfigReportResources.SecondsUnit, value);
				table.AddRow(ConfigReportResources.NotificationProfileTimeBeforeEvent, value);

				value = settings.Get("TimeAfterEvent") as String;
				value = string.Format(CultureInfo.CurrentUICulture, ConfigReportResources.SecondsUnit, value);
				table.AddRow(ConfigReportResources.NotificationProfileTimeAfterEvent, value);

				value = settings.Get("FrameRate") as String;
				// The frame rate is parsed back from the invariant culture and shown with at most
				// two decimals in the UI culture, so "10" shows as 10 and "12.5" as 12.5; a
				// missing value shows as 0.
				double valueDbl = ((value != null) ? Convert.ToDouble(value, CultureInfo.InvariantCulture) : 0.0);
				value = string.Format(CultureInfo.CurrentUICulture, "{0:0.##}", valueDbl);
				value = string.Format(CultureInfo.CurrentUICulture, ConfigReportResources.FramesPerSecondUnit, value);
				table.AddRow(ConfigReportResources.NotificationProfileFrameRate, value);
			}
		}

        private void lblH265Warning_Click(object sender, EventArgs e)
        {
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container only for an explicit dispose, then lets
			// the base class release the controls.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlNotificationEmail));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			this.grpData = new Infragistics.Win.Misc.UltraGroupBox();
			this.lblH265Warning = new System.Windows.Forms.Label();
			this.txtTimeBeforeEvent = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.txtFramerate = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.txtTimeAfterEvent = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.txtTimeBetweenImages = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.txtNumberOfImages = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.lblFramerate = new Infragistics.Win.Misc.UltraLabel();
			this.cbEmbedImages = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.lblTimeAfterEvent = new Infragistics.Win.Misc.UltraLabel();
			this.lblTimeBeforeEvent = new Infragistics.Win.Misc.UltraLabel();
			this.cbIncludeAVI = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.lblTimeBetweenImages = new Infragistics.Win.Misc.UltraLabel();
			this.lblNumberOfImages = new Infragistics.Win.Misc.UltraLabel();
			this.cbIncludeImages = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.grpEmail = new Infragistics.Win.Misc.UltraGroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.linkHardwareName = new System.Windows.Forms.LinkLabel();
			this.linkTriggerTime = new System.Windows.Forms.LinkLabel();
			this.linkRuleName = new System.Windows.Forms.LinkLabel();
			this.linkDevName = new System.Windows.Forms.LinkLabel();
			this.linkRecName = new System.Windows.Forms.LinkLabel();
			this.txtRecipients = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.txtTimeBetweenMails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.btnTestMail = new Infragistics.Win.Misc.UltraButton();
			this.lblSeconds = new Infragistics.Win.Misc.UltraLabel();
			this.lblTimeBetweenMail = new Infragistics.Win.Misc.UltraLabel();
			this.lblText = new Infragistics.Win.Misc.UltraLabel();
			this.txtText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.txtSubject = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.lblSubject = new Infragistics.Win.Misc.UltraLabel();
			this.lblRecipients = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.grpData)).BeginInit();
			this.grpData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtTimeBeforeEvent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFramerate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTimeAfterEvent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTimeBetweenImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNumberOfImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbEmbedImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbIncludeAVI)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbIncludeImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpEmail)).BeginInit();
			this.grpEmail.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtRecipients)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTimeBetweenMails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSubject)).BeginInit();
			this.SuspendLayout();
			// 
			// grpData
			// 
			resources.ApplyResources(this.grpData, "grpData");
			this.grpData.Controls.Add(this.lblH265Warning);
			this.grpData.Controls.Add(this.txtTimeBeforeEvent);
			this.grpData.Controls.Add(this.txtFramerate);
			this.grpData.Controls.Add(this.txtTimeAfterEvent);
			this.grpData.Controls.Add(this.txtTimeBetweenImages);
			this.grpData.Controls.Add(this.txtNumberOfImages);
			this.grpData.Controls.Add(this.lblFramerate);
			this.grpData.Controls.Add(this.cbEmbedImages);
			this.grpData.Controls.Add(this.lblTimeAfterEvent);
			this.grpData.Controls.Add(this.lblTimeBeforeEvent);
			this.grpData.Controls.Add(this.cbIncludeAVI);
			this.grpData.Controls.Add(this.lblTimeBetweenImages);
			this.grpData.Controls.Add(this.lblNumberOfImages);
			this.grpData.Controls.Add(this.cbIncludeImages);
			this.grpData.Name = "grpData";
			this.grpData.Enter += new System.EventHandler(this.grpData_Enter);
			// 
			// lblH265Warning
			// 
			resources.ApplyResources(this.lblH265Warning, "lblH265Warning");
			this.lblH265Warning.Name = "lblH265Warning";
			this.lblH265Warning.Click += new System.EventHandler(this.lblH265Warning_Click);
			// 
			// txtTimeBeforeEvent
			// 
			resources.ApplyResources(appearance1, "appearance1");
			resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
			appearance1.ForceApplyResources = "FontData|";
			this.txtTimeBeforeEvent.Appearance = appearance1;
			this.txtTimeBeforeEvent.FormatString = "0";
			resources.ApplyResources(this.txtTimeBeforeEvent, "txtTimeBeforeEvent");
			this.txtTimeBeforeEvent.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			this.txtTimeBeforeEvent.MaskInput = "nnnnn";
			this.txtTimeBeforeEvent.MaxValue = 99999;
			this.txtTimeBeforeEvent.MinValue = 0;
			this.txtTimeBeforeEvent.Name = "txtTimeBeforeEvent";
			this.txtTimeBeforeEvent.Nullable = true;
			this.txtTimeBeforeEvent.PromptChar = ' ';
			this.txtTimeBeforeEvent.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.txtTimeBeforeEvent.ValueChanged += new System.EventHandler(this.txtRecipients_ValueChanged);
			// 
			// txtFramerate
			// 
			resources.ApplyResources(appearance2, "appearance2");
			resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
			appearance2.ForceApplyResources = "FontData|";
			this.txtFramerate.Appearance = appearance2;
			this.txtFramerate.FormatString = "0.##";
			resources.ApplyResources(this.txtFramerate, "txtFramerate");
			this.txtFramerate.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			this.txtFramerate.MaskInput = "{double:3.2}";
			this.txtFramerate.MaxValue = 1000;
			this.txtFramerate.MinValue = 0;
			this.txtFramerate.Name = "txtFramerate";
			this.txtFramerate.Nullable = true;
			this.txtFramerate.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.txtFramerate.PromptChar = ' ';
			this.txtFramerate.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.txtFramerate.ValueChanged += new System.EventHandler(this.txtRecipients_ValueChanged);
			// 
			// txtTimeAfterEvent
			// 
			resources.ApplyResources(appearance3, "appearance3");
			resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
			appearance3.ForceApplyResources = "FontData|";
			this.txtTimeAfterEvent.Appearance = appearance3;
			this.txtTimeAfterEvent.FormatString = "0";
			resources.ApplyResources(this.txtTimeAfterEvent, "txtTimeAfterEvent");
			this.txtTimeAfterEvent.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			this.txtTimeAfterEvent.MaskInput = "nnnnn";
			this.txtTimeAfterEvent.MaxValue = 99999;
			this.txtTimeAfterEvent.MinValue = 0;
			this.txtTimeAfterEvent.Name = "txtTimeAfterEvent";
			this.txtTimeAfterEvent.Nullable = true;
			this.txtTimeAfterEvent.PromptChar = ' ';
			this.txtTimeAfterEvent.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.txtTimeAfterEvent.ValueChanged += new System.EventHandler(this.txtRecipients_ValueChanged);
			// 
			// txtTimeBetweenImages
			// 
			resources.ApplyResources(appearance4, "appearance4");
			resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
			appearance4.ForceApplyResources = "FontData|";
			this.txtTimeBetweenImages.Appearance = appearance4;
			this.txtTimeBetweenImages.FormatString = "0";
			resources.ApplyResources(this.txtTimeBetweenImages, "txtTimeBetweenImages");
			this.txtTimeBetweenImages.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			this.txtTimeBetweenImages.MaskInput = "nnnnn";
			this.txtTimeBetweenImages.MaxValue = 99999;
			this.txtTimeBetweenImages.MinValue = 0;
			this.txtTimeBetweenImages.Name = "txtTimeBetweenImages";
			this.txtTimeBetweenImages.Nullable = true;
			this.txtTimeBetweenImages.PromptChar = ' ';
			this.txtTimeBetweenImages.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.txtTimeBetweenImages.ValueChanged += new System.EventHandler(this.txtRecipients_ValueChanged);
			// 
			// txtNumberOfImages
			// 
			resources.ApplyResources(appearance5, "appearance5");
			resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
			appearance5.ForceApplyResources = "FontData|";
			this.txtNumberOfImages.Appearance = appearance5;
			this.txtNumberOfImages.FormatString = "0";
			resources.ApplyResources(this.txtNumberOfImages, "txtNumberOfImages");
			this.txtNumberOfImages.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			this.txtNumberOfImages.MaskInput = "nnnnn";
			this.txtNumberOfImages.MaxValue = 1000;
			this.txtNumberOfImages.MinValue = 0;
			this.txtNumberOfImages.Name = "txtNumberOfImages";
			this.txtNumberOfImages.Nullable = true;
			this.txtNumberOfImages.PromptChar = ' ';
			this.txtNumberOfImages.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.txtNumberOfImages.ValueChanged += new System.EventHandler(this.txtRecipients_ValueChanged);
			// 
			// lblFramerate
			// 
			resources.ApplyResources(this.lblFramerate, "lblFramerate");
			this.lblFramerate.Name = "lblFramerate";
			// 
			// cbEmbedImages
			// 
			this.cbEmbedImages.Checked = true;
			this.cbEmbedImages.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.cbEmbedImages, "cbEmbedImages");
			this.cbEmbedImages.Name = "cbEmbedImages";
			this.cbEmbedImages.CheckedChanged += new System.EventHandler(this.cbEmbedImages_CheckedChanged);
			// 
			// lblTimeAfterEvent
			// 
			resources.ApplyResources(this.lblTimeAfterEvent, "lblTimeAfterEvent");
			this.lblTimeAfterEvent.Name = "lblTimeAfterEvent";
			// 
			// lblTimeBeforeEvent
			// 
			resources.ApplyResources(this.lblTimeBeforeEvent, "lblTimeBeforeEvent");
			this.lblTimeBeforeEvent.Name = "lblTimeBeforeEvent";
			// 
			// cbIncludeAVI
			// 
			resources.ApplyResources(this.cbIncludeAVI, "cbIncludeAVI");
			this.cbIncludeAVI.Name = "cbIncludeAVI";
			this.cbIncludeAVI.CheckedChanged += new System.EventHandler(this.cbIncludeAVI_CheckedChanged);
			// 
			// lblTimeBetweenImages
			// 
			resources.ApplyResources(this.lblTimeBetweenImages, "lblTimeBetweenImages");
			this.lblTimeBetweenImages.Name = "lblTimeBetweenImages";
			// 
			// lblNumberOfImages
			// 
			resources.ApplyResources(this.lblNumberOfImages, "lblNumberOfImages");
			this.lblNumberOfImages.Name = "lblNumberOfImages";
			// 
			// cbIncludeImages
			// 
			resources.ApplyResources(this.cbIncludeImages, "cbIncludeImages");
			this.cbIncludeImages.Name = "cbIncludeImages";
			this.cbIncludeImages.CheckedChanged += new System.EventHandler(this.cbIncludeImages_CheckedChanged);
			// 
			// grpEmail
			// 
			resources.ApplyResources(this.grpEmail, "grpEmail");
			this.grpEmail.Controls.Add(this.groupBox1);
			this.grpEmail.Controls.Add(this.txtRecipients);
			this.grpEmail.Controls.Add(this.txtTimeBetweenMails);
			this.grpEmail.Controls.Add(this.btnTestMail);
			this.grpEmail.Controls.Add(this.lblSeconds);
			this.grpEmail.Controls.Add(this.lblTimeBetweenMail);
			this.grpEmail.Controls.Add(this.lblText);
			this.grpEmail.Controls.Add(this.txtText);
			this.grpEmail.Controls.Add(this.txtSubject);
			this.grpEmail.Controls.Add(this.lblSubject);
			this.grpEmail.Controls.Add(this.lblRecipients);
			this.grpEmail.Name = "grpEmail";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.linkHardwareName);
			this.groupBox1.Controls.Add(this.linkTriggerTime);
			this.groupBox1.Controls.Add(this.linkRuleName);
			this.groupBox1.Controls.Add(this.linkDevName);
			this.groupBox1.Controls.Add(this.linkRecName);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// linkHardwareName
			// 
			resources.ApplyResources(this.linkHardwareName, "linkHardwareName");
			this.linkHardwareName.Name = "linkHardwareName";
			this.linkHardwareName.TabStop = true;
			this.linkHardwareName.UseCompatibleTextRendering = true;
			this.linkHardwareName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHardwareName_LinkClicked);
			// 
			// linkTriggerTime
			// 
			resources.ApplyResources(this.linkTriggerTime, "linkTriggerTime");
			this.linkTriggerTime.Name = "linkTriggerTime";
			this.linkTriggerTime.TabStop = true;
			this.linkTriggerTime.UseCompatibleTextRendering = true;
			this.linkTriggerTime.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkTriggerTime_LinkClicked);
			// 
			// linkRuleName
			// 
			resources.ApplyResources(this.linkRuleName, "linkRuleName");
			this.linkRuleName.Name = "linkRuleName";
			this.linkRuleName.TabStop = true;
			this.linkRuleName.UseCompatibleTextRendering = true;
			this.linkRuleName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRuleName_LinkClicked);
			// 
			// linkDevName
			// 
			resources.ApplyResources(this.linkDevName, "linkDevName");
			this.linkDevName.Name = "linkDevName";
			this.linkDevName.TabStop = true;
			this.linkDevName.UseCompatibleTextRendering = true;
			this.linkDevName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDevName_LinkClicked);
			// 
			// linkRecName
			// 
			resources.ApplyResources(this.linkRecName, "linkRecName");
			this.linkRecName.Name = "linkRecName";
			this.linkRecName.TabStop = true;
			this.linkRecName.UseCompatibleTextRendering = true;
			this.linkRecName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRecName_LinkClicked);
			// 
			// txtRecipients
			// 
			resources.ApplyResources(this.txtRecipients, "txtRecipients");
			appearance6.TextTrimming = Infragistics.Win.TextTrimming.None;
			resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
			resources.ApplyResources(appearance6, "appearance6");
			appearance6.ForceApplyResources = "FontData|";
			this.txtRecipients.Appearance = appearance6;
			this.txtRecipients.Name = "txtRecipients";
			this.txtRecipients.ValueChanged += new System.EventHandler(this.txtRecipients_ValueChanged);
			this.txtRecipients.Enter += new System.EventHandler(this.txtRecipients_Enter);
			// 
			// txtTimeBetweenMails
			// 
			resources.ApplyResources(appearance7, "appearance7");
			resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
			appearance7.ForceApplyResources = "FontData|";
			this.txtTimeBetweenMails.Appearance = appearance7;
			this.txtTimeBetweenMails.FormatString = "0";
			resources.ApplyResources(this.txtTimeBetweenMails, "txtTimeBetweenMails");
			this.txtTimeBetweenMails.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			this.txtTimeBetweenMails.MaskInput = "nnnnn";
			this.txtTimeBetweenMails.MaxValue = 99999;
			this.txtTimeBetweenMails.MinValue = 0;
			this.txtTimeBetweenMails.Name = "txtTimeBetweenMails";
			this.txtTimeBetweenMails.Nullable = true;
			this.txtTimeBetweenMails.PromptChar = ' ';
			this.txtTimeBetweenMails.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.txtTimeBetweenMails.ValueChanged += new System.EventHandler(this.txtRecipients_ValueChanged);
			this.txtTimeBetweenMails.Enter += new System.EventHandler(this.txtTimeBetweenMails_Enter);
			// 
			// btnTestMail
			// 
			resources.ApplyResources(this.btnTestMail, "btnTestMail");
			this.btnTestMail.Name = "btnTestMail";
			this.btnTestMail.Click += new System.EventHandler(this.btnTestMail_Click);
			this.btnTestMail.Enter += new System.EventHandler(this.btnTestMail_Enter);
			// 
			// lblSeconds
			// 
			resources.ApplyResources(this.lblSeconds, "lblSeconds");
			this.lblSeconds.Name = "lblSeconds";
			// 
			// lblTimeBetweenMail
			// 
			resources.ApplyResources(this.lblTimeBetweenMail, "lblTimeBetweenMail");
			this.lblTimeBetweenMail.Name = "lblTimeBetweenMail";
			// 
			// lblText
			// 
			resources.ApplyResources(this.lblText, "lblText");
			this.lblText.Name = "lblText";
			// 
			// txtText
			// 
			this.txtText.AcceptsReturn = true;
			this.txtText.AlwaysInEditMode = true;
			resources.ApplyResources(this.txtText, "txtText");
			appearance8.TextTrimming = Infragistics.Win.TextTrimming.None;
			resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
			resources.ApplyResources(appearance8, "appearance8");
			appearance8.ForceApplyResources = "FontData|";
			this.txtText.Appearance = appearance8;
			this.txtText.Name = "txtText";
			this.txtText.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtText.ValueChanged += new System.EventHandler(this.txtRecipients_ValueChanged);
			this.txtText.Enter += new System.EventHandler(this.txtText_Enter);
			this.txtText.Leave += new System.EventHandler(this.txtText_Leave);
			// 
			// txtSubject
			// 
			this.txtSubject.AlwaysInEditMode = true;
			resources.ApplyResources(this.txtSubject, "txtSubject");
			appearance9.TextTrimming = Infragistics.Win.TextTrimming.None;
			resources.ApplyResources(appearance9.FontData, "appearance9.FontData");
			resources.ApplyResources(appearance9, "appearance9");
			appearance9.ForceApplyResources = "FontData|";
			this.txtSubject.Appearance = appearance9;
			this.txtSubject.Name = "txtSubject";
			this.txtSubject.ValueChanged += new System.EventHandler(this.txtRecipients_ValueChanged);
			this.txtSubject.Enter += new System.EventHandler(this.txtSubject_Enter);
			this.txtSubject.Leave += new System.EventHandler(this.txtSubject_Leave);
			// 
			// lblSubject
			// 
			resources.ApplyResources(this.lblSubject, "lblSubject");
			this.lblSubject.Name = "lblSubject";
			// 
			// lblRecipients
			// 
			resources.ApplyResources(this.lblRecipients, "lblRecipients");
			this.lblRecipients.Name = "lblRecipients";
			// 
			// UserControlNotificationEmail
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.grpData);
			this.Controls.Add(this.grpEmail);
			this.Name = "UserControlNotificationEmail";
			this.Load += new System.EventHandler(this.UserControlNotificationEmail_Load);
			this.Enter += new System.EventHandler(this.UserControlNotificationEmail_Enter);
			((System.ComponentModel.ISupportInitialize)(this.grpData)).EndInit();
			this.grpData.ResumeLayout(false);
			this.grpData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtTimeBeforeEvent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFramerate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTimeAfterEvent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTimeBetweenImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNumberOfImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbEmbedImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbIncludeAVI)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbIncludeImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpEmail)).EndInit();
			this.grpEmail.ResumeLayout(false);
			this.grpEmail.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtRecipients)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTimeBetweenMails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSubject)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Component container for the designer; Dispose releases it only when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Infragistics.Win.Misc.UltraLabel lblFramerate;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbEmbedImages;
		private Infragistics.Win.Misc.UltraLabel lblTimeAfterEvent;
		private Infragistics.Win.Misc.UltraLabel lblTimeBeforeEvent;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbIncludeAVI;
		private Infragistics.Win.Misc.UltraLabel lblTimeBetweenImages;
		private Infragistics.Win.Misc.UltraLabel lblNumberOfImages;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbIncludeImages;
		private Infragistics.Win.Misc.UltraButton btnTestMail;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtText;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtSubject;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtRecipients;
		private Infragistics.Win.Misc.UltraLabel lblText;
		private Infragistics.Win.Misc.UltraLabel lblSubject;
		private Infragistics.Win.Misc.UltraLabel lblRecipients;
		private Infragistics.Win.Misc.UltraGroupBox grpData;
		private Infragistics.Win.Misc.UltraGroupBox grpEmail;
		private Infragistics.Win.Misc.UltraLabel lblSeconds;
		private Infragistics.Win.Misc.UltraLabel lblTimeBetweenMail;
		/// <summary>
		/// The image count editor takes up to five digits, with a minimum of 0 and a maximum of
		/// 1000, and it can be emptied because it is nullable.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtNumberOfImages;
		/// <summary>
		/// The image interval and the three time editors below also take five digits, from 0 to
		/// 99999, so the validation has to reject values the editors allow, such as 0.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtTimeBetweenImages;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtTimeBeforeEvent;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtTimeAfterEvent;
		/// <summary>
		/// The frame rate editor is a double with three integer and two fractional digits, from 0
		/// to 1000, shown with the "0.##" format.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtFramerate;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtTimeBetweenMails;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// The five alias links sit in groupBox1, which has no Enter handler, so clicking a link
		/// keeps the target recorded by the subject or body editor.
		/// </summary>
		private System.Windows.Forms.LinkLabel linkHardwareName;
		private System.Windows.Forms.LinkLabel linkTriggerTime;
		private System.Windows.Forms.LinkLabel linkRuleName;
		private System.Windows.Forms.LinkLabel linkDevName;
		private System.Windows.Forms.LinkLabel linkRecName;
		/// <summary>
		/// Enabled while images or video are included, by both checkbox handlers.
		/// </summary>
		private System.Windows.Forms.Label lblH265Warning;
}
}
