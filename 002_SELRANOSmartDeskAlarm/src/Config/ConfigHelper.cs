using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SELRANO.SmartDesk.Alarm.Config
{
    /// <summary>
    /// Keeps the login password in the user settings encrypted for the current user, and removes
    /// the user settings that older versions of the desk left behind.
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// Encrypts for the current user, as Base64; an empty password stays empty.
        /// </summary>
        public static string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return string.Empty;
            }
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Decrypts what Encrypt gave; an empty value gives an empty password.
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(cipherText), null, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Deletes the settings folders of versions older than currentVersion beside this version's
        /// user.config folder.
        /// </summary>
        public static void DeleteOldSettings(Version currentVersion)
        {
            string configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
            DirectoryInfo versionsFolder = Directory.GetParent(Path.GetDirectoryName(configFile));
            if (versionsFolder == null || !versionsFolder.Exists)
            {
                return;
            }
            foreach (DirectoryInfo versionFolder in versionsFolder.GetDirectories())
            {
                Version version;
                if (Version.TryParse(versionFolder.Name, out version) && version < currentVersion)
                {
                    versionFolder.Delete(true);
                }
            }
        }
    }
}
