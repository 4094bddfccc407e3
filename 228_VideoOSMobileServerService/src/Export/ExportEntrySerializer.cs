using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// Serializes/Deserializes an export entry in/from an XML document. 
    /// </summary>
    internal class ExportEntrySerializer
    {
        /// <summary>
        /// The file extension used for Export xml-entries.
        /// </summary>
        public static readonly string FileExtension = ".xml";

        /// <summary>
        /// The export entry serializer.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ExportEntryRoot));

        private static readonly XmlReaderSettings XmlReaderSettings;

        static ExportEntrySerializer()
        {
            // set a default
            XmlReaderSettings = Portable.Utilities.SecurityXmlReaderSettings.Settings.Clone();
            // The settings are cloned so the shared security settings stay unchanged. Plain files
            // over 20 * 1024 = 20480 characters fail to parse and throw.
            XmlReaderSettings.MaxCharactersInDocument = 20 * 1024; // limit to 20kb
        }

        /// <summary>
        /// Serializes the export entry.
        /// </summary>
        /// <param name="exportEntry">The export entry.</param>
        /// <param name="key">Password to encrypt export entries with.</param>
        public static void Serialize(IExportEntry exportEntry, byte[] key)
        {
            if (!Directory.Exists(exportEntry.FilePath))
            {
                Directory.CreateDirectory(exportEntry.FilePath);
            }

            var xmlEntry = new ExportEntryRoot
            {
                Export = new Portable.MetaChannel.CommEntries.Export(exportEntry)
            };
            // The entry file is named after the export ID inside the export folder, for example
            // "{id}.xml". Deserialize builds the same name from the ID, so both sides must agree.
            var entryFilePath = Path.Combine(exportEntry.FilePath, exportEntry.Params.ExportId + FileExtension);
            SecureFile.Write(entryFilePath, FileMode.Create, key, stream =>
            {
                Serializer.Serialize(stream, xmlEntry);
            });

            // The ".noDownload" marker sits next to the entry file. Failing to create it is
            // ignored, so Serialize still succeeds once the entry is written.
            try
            {
                using (File.Create(entryFilePath + ".noDownload"))
                {
                }
            } catch {}
        }

        public static ExportEntryRoot DeserializeWithRetry(string path, Guid exportId, byte[] key)
        {
            try
            {
                return Deserialize(path, exportId, key);
            }
            catch (Exception)
            {
                // Any failure with the key, whether a wrong key or a plain file, is retried as a
                // plain, unencrypted XML read. If that read fails too, its exception reaches the
                // caller.
                return Deserialize(path, exportId, null);
            }
        }

        /// <summary>
        /// Deserializes the export entry.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="exportId">The export id.</param>
        /// <param name="key">Password to decrypt export entries with.</param>
        /// <returns></returns>
        public static ExportEntryRoot Deserialize(string path, Guid exportId, byte[] key)
        {
            ExportEntryRoot entry = null;
            var entryFilePath = Path.Combine(path, exportId + FileExtension);

            if (key != null)
            {
                SecureFile.Read(entryFilePath, key,
                    stream =>
                    {
                        entry = (ExportEntryRoot) Serializer.Deserialize(stream);
                    });
            }
            else
            {
                // Only this plain-file path reads through the limited reader settings.
                using (var stream = File.OpenRead(entryFilePath))
                {
                    using (var reader = XmlReader.Create(stream, XmlReaderSettings))
                    {
                        try
                        {
                            entry = (ExportEntryRoot) Serializer.Deserialize(reader);
                        }
                        catch (Exception ex)
                        {
                            Log.Instance.LogError(ex, "ExportEntrySerializer.Deserialize, Error deserializing export '{ExportId}'. Skipping it.", exportId);
                            throw;
                        }
                    }
                }
            }

            // Cameras are corrected on every entry loaded, whichever path read it.
            entry.Export.CorrectCameras();
            return entry;
        }
    }

    /// <summary>
    /// Singleton class that converts export link Guids from received requests to their original export link path.
    /// Used for handling renamed exports.
    /// </summary>
    public class ExportLinkMapping
    {
        /// <summary>
        /// Every read and write of the link dictionary is taken under this one lock.
        /// </summary>
        private readonly object _exportLinkLocker = new object();

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so only one instance is ever built.
        /// </summary>
        private static readonly Lazy<ExportLinkMapping> _instance = new Lazy<ExportLinkMapping>(() => new ExportLinkMapping());

        private Dictionary<string, ValueTuple<string, string>> _linkDictionary = new Dictionary<string, ValueTuple<string, string>>();
        

        public static ExportLinkMapping Instance => _instance.Value;

        // ExportLinkMapping cannot be instantiated externaly (singleton)
        private ExportLinkMapping()
        {
        }

        public string GenerateExportLink(string exportEntryPath, string connectionId)
        {
            lock (_exportLinkLocker)
            {
                // if the same exportEntryPath and connectionId tuple is stored, remove it (it is invalid)
                if (_linkDictionary.ContainsValue(new ValueTuple<string, string>(exportEntryPath, connectionId)))
                {
                    // This keeps at most one link per (path, connection) pair. The older link ID
                    // stops resolving once a new one is made.
                    _linkDictionary.Remove(_linkDictionary.First(map => map.Value.Item1 == exportEntryPath && map.Value.Item2 == connectionId).Key);
                }

                // generate new Guid key
                var generatedKey = Guid.NewGuid().ToString();

                // store the tuple in TupleDictionary
                _linkDictionary[generatedKey] = new ValueTuple<string, string>(exportEntryPath, connectionId);

                return generatedKey;
            }
        }

        // Invalidates all links generated from connections associated with the instance_id
        // Each export link Guid must be uniqe, thanks to that we can use one dictionary for all instances
        public void RemoveAllExportLinksFromConnection(string connectionId)
        {
            lock (_exportLinkLocker)
            {
                // The keys are copied with ToList first, because removing from the dictionary
                // while enumerating its keys throws.
                foreach (var keyToDelete in _linkDictionary.Keys.Where(key => _linkDictionary[key].Item2 == connectionId).ToList())
                {
                    _linkDictionary.Remove(keyToDelete);

                }
            }
        }

        public void RemoveExportLink(string exportLinkGuid)
        {
            lock (_exportLinkLocker)
            {
                // Slashes are trimmed so "/id/" and "id" name the same link.
                _linkDictionary.Remove(exportLinkGuid.Trim('/'));
            }
        }

        public string ResolveOriginalExportLink(string exportLinkGuid)
        {
            string trimmedKey = exportLinkGuid.Trim('/');
            
            lock (_exportLinkLocker)
            {
                // if export link is not in the dictionary, it is not a renamed export
                // in that case return the input export link path unchanged
                if (!_linkDictionary.ContainsKey(trimmedKey))
                {
                    // An unknown ID is returned as given, untrimmed, and treated as the export
                    // path itself.
                    return exportLinkGuid;
                }
            
                // fetch the original export path
                return _linkDictionary[trimmedKey].Item1;
            }
        }
    }


    /// <summary>
    /// Export user credentials type.
    /// </summary>
    internal class ExportCredentials
    {
        // Property used if export is generatwed on behalf of a user We always
        // support username/password When client requests export on server
        // (from URL), the username/passord may not be known. Instead a Windows
        // token have to be used. (User token or impersonation token)
        public string Username { get; set; }

        public string UserDomain { get; set; }

        public string Password { get; set; }

        public bool ADUser { get; set; }

        public string UserSid { get; set; }

        public string FullUserName { get; set; }

        public Guid ServerId { get; set; }
    }


    internal class ExportOperations : IExportOperations
    {
        public Func<Guid, IExportEntry> Getter { get; set; }
        public Func<Guid, Guid, FootageChannelsManager, ErrorCodes> Deleter { get; set; }
    }
}
