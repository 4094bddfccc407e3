using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Common.Logging
{
    /// <summary>
    /// The log connection of one server: its log client handler and the message dictionaries
    /// registered with the log client. A dictionary is uploaded to the server, as a culture file,
    /// the first time an entry is written with it.
    /// </summary>
    internal class LogClientManager
    {
        private readonly object _lock = new object();
        private readonly List<Log.LogMessageDictionary> _dictionaries = new List<Log.LogMessageDictionary>();
        private readonly HashSet<Guid> _uploadedDictionaries = new HashSet<Guid>();

        /// <summary>
        /// Null when the server has no login settings (not logged on).
        /// </summary>
        public ILogClientHandler LogClient { get; private set; }

        public LogClientManager(ServerId serverId, string culture, LoginSettings loginSettings)
        {
            loginSettings = loginSettings ?? LoginSettingsCache.GetLoginSettings(serverId);
            if (loginSettings != null)
            {
                LogClient = LogClientHandlerFactory.Create(loginSettings, culture, serverId);
            }
        }

        public void AddLogDictionary(Log.LogMessageDictionary logMessageDictionary)
        {
            lock (_lock)
            {
                _dictionaries.Add(logMessageDictionary);
            }
        }

        public void AddRangeLogDictionary(IEnumerable<Log.LogMessageDictionary> logMessageDictionaries)
        {
            lock (_lock)
            {
                _dictionaries.AddRange(logMessageDictionaries);
            }
        }

        /// <summary>
        /// The dictionary of the application and component in the given culture, or in another
        /// culture when none is registered in that one; null when none is registered. It is
        /// uploaded to the server the first time it is asked for.
        /// </summary>
        public Log.LogMessageDictionary CheckForUpload(string application, string component, string culture)
        {
            Log.LogMessageDictionary dictionary;
            lock (_lock)
            {
                var candidates = _dictionaries.Where(d => d.Application == application && d.Component == component).ToList();
                dictionary = candidates.FirstOrDefault(d => string.Equals(d.Culture, culture, StringComparison.OrdinalIgnoreCase)) ?? candidates.FirstOrDefault();
                if (dictionary == null || !_uploadedDictionaries.Add(dictionary.InstanceId))
                {
                    return dictionary;
                }
            }

            LogClient?.UploadCultureFile(WriteCultureFile(dictionary), false, true);
            return dictionary;
        }

        public void Close()
        {
            LogClient?.Dispose();
            LogClient = null;
        }

        /// <summary>
        /// Writes the dictionary as a culture file (LogMessages: version, culture and a group of
        /// entries per log group and category) in the temporary folder.
        /// </summary>
        private static string WriteCultureFile(Log.LogMessageDictionary dictionary)
        {
            var fileName = Path.Combine(Path.GetTempPath(),
                string.Join("_", dictionary.Application, dictionary.Component, dictionary.Culture, dictionary.Version) + ".lmsg");
            using (var writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("LogMessages");
                writer.WriteElementString("version", dictionary.Version);
                writer.WriteElementString("culture", dictionary.Culture);
                var messages = dictionary.LogMessages?.Values ?? Enumerable.Empty<Log.LogMessage>();
                foreach (var group in messages.GroupBy(m => (m.Group, m.Category)))
                {
                    writer.WriteStartElement("group");
                    writer.WriteAttributeString("name", group.Key.Group);
                    writer.WriteAttributeString("category", group.Key.Category);
                    writer.WriteAttributeString("field1", "ResourceType");
                    writer.WriteAttributeString("value1", dictionary.ResourceType);
                    foreach (var message in group)
                    {
                        writer.WriteStartElement("entry");
                        writer.WriteAttributeString("uname", message.Id);
                        writer.WriteAttributeString("severity", message.Severity);
                        writer.WriteAttributeString("status", message.Status);
                        writer.WriteString(message.Message);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return fileName;
        }
    }
}
