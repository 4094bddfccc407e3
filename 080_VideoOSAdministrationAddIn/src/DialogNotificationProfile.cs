using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Adds a notification profile: its name and description and its e-mail settings (the e-mail page
    /// of the profiles screen). OK stays disabled while the name is empty and is refused while the
    /// e-mail page refuses its settings; then the profile and one setting for each e-mail notification
    /// type are added (Profile), for the caller to save.
    /// </summary>
    public class DialogNotificationProfile : DialogPickerBase
    {
        private readonly TextBox txtName = new TextBox { Width = 300 };
        private readonly TextBox txtDescription = new TextBox { Width = 300 };
        private readonly UserControlNotificationEmail email = new UserControlNotificationEmail();

        public DialogNotificationProfile(App app, ConfigurationManager configurationManager, NotificationProfiles notificationProfiles, NotificationTypes notificationTypes, NotificationSettings notificationSettings)
        {
            email.Init(app, configurationManager);
            email.ClearData();
            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Padding = new Padding(8), AutoScroll = true, WrapContents = false };
            panel.Controls.AddRange(new Control[] { new Label { Text = "Name:", AutoSize = true }, txtName, new Label { Text = "Description:", AutoSize = true }, txtDescription, email });
            SetContent(panel, new Size(Math.Max(email.Width, 320) + 40, email.Height + 160));
            Button btnOK = (Button)AcceptButton;
            btnOK.Enabled = false;
            txtName.TextChanged += (s, e) => btnOK.Enabled = txtName.Text.Trim().Length > 0;
            FormClosing += (s, e) =>
            {
                if (DialogResult != DialogResult.OK)
                    return;
                e.Cancel = !email.ValidateEmail();
                if (e.Cancel)
                    return;
                Profile = notificationProfiles.Add(Guid.NewGuid(), txtName.Text.Trim(), txtDescription.Text.Trim());
                foreach (NotificationType notificationType in notificationTypes.Values)
                {
                    if (notificationType.PageName == "tabEmail")
                        notificationSettings.Add(Guid.NewGuid(), email.ReadSettings(), notificationType.IDNotificationType, Profile.ID);
                }
            };
        }

        /// <summary>Whether a codec for video attachments is configured (the caller reads the setting).</summary>
        public bool CodecSelected { get; set; }

        public NotificationProfile Profile { get; private set; }
    }
}
