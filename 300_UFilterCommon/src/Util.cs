/*
 * Keeps the login settings as values under a single HKEY_LOCAL_MACHINE key and assembles them into
 * an immutable Settings object. LoadSetting opens or creates the key and writes the default back
 * when a value is missing, so the first read seeds the registry. GetLoginSettings reads the server
 * URL, login mode, user, password and recording server list through LoadSetting. parseGuidFromPath
 * pulls a GUID out of square brackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace UFilterCommon
{
    public static class Util
    {
        private const string RegistryKey = @"SOFTWARE\UFilter";

        // Registry item keys
        public const string CalbeviaUrl = "calbeviaUrl";
        public const string CalbeviaUser = "calbeviaUser";
        public const string CalbeviaPassword = "calbeviaPassword";
        public const string LoginMode = "loginMode";
        public const string RecordingServers = "recordingServers";

        /// <summary>
        /// CreateSubKey opens the key if it exists and creates it otherwise. SetValue chooses the
        /// registry value type from the runtime type of value.
        /// </summary>
        public static void SaveSetting<T>(string key, T value)
        {
            var registryKey = Registry.LocalMachine.CreateSubKey(RegistryKey);
            registryKey.SetValue(key, value);
            registryKey.Close();
        }

        /// <summary>
        /// The cast to T throws InvalidCastException if the stored value has another type, such as
        /// a DWORD read with a string default.
        /// </summary>
        private static T LoadSetting<T>(string key, T defaultValue)
        {
            object value;
            var registryKey = Registry.LocalMachine.CreateSubKey(RegistryKey);
            value = registryKey.GetValue(key);
            if (value == null)
            {
                registryKey.SetValue(key, defaultValue);
                value = defaultValue;
            }
            registryKey.Close();
            return (T) value;
        }

        /// <summary>
        /// Expects a comma-separated list of GUIDs. Select is lazy, so a malformed entry throws
        /// FormatException only when Settings.RecordingServers is enumerated, and each enumeration
        /// parses the string again.
        /// </summary>
        private static IEnumerable<Guid> LoadRecordingServers()
        {
            var value = LoadSetting(RecordingServers, "");
            return value == "" ? Enumerable.Empty<Guid>() : value.Split(',').Select(s => new Guid(s));
        }

        public static Settings GetLoginSettings()
        {
            // The mode is stored by name. Enum.Parse here is case-sensitive and throws
            // ArgumentException for an unknown name.
            return new Settings(LoadSetting(CalbeviaUrl, "http://localhost"),
                (LoginMode) Enum.Parse(typeof(LoginMode), LoadSetting(LoginMode, UFilterCommon.LoginMode.DEFAULT.ToString())),
                LoadSetting(CalbeviaUser, ""), LoadSetting(CalbeviaPassword, ""), LoadRecordingServers());
        }

        /// <summary>
        /// Returns the text between the first '[' and the first ']'. For "ab[" plus a 36-character
        /// GUID plus "]", begin is 3 and the length is 36. Without a ']' the length goes negative
        /// and Substring throws.
        /// </summary>
        public static Guid parseGuidFromPath(string path)
        {
            var begin = path.IndexOf("[", StringComparison.Ordinal) + 1;
            var guidLength = path.IndexOf("]", StringComparison.Ordinal) - begin;
            return new Guid(path.Substring(begin, guidLength));
        }
    }

    /// <summary>
    /// Read-only snapshot of the login settings. RecordingServers holds the lazy sequence from
    /// LoadRecordingServers.
    /// </summary>
    public class Settings
    {
        public string CalbeviaUrl { get; }
        public LoginMode Mode { get; }
        public string UserName { get; }
        public string Password { get; }
        public IEnumerable<Guid> RecordingServers { get; }

        public Settings(string calbeviaUrl, LoginMode mode, string userName, string password, IEnumerable<Guid> recordingServers)
        {
            this.CalbeviaUrl = calbeviaUrl;
            Mode = mode;
            UserName = userName;
            Password = password;
            RecordingServers = recordingServers;
        }
    }
}
