/*
 * Persists report configuration as XML. Load reads a settings object from a path and falls back to
 * a fresh instance when it cannot. Save writes the current instance, creating the folder first,
 * and then adds an access rule on the written file for the built-in Users group. Both methods
 * swallow their expected failures, so the caller gets no signal that loading or saving did not
 * happen.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Common.Controls.Reporting
{
    public class ConfigurationReportSettings
    {
        /// <summary>
        /// When the file is missing or its XML cannot be deserialized, this returns a new instance
        /// whose properties are all null. Exceptions other than InvalidOperationException, such as
        /// IO errors, still reach the caller.
        /// </summary>
        public static ConfigurationReportSettings Load(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    XmlSerializer xml = new XmlSerializer(typeof(ConfigurationReportSettings));
                    using (XmlTextReader reader = new XmlTextReader(path))
                    {
                        return (ConfigurationReportSettings)xml.Deserialize(reader);
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            return new ConfigurationReportSettings();
        }

        public void Save(string path)
        {
            try
            {
                string dir = Path.GetDirectoryName(path);
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                XmlSerializer xml = new XmlSerializer(typeof(ConfigurationReportSettings));
                using (XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8))
                {
                    writer.Formatting = Formatting.Indented;
                    xml.Serialize(writer, this);
                }
                    
                var fileSecAce = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
                // Access rule for all local users to modify the file
                    
                FileSecurity fileSec = File.GetAccessControl(path);
                // The rule is added to the file's existing ACL rather than replacing it, so
                // earlier entries on the file stay in place.
                fileSec.AddAccessRule(fileSecAce);
                    
                // Writing the ACL back needs permission to change the file's security. An
                // UnauthorizedAccessException here is swallowed, and the XML written above remains
                // on disk.
                File.SetAccessControl(path, fileSec);
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        public FrontPageSettings FrontPageSettings { get; set; }
        public PageSettings PageSettings { get; set; }
        /// <summary>
        /// Each selected report serializes as a Report element inside the SelectedReports element.
        /// </summary>
        [XmlArrayItem("Report")]
        public Collection<string> SelectedReports { get; set; }
    }

    /// <summary>
    /// This holds page layout choices and has no logic; XmlSerializer writes each property as a
    /// child element inside ConfigurationReportSettings.
    /// </summary>
    public class PageSettings
    {
        public PageSize PageSize { get; set; }
        public MarginSize MarginSize { get; set; }
        public FontType FontType { get; set; }
        public string FontFamily { get; set; }
    }
}
