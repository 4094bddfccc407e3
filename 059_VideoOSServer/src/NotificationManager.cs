/*
 * Sends notification e-mails for a notification profile when a SendNotificationCommand arrives.
 * SendNotification loads the device, hardware, rule and recorder tables and reads each
 * notification type's settings for the profile. For every setting that has recipients, it holds
 * back mails that come too soon for the profile and builds MailGeneratorData from the system mail
 * settings. It fills the subject and text aliases from the loaded rows and hands the data to
 * MailGenerator. Test mails skip the settings, the time check and the alias filling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server
{
    /// <summary>
    /// Sends the e-mails of notification profiles: the profile's e-mail settings (recipients,
    /// subject and text with their aliases, the time between mails) over the system's mail
    /// server settings.
    /// </summary>
    internal sealed class NotificationManager
    {
        private readonly Server server;
        /// <summary>
        /// Time of the last mail per notification profile id. It is shared by all callers and
        /// guarded by locking on itself, and entries are never removed.
        /// </summary>
        private readonly Dictionary<Guid, DateTime> lastMailSentUtc = new Dictionary<Guid, DateTime>();

        public NotificationManager(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// Sends the e-mail of the command's notification profile, unless the profile sent one less
        /// than its time between mails ago.
        /// </summary>
        public void SendNotification(SendNotificationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            using (var configurationManager = new ConfigurationManager(new ConfigurationDataSetLoader(server.Data)))
            {
                ConfigurationDataSet dataSet = configurationManager.Dataset;
                // These are the four tables that ReplaceAliases and Name read. They are loaded
                // once here, before any setting is read.
                foreach (DataTable table in new DataTable[] { dataSet.Devices, dataSet.Hardware, dataSet.Rules, dataSet.Recorders })
                    configurationManager.EnsureTableDataLoaded(table);

                foreach (NotificationType notificationType in new NotificationTypes(configurationManager).Values)
                {
                    // Settings are looked up by profile and notification type, so one profile can
                    // yield several mails in one call if several types have recipients.
                    NotificationSetting setting = configurationManager.NotificationSettings[command.IDNotificationProfile, notificationType.IDNotificationType];
                    // The e-mail page's settings are the ones with recipients.
                    if (setting == null || setting.Settings.Get("Recipients") == null)
                        continue;

                    // A missing value counts as "0". With 0 the elapsed time is never below zero,
                    // so every call sends.
                    int secondsBetweenMails = Convert.ToInt32(setting.Settings.Get("TimeBetweenMails") ?? "0", CultureInfo.InvariantCulture);
                    lock (lastMailSentUtc)
                    {
                        // The check is per profile, not per notification type. Example:
                        // TimeBetweenMails "60" and the last mail 30 s ago gives 30 s < 60 s, so
                        // this type is skipped.
                        if (lastMailSentUtc.TryGetValue(command.IDNotificationProfile, out DateTime lastSent) && DateTime.UtcNow - lastSent < TimeSpan.FromSeconds(secondsBetweenMails))
                            continue;
                        // The time is stored inside the lock before sending, so two calls for the
                        // same profile at once cannot both pass the check.
                        lastMailSentUtc[command.IDNotificationProfile] = DateTime.UtcNow;
                    }

                    // Fresh mail data is built for each setting, because recipients, subject and
                    // text differ per setting.
                    MailGeneratorData mailData = CreateMailData(configurationManager.SystemSettings);
                    mailData.Recipients = setting.Settings.Get("Recipients").ToString();
                    mailData.Subject = ReplaceAliases(dataSet, command, (string)setting.Settings.Get("Subject"));
                    mailData.CustomMessage = ReplaceAliases(dataSet, command, (string)setting.Settings.Get("Text"));
                    // An unknown camera id gives an empty device name, because Name returns
                    // string.Empty when no row matches.
                    mailData.TriggeringDeviceName = Name(dataSet.Devices, "IDDevice", command.CameraId);
                    Send(mailData);
                }
            }
        }

        /// <summary>Sends the administrator's test e-mail as it is given.</summary>
        public void SendTestEmailNotification(MailGeneratorData mailGeneratorData)
        {
            if (mailGeneratorData == null)
                throw new ArgumentNullException("mailGeneratorData");
            // Unlike SendNotification, this applies no time between mails and fills no aliases.
            Send(mailGeneratorData);
        }

        private static void Send(MailGeneratorData mailData)
        {
            var mail = new MailGenerator(mailData);
            mail.GenerateMail();
            mail.SendMail();
        }

        private static MailGeneratorData CreateMailData(SystemSettings systemSettings)
        {
            // Values come straight from the system settings, with no defaults here.
            var mailData = new MailGeneratorData
            {
                MailServer = systemSettings["EmailServer"].Value,
                Sender = systemSettings["SenderEmailAddress"].Value,
                UseSsl = systemSettings["EmailUseSsl"].ValueAsBool,
                Port = systemSettings["EmailPort"].ValueAsInt32,
            };
            // Login name and password are set only when login is switched on. Otherwise the mail
            // data keeps no credentials.
            if (systemSettings["EmailUseLogin"].ValueAsBool)
                mailData.SetLoginMode(systemSettings["EmailLoginName"].Value, systemSettings["EmailLoginPassword"].Value);
            return mailData;
        }

        /// <summary>The profile's text with its line breaks ("&lt;br&gt;") and aliases filled in.</summary>
        private static string ReplaceAliases(ConfigurationDataSet dataSet, SendNotificationCommand command, string text)
        {
            // Null or empty text gives an empty string, so subject and message are never null.
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            DataRow device = Row(dataSet.Devices, "IDDevice", command.CameraId);
            // "<br>" is replaced before the aliases, so a "<br>" that comes in through a device,
            // hardware, rule or recorder name is left as it is.
            return text.Replace("<br>", Environment.NewLine)
                .Replace(NotificationEntryAlias.TRIGGERTIME, command.Time.ToLocalTime().ToString(CultureInfo.CurrentCulture))
                .Replace(NotificationEntryAlias.DEVICENAME, Name(dataSet.Devices, "IDDevice", command.CameraId))
                .Replace(NotificationEntryAlias.HARDWARENAME, device == null ? string.Empty : Name(dataSet.Hardware, "IDHardware", new Guid((string)device["IDHardware"])))
                .Replace(NotificationEntryAlias.RULENAME, Name(dataSet.Rules, "IDRule", command.RuleId))
                .Replace(NotificationEntryAlias.RECORDERNAME, Name(dataSet.Recorders, "IDRecorder", command.RecorderId));
        }

        /// <summary>
        /// Finds the first row whose id column, read as a string, equals the Guid ignoring case.
        /// Returns null when none matches.
        /// </summary>
        private static DataRow Row(DataTable table, string idColumn, Guid id)
        {
            foreach (DataRow row in table.Rows)
            {
                // Deleted rows are skipped, because reading a column of a deleted DataRow throws.
                if (row.RowState != DataRowState.Deleted && string.Equals(row[idColumn] as string, id.ToString(), StringComparison.OrdinalIgnoreCase))
                    return row;
            }
            return null;
        }

        /// <summary>
        /// Gives an empty string both when the row is missing and when its Name is not a string.
        /// </summary>
        private static string Name(DataTable table, string idColumn, Guid id) => Row(table, idColumn, id)?["Name"] as string ?? string.Empty;
    }
}
