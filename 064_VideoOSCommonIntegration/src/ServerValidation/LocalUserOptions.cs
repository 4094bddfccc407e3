/*
 * Loads and saves one nullable flag as JSON through Newtonsoft.Json. CreateInstance reads the
 * given file when it exists and falls back to a fresh instance when the file is missing or
 * deserializes to null. It then records the path, so that Save later overwrites the same file.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using VideoOS.Common.Interfaces;

namespace VideoOS.Common.Integration.ServerValidation
{
    /// <summary>
    /// Contains User Choice Options persisted to/from local configuration file
    /// </summary>
    public sealed class LocalUserOptions : ILocalUserOptions
    {
        public const string DefaultOptionsFileName = "LocalUserSettings.dat";

        /// <summary>
        /// A private field, so Newtonsoft.Json neither writes it to the file nor reads it back;
        /// only CreateInstance sets it.
        /// </summary>
        private string _localSettingsFile;

        /// <summary>
        /// Create an instance and initialize from disk (or null values)
        /// </summary>
        /// <param name="localSettingsFile"></param>
        /// <returns></returns>
        public static ILocalUserOptions CreateInstance(string localSettingsFile)
        {
            if (string.IsNullOrEmpty(localSettingsFile))
            {
                throw new ArgumentNullException(nameof(localSettingsFile));
            }
            
            LocalUserOptions instance = null;
            
            
            if (File.Exists(localSettingsFile))
            {
                // The JSON text null yields null here, which the next check replaces with
                // defaults; malformed JSON or a read error throws out of CreateInstance.
                instance = JsonConvert.DeserializeObject<LocalUserOptions>(File.ReadAllText(localSettingsFile));
            }

            if (instance == null)
            {
                instance = new LocalUserOptions();
            }
            
            // Set after loading, so Save targets this path even when no file existed yet.
            instance._localSettingsFile = localSettingsFile;
            return instance;
        }

        public bool? AllowInsecureConnections { get; set; }

        /// <summary>
        /// Rewrites the whole file with the current values; this relies on _localSettingsFile
        /// having been set by CreateInstance.
        /// </summary>
        public void Save()
        {
            File.WriteAllText(_localSettingsFile, JsonConvert.SerializeObject(this));
        }
    }
}
