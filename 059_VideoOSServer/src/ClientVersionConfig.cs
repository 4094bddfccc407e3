/*
 * Loads the client version description from ClientVersion.xml into static state that the accessor
 * methods hand out. Initialize finds the folder, parses the file once, and then watches it so
 * every later write triggers a full re-read. Parsing is a set of nested readers that share one
 * XmlReader cursor: each starts on its own start tag, handles the child elements it knows, and
 * leaves the cursor on the next sibling. The results are one version record with its upgrade
 * location and message, plus a list of forced-upgrade version entries in document order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.WebService.Common.ServerCommandService;
using VideoOS.Server.Properties;

namespace VideoOS.Server
{
    internal class SmartClientUpgrade
    {
        /// <summary>
        /// Filled only by ReadVersionAttributes, which appends one entry per forcebeloworat or
        /// forcespecific element in the order they appear.
        /// </summary>
        internal List<ForceUpgrade> VersionList;
    }

    internal class ForceUpgrade
    {
        public ForceType Type { get; set; }

        public SCVersion Version { get; set; }

        /// <summary>
        /// Matching is case-insensitive. Any other element name leaves Type at its default value.
        /// </summary>
        public ForceUpgrade(string type)
        {
            if (type.Equals("forcebeloworat", StringComparison.OrdinalIgnoreCase))
                Type = ForceType.Below;
            else if (type.Equals("forcespecific", StringComparison.OrdinalIgnoreCase))
                Type = ForceType.Specific;
        }
    }

    internal static class ClientVersionConfig
    {
        private const string _clientVersionFile = "ClientVersion.xml";
        private static SmartClientVersion _smartClientVersion;
        private static SmartClientUpgrade _smartClientUpgrade;
        private static FileSystemWatcher _fileWatcher;

        /// <summary>
        /// Before Initialize has read a file, this returns an empty record instead of null.
        /// </summary>
        public static SmartClientVersion GetSmartClientVersion()
        {
            if (_smartClientVersion == null)
            {
                _smartClientVersion = new SmartClientVersion();
                _smartClientVersion.UpgradeInfo = new UpgradeInfo();
            }

            // Hands back a field-by-field copy, including a new UpgradeInfo, so a caller that
            // changes the result does not change the cached record that a re-read replaces.
            SmartClientVersion returnVersion = new SmartClientVersion();
            returnVersion.DisplayName = _smartClientVersion.DisplayName;
            returnVersion.Beta = _smartClientVersion.Beta;
            returnVersion.ForceUpgrade = _smartClientVersion.ForceUpgrade;
            returnVersion.Major = _smartClientVersion.Major;
            returnVersion.Minor = _smartClientVersion.Minor;
            returnVersion.Revision = _smartClientVersion.Revision;
            UpgradeInfo info = new UpgradeInfo();
            info.Hostname = _smartClientVersion.UpgradeInfo.Hostname;
            info.Message = _smartClientVersion.UpgradeInfo.Message;
            info.Path = _smartClientVersion.UpgradeInfo.Path;
            info.Port = _smartClientVersion.UpgradeInfo.Port;
            returnVersion.UpgradeInfo = info;

            return returnVersion;
        }

        /// <summary>
        /// Lazily creates an empty list holder so callers never receive null, even before any file
        /// has been parsed.
        /// </summary>
        public static SmartClientUpgrade SmartClientUpgrade
        {
            get
            {
                if (_smartClientUpgrade == null)
                {
                    _smartClientUpgrade = new SmartClientUpgrade();
                    _smartClientUpgrade.VersionList = new List<ForceUpgrade>();
                }

                return _smartClientUpgrade;
            }
        }

        /// <summary>
        /// Must run before the accessors return file data. It throws if no config folder can be
        /// resolved, and it lets any error from the first read escape.
        /// </summary>
        internal static void Initialize()
        {
            string path = GetClientVersionConfigPath();
            if (string.IsNullOrEmpty(path))
            {
                throw new Exception(Resources.InvalidClientVersionConfigDirectory);
            }

            string fullPath = Path.Combine(path, _clientVersionFile);

            // The client version file will always exist and will always be in the latest format.
            ReadClientVersionFile(fullPath);
            _fileWatcher = new FileSystemWatcher(path);
            _fileWatcher.Filter = _clientVersionFile;
            // The Filter limits events to the one file name, and any LastWrite or LastAccess
            // change raises Changed.
            _fileWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.LastAccess;
            _fileWatcher.Changed += OnChanged;
            _fileWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Every event re-parses the whole file, including the DelayLoad wait. Any failure other
        /// than OutOfMemoryException is dropped, so the watcher keeps running.
        /// </summary>
        private static void OnChanged(object sender, FileSystemEventArgs e)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "File changed: {0}", e.Name));
            try
            {
                ReadClientVersionFile(e.FullPath);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns null rather than throwing when the folder is missing or any step fails, leaving
        /// Initialize to report the problem.
        /// </summary>
        private static string GetClientVersionConfigPath()
        {
            string configFolder = null;
            try
            {
                using (Microsoft.Win32.RegistryKey keyInstallationPath = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\VideoOS\\Server\\Installation", false))
                {
                    try
                    {
                        if (keyInstallationPath != null)
                        {
                            configFolder = keyInstallationPath.GetValue("ClientVersionConfigPath") as string;
                        }
                        // Used when the registry key or its value is absent, or when the value is
                        // not a string. The path is three levels above the application base
                        // directory.
                        if (configFolder == null)
                        {
                            // querying state for TESTCODE build
                            configFolder = Path.GetFullPath(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\..\..\ClientVersion")));
                        }
                    }
                    finally
                    {
                        if (keyInstallationPath != null)
                        {
                            try
                            {
                                keyInstallationPath.Close();
                            }
                            catch
                            {
                                // problem with closing 
                            }
                        }
                    }
                }

                if (Directory.Exists(configFolder))
                {
                    return configFolder;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Sleeps once before the first attempt and again after each IOException, and the caller
        /// owns the returned stream. With 500 ms and 10 retries, the worst case is 500 + 10 × 500 =
        /// 5500 ms before it throws. With zero retries it throws right after the first sleep.
        /// </summary>
        public static FileStream DelayLoad(string fileName, int milliseconds, int numberOfRetries)
        {
            Thread.Sleep(milliseconds);
            for (int tries = 0; tries < numberOfRetries; tries++)
            {
                try
                {
                    return File.OpenRead(fileName);
                }
                catch (IOException)
                {
                    // Wait 
                    Thread.Sleep(milliseconds);
                }
            }
            throw new Exception("Could not load file");
        }

        private static void ReadClientVersionFile(string configFile)
        {
            FileStream fs = DelayLoad(configFile, 500, 10);
            XmlTextReader textReader = new XmlTextReader(fs);
            // With no resolver, external resources named in the file are not fetched.
            textReader.XmlResolver = null;

            XmlReaderSettings set = new XmlReaderSettings
            {
                ConformanceLevel = ConformanceLevel.Auto,
                IgnoreComments = true,
                IgnoreWhitespace = true
            };

            // Fresh objects replace the cached ones before parsing, so values from a previous read
            // do not carry over into this one.
            _smartClientVersion = new SmartClientVersion();
            _smartClientVersion.UpgradeInfo = new UpgradeInfo();
            _smartClientUpgrade = new SmartClientUpgrade();
            _smartClientUpgrade.VersionList = new List<ForceUpgrade>();
            using (XmlReader reader = XmlReader.Create(textReader, set))
            {
                // handling of root notes

                // Parse the file and display each of the nodes.
                reader.Read();
                // IgnoreWhitespace matters for every NodeType check below, because whitespace
                // between tags would otherwise stop the element loops.
                if (reader.NodeType == XmlNodeType.XmlDeclaration) // skip the xml declaration
                {
                    reader.Read(); // get root node
                }

                // The root element's name matches neither case, so Read steps into its children.
                // For a root with smartclient and upgrade children, each handler leaves the cursor
                // on the next sibling, and the loop ends at the root's end tag.
                while (reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.Name;
                    if (!string.IsNullOrEmpty(name))
                    {
                        if (name.Equals("smartclient", StringComparison.OrdinalIgnoreCase))
                        {
                            ReadSmartClientElement(reader);
                            continue;
                        }
                        if (name.Equals("upgrade", StringComparison.OrdinalIgnoreCase))
                        {
                            ReadUpgrade(reader);
                            continue;
                        }
                    }
                    // no recognized tag
                    reader.Read();
                }
                // Consumes the root's end tag.
                reader.ReadEndElement();
            }
        }

        // Reading the version number and upgrade info (SmartClient)
        private static void ReadSmartClientElement(XmlReader reader)
        {
            // The reader enters on the smartclient start tag. That name is not recognized, so the
            // first pass only steps inside, and the loop then handles version and upgradeinfo
            // until it reaches the closing tag.
            while (reader.NodeType == XmlNodeType.Element)
            {
                string name = reader.Name;
                if (!string.IsNullOrEmpty(name))
                {
                    if (name.Equals("version", StringComparison.OrdinalIgnoreCase))
                    {
                        ReadVersionsAttributes(reader);
                        continue;
                    }
                    if (name.Equals("upgradeinfo", StringComparison.OrdinalIgnoreCase))
                    {
                        ReadUpgradeInfo(reader);
                        continue;
                    }
                }
                // no recognized tag
                reader.Read();
            }
            reader.ReadEndElement();
        }

        // Reading the version number  (SmartClient)
        private static void ReadVersionsAttributes(XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string name = reader.Name;
                    if (name != null)
                    {
                        int i;
                        // A value that fails to parse leaves the field as it was. For example,
                        // major="5" minor="x" revision="2a" sets Major to 5, leaves Minor
                        // unchanged and sets Revision to "2a". Revision and displayname are taken
                        // as raw strings.
                        if (name.Equals("major", StringComparison.OrdinalIgnoreCase) && int.TryParse(reader.Value, out i))
                            _smartClientVersion.Major = i;
                        if (name.Equals("minor", StringComparison.OrdinalIgnoreCase) && int.TryParse(reader.Value, out i))
                            _smartClientVersion.Minor = i;
                        if (name.Equals("revision", StringComparison.OrdinalIgnoreCase))
                            _smartClientVersion.Revision = reader.Value;
                        if (name.Equals("beta", StringComparison.OrdinalIgnoreCase) && int.TryParse(reader.Value, out i))
                            _smartClientVersion.Beta = i;
                        bool b;
                        if (name.Equals("forceupgrade", StringComparison.OrdinalIgnoreCase) && bool.TryParse(reader.Value, out b))
                            _smartClientVersion.ForceUpgrade = b;
                        if (name.Equals("displayname", StringComparison.OrdinalIgnoreCase))
                            _smartClientVersion.DisplayName = reader.Value;
                    }
                }
            }
            // Moves from the last attribute to the node after the element, which assumes version
            // is written as a self-closing tag.
            reader.Read();
        }

        // Reading the upgrade info  (SmartClient)
        private static void ReadUpgradeInfo(XmlReader reader)
        {
            while (reader.NodeType == XmlNodeType.Element)
            {
                string name = reader.Name;
                if (!string.IsNullOrEmpty(name))
                {
                    if (name.Equals("url", StringComparison.OrdinalIgnoreCase))
                    {
                        ReadUrlElement(reader);
                        continue;
                    }
                    if (name.Equals("message", StringComparison.OrdinalIgnoreCase))
                    {
                        _smartClientVersion.UpgradeInfo.Message = StringFromXml(reader);
                        continue;
                    }
                }
                // no recognized tag
                reader.Read();
            }
            reader.ReadEndElement();
        }

        // Reading the upgrade url  (SmartClient)
        private static void ReadUrlElement(XmlReader reader)
        {
            while (reader.NodeType == XmlNodeType.Element)
            {
                string name = reader.Name;
                if (!string.IsNullOrEmpty(name))
                {
                    if (name.Equals("hostname", StringComparison.OrdinalIgnoreCase))
                    {
                        _smartClientVersion.UpgradeInfo.Hostname = StringFromXml(reader);
                        continue;
                    }
                    if (name.Equals("port", StringComparison.OrdinalIgnoreCase))
                    {
                        int i;
                        // StringFromXml has already consumed the port element, so a non-numeric
                        // value just leaves Port unchanged and moves on to the next sibling.
                        if (!int.TryParse(StringFromXml(reader), out i))
                        {
                            continue;
                        }
                        _smartClientVersion.UpgradeInfo.Port = i;
                        continue;
                    }
                    if (name.Equals("path", StringComparison.OrdinalIgnoreCase))
                    {
                        _smartClientVersion.UpgradeInfo.Path = StringFromXml(reader);
                        continue;
                    }
                }
                // no recognized tag
                reader.Read();
            }
            reader.ReadEndElement();
        }

        // Reading the forced upgrade versions  (SmartClient)
        private static void ReadUpgrade(XmlReader reader)
        {
            while (reader.NodeType == XmlNodeType.Element)
            {
                string name = reader.Name;
                if (!string.IsNullOrEmpty(name))
                {
                    // Both element kinds go through one reader, and the element name passed in
                    // becomes the entry's ForceType.
                    if (name.Equals("forcebeloworat", StringComparison.OrdinalIgnoreCase))
                    {
                        ReadVersionAttributes(name, reader);
                        continue;
                    }
                    if (name.Equals("forcespecific", StringComparison.OrdinalIgnoreCase))
                    {
                        ReadVersionAttributes(name, reader);
                        continue;
                    }
                }
                // no recognized tag
                reader.Read();
            }
            reader.ReadEndElement();
        }

        // Reading the version number  (SmartClient)
        private static void ReadVersionAttributes(string elementName, XmlReader reader)
        {
            // Missing or non-numeric major and minor attributes keep the SCVersion's initial
            // values.
            ForceUpgrade force = new ForceUpgrade(elementName);
            force.Version = new SCVersion();

            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string name = reader.Name;
                    if (name != null)
                    {
                        int i;
                        if (name.Equals("major", StringComparison.OrdinalIgnoreCase) && int.TryParse(reader.Value, out i))
                            force.Version.Major = i;
                        if (name.Equals("minor", StringComparison.OrdinalIgnoreCase) && int.TryParse(reader.Value, out i))
                            force.Version.Minor = i;
                        if (name.Equals("revision", StringComparison.OrdinalIgnoreCase))
                            force.Version.Revision = reader.Value;
                    }
                }
            }
            // The entry is added even when the element has no attributes, and duplicate elements
            // produce duplicate entries.
            _smartClientUpgrade.VersionList.Add(force);
            // Like ReadVersionsAttributes, this relies on the element being self-closing to land
            // on the next sibling.
            reader.Read();
        }

        // Reads the value from an element. It will read until the end of the element, so you must be positioned on a start element
        private static string StringFromXml(XmlReader reader)
        {
            string returnString = string.Empty;
            // IsEmptyElement must be read before Read moves the cursor. For example, <message/>
            // takes one Read and returns an empty string.
            bool simpleElement = reader.IsEmptyElement;  // single tag

            reader.Read(); // get value node
            if (!simpleElement)  // if not a single tag - read the value
            {

                if (reader.NodeType == XmlNodeType.Text)
                {
                    returnString = reader.Value;
                    reader.Read(); // End of XmlMode
                }
                // For <message>Hi</message>, the cursor moves to the text "Hi", then to the end
                // tag, and this call moves past it, returning "Hi" with the cursor on the next
                // sibling. For <message></message>, no text node exists, so the result is empty.
                reader.ReadEndElement(); // End of element
            }
            return returnString;
        }
    }
}
