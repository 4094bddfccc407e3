// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers. A configuration log (.mclog) is a
// site with its gathered information, as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.SystemData;

namespace VideoOS.Diagnostics.Tools.Core.Configuration
{
    [DataContract]
    public class ConfigurationLog
    {
        [DataMember] public Site Site { get; set; }
        [DataMember] public SystemConfiguration Configuration { get; set; }

        internal static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(ConfigurationLog));
    }

    public static class ConfigurationWriter
    {
        /// <summary>The folder the logs are saved in (the documents folder's DiagnosticsTool).</summary>
        public static string SaveFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "DiagnosticsTool");

        public static bool SaveConfiguration(SystemConfiguration configuration, Site site, out string savePath)
        {
            return SaveConfiguration(configuration, site, SaveFolder, out savePath);
        }

        public static bool SaveConfiguration(SystemConfiguration configuration, Site site, string folder, out string savePath)
        {
            savePath = Path.Combine(folder, string.Format("{0}_{1:yyyyMMdd_HHmmss}.mclog", site.Name, DateTime.Now));
            try
            {
                Directory.CreateDirectory(folder);
                using (var stream = File.Create(savePath))
                    ConfigurationLog.Serializer.WriteObject(stream, new ConfigurationLog { Site = site, Configuration = configuration });
                return true;
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to save the configuration of {0}: {1}", site.Name, ex);
                return false;
            }
        }
    }

    public static class ConfigurationReader
    {
        public static string LastOpenLocation { get; set; } = ConfigurationWriter.SaveFolder;

        public static KeyValuePair<Site, SystemConfiguration> OpenConfiguration(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                var log = (ConfigurationLog)ConfigurationLog.Serializer.ReadObject(stream);
                return new KeyValuePair<Site, SystemConfiguration>(log.Site, log.Configuration);
            }
        }
    }
}
