using System;
using System.Globalization;
using System.Net;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Helpers that the drivers of remote systems share: the credentials they log on with and the
    /// metadata that carries the time at which the remote system saw an event.
    /// </summary>
    public static class ICPUtility
    {
        /// <summary>
        /// Name of the event metadata that holds the remote system's time of the event.
        /// </summary>
        public const string TriggerTimeMetadataName = "TriggerTime";

        /// <summary>
        /// A user given as DOMAIN\user or user@domain is a Windows user; any other name is a basic
        /// user of the remote system.
        /// </summary>
        public static bool IsWindowsUser(string userName)
        {
            return !String.IsNullOrEmpty(userName) && (userName.Contains("\\") || userName.Contains("@"));
        }

        /// <summary>
        /// Credentials for the remote system's address: Negotiate for a Windows user (with the domain
        /// split off), else Basic.
        /// </summary>
        public static ICredentials CreateCredentials(Uri uri, string userName, string password)
        {
            var credentials = new CredentialCache();
            if (IsWindowsUser(userName))
            {
                int slash = userName.IndexOf('\\');
                NetworkCredential credential = slash >= 0
                    ? new NetworkCredential(userName.Substring(slash + 1), password, userName.Substring(0, slash))
                    : new NetworkCredential(userName, password);
                credentials.Add(uri, "Negotiate", credential);
            }
            else
            {
                credentials.Add(uri, "Basic", new NetworkCredential(userName, password));
            }
            return credentials;
        }

        /// <summary>
        /// Metadata that carries the event's own time (UTC, round-trip format) to the rules.
        /// </summary>
        public static EventMetaDataCollection CreateTriggerTimeMetadata(DateTime time)
        {
            var metaData = new EventMetaDataCollection();
            metaData.SetMetadata(TriggerTimeMetadataName, EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.String,
                time.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture));
            return metaData;
        }
    }
}
