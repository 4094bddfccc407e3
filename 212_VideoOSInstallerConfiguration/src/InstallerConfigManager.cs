/*
 * Turns the installer's XML files into object models with XmlSerializer, always reading through
 * XmlReaders built from one shared settings object. The main path is LoadInstallerConfigFromFile.
 * It first merges prerequisite nodes from an embedded resource into the raw config document and
 * then deserializes the merged text. Next it loads each package's manifest, drops build-format
 * packages whose manifest fails to load, and attaches product data to Microsoft-format
 * prerequisites. The other loaders each read a single file. Parse failures are logged as Critical
 * and rethrown. Some loaders report a missing file as ArgumentException, and others return null
 * instead.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.Installer.ProductConfig;

using VideoOS.Installer.Configuration.Package;
using VideoOS.Installer.Configuration.Description;
using VideoOS.Installer.Configuration.TreckDescriptions;
using VideoOS.Installer.Logging;
using VideoOS.Utilities.Xml;

namespace VideoOS.Installer.Configuration
{
    #region - Data model classes.

    /// <summary>
    /// Holds one key and one value of any types, with no constraints on them; both start at their
    /// type's default until set.
    /// </summary>
    [Serializable]
    public class KeyValueParameters<KeyType, ValueType>
    {
        private KeyType _key;
        private ValueType _value;

        public KeyType Key { get => _key; set => _key = value; }
        public ValueType Value { get => _value; set => _value = value; }
    }

    #endregion

    #region - Internal class static methods -

    public class InstallerConfigManager
    {
        /// <summary>
        /// Joined to the directory passed to LoadTreckDescriptions to form the full path.
        /// </summary>
        private const string _treckDescFilename = "TrackDescriptions.xml";

        /// <summary>
        /// Every XmlReader in this class uses these settings: Ignore skips a DOCTYPE rather than
        /// throwing on it, and a null resolver keeps external entities and schemas from being
        /// fetched.
        /// </summary>
        private static readonly XmlReaderSettings xmlReaderSettings = new XmlReaderSettings()
        {
            DtdProcessing = DtdProcessing.Ignore,
            XmlResolver = null
        };

        /// <summary>
        /// Path.Combine ignores curDir when filename is already rooted; for example, "pkg.xml" with
        /// "C:\inst" becomes "C:\inst\pkg.xml", while "D:\pkg.xml" stays as it is.
        /// </summary>
        public static PackageType LoadPackageFromFile(string filename, string curDir)
        {
            PackageType config = null;

            filename = Path.Combine(curDir, filename);
            XmlSerializer serializer = new XmlSerializer(typeof(PackageType));
            try
            {
                using (TextReader reader = new StreamReader(filename))
                {
                    try
                    {
                        using (XmlReader xmlReader = XmlReader.Create(reader, xmlReaderSettings))
                        {
                            config = (PackageType)serializer.Deserialize(xmlReader);
                        }
                    }
                    catch (InvalidOperationException ioe)
                    {
                        // XmlSerializer reports malformed or mismatched XML as
                        // InvalidOperationException, usually with the real cause as its inner
                        // exception; both handlers log the same way and rethrow the original
                        // exception.
                        LogManager.Write(String.Format("Load of XML file failed: {0}.", ioe.TypeAndMessage()), TraceEventType.Critical);
                        throw;
                    }
                    catch (Exception e)
                    {
                        LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                        throw;
                    }
                }
            }
            catch (FileNotFoundException fnoe)
            {
                LogManager.Write(fnoe.TypeAndMessage(), TraceEventType.Critical);
                // Only a missing file is translated: callers get an ArgumentException whose
                // parameter name is the combined path, and the original exception is only logged.
                // Other I/O errors, such as a missing directory, propagate unchanged.
                throw new ArgumentException("File not found.", filename);
            }

            return config;
        }

        /// <summary>
        /// The filename is opened exactly as given, so a relative path resolves against the
        /// process's current directory, not the assembly folder; parsing is delegated to the
        /// TextReader overload.
        /// </summary>
        public static Product LoadProduct(string filename)
        {
            Product product = null;

            LogManager.Write(String.Format("Loading {0}...", filename), TraceEventType.Information);
            try
            {
                using (TextReader reader = new StreamReader(filename))
                {
                    product = LoadProduct(reader);
                }
            }
            catch (FileNotFoundException fnoe)
            {
                LogManager.Write(fnoe.TypeAndMessage(), TraceEventType.Critical);
                throw new ArgumentException("File not found.", filename);
            }

            return product;
        }

        /// <summary>
        /// XmlReader.Create leaves the passed TextReader open when its own reader is disposed, so
        /// the caller still owns and must dispose the stream.
        /// </summary>
        public static Product LoadProduct(TextReader stream)
        {
            Product product = null;
            XmlSerializer serializer = new XmlSerializer(typeof(Product));
            try
            {
                using (XmlReader reader = XmlReader.Create(stream, xmlReaderSettings))
                {
                    product = (Product)serializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException ioe)
            {
                LogManager.Write(String.Format("Load of XML file failed: {0}.", ioe.TypeAndMessage()), TraceEventType.Critical);
                throw;
            }
            catch (Exception e)
            {
                LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                throw;
            }

            return product;
        }

        /// <summary>
        /// Resolves relative names against the folder of the executing assembly, which can differ
        /// from the process's current directory.
        /// </summary>
        public static InstallerConfig LoadInstallerConfig(string filename, bool is64BitOS)
        {
            string curDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            return LoadInstallerConfigFromFile(filename, curDir, is64BitOS);
        }

        /// <summary>
        /// The order matters: merge global prerequisites, deserialize, load package manifests,
        /// prune failed packages, then load prerequisite data. Pruning relies on the positions
        /// recorded while walking InstallerPackages.
        /// </summary>
        public static InstallerConfig LoadInstallerConfigFromFile(string filename, string curDir, bool is64bitOS)
        {
            XmlSerializer serializer = null;
            InstallerConfig config = null;

            filename = Path.Combine(curDir, filename);
            LogManager.Write(String.Format("Loading {0}...", filename), TraceEventType.Information);
            try
            {
                // Building a serializer reflects over the whole InstallerConfig type graph and can
                // throw if a type cannot be mapped; that error is logged before any file is
                // touched.
                serializer = new XmlSerializer(typeof(InstallerConfig));
            }
            catch (Exception e)
            {
                LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                throw;
            }

            // The serializer reads the merged document's OuterXml, not the file itself, so the
            // file on disk is never changed and it always sees the added InstallerPrerequisite
            // nodes.
            using (TextReader reader = new StringReader(ApplyGlobalPrerequisites(filename).OuterXml))
            {
                try
                {
                    using (XmlReader xmlReader = XmlReader.Create(reader, xmlReaderSettings))
                    {

                        config = (InstallerConfig)serializer.Deserialize(xmlReader);
                    }
                    // Failed positions are only recorded during the loop; the array is rebuilt
                    // afterwards so the recorded indices still match the array being enumerated.
                    var packagesToRemove = new List<int>();
                    int pos = 0;
                    foreach (InstallerPackageType _package in config.InstallerPackages)
                    {
                        // Only build-format manifests are wrapped in a try; a failure here marks
                        // the package for removal instead of aborting the whole load.
                        if (_package.ProductManifest.Format == FormatType.Ms_Build)
                        {
                            string packageToLoad = _package.ProductManifest.Filename;
                            // On a 64-bit OS with a 64-bit manifest file present, that file is
                            // loaded and the Platform labels are swapped (ProductManifest gets
                            // "x64", ProductManifest64 gets "x86"). The loaded data is still
                            // stored on ProductManifest.
                            if (_package.ProductManifest64 != null && is64bitOS)
                            {
                                // The existence check uses the same curDir-combined path that
                                // LoadPackageFromFile will open, so a missing 64-bit file falls
                                // back to the 32-bit one.
                                if (System.IO.File.Exists(Path.Combine(curDir, _package.ProductManifest64.Filename)))
                                {
                                    packageToLoad = _package.ProductManifest64.Filename;
                                    _package.ProductManifest.Platform = "x64";
                                    _package.ProductManifest64.Platform = "x86";
                                    LogManager.Write(String.Format("Loading 64 bit version of the package {0}", packageToLoad));
                                }
                                else
                                    LogManager.Write(String.Format("64 bit file '{0}' was not found so attempt to read 32 bit version of this file '{1}'", _package.ProductManifest64.Filename, packageToLoad), TraceEventType.Warning);
                            }
                            try
                            {
                                _package.ProductManifest.ManifestData = LoadPackageFromFile(packageToLoad, curDir);
                            }
                            catch (Exception)
                            {
                                LogManager.Write(String.Format("Could not load package {0}.", _package.ProductManifest.Filename), TraceEventType.Critical);
                                // Indices are added in ascending order, which the offset
                                // arithmetic in the removal loop depends on.
                                packagesToRemove.Add(pos);
                            }
                        }
                        if (_package.ProductManifest.Format == FormatType.Microsoft)
                        {
                            // This filename is not combined with curDir, and the call sits outside
                            // the inner try, so a failed Microsoft-format manifest falls to the
                            // outer handlers and aborts the whole configuration load.
                            _package.ProductManifest.ManifestData = LoadProduct(_package.ProductManifest.Filename);
                        }
                        // Incremented for every package, whatever its format, so pos always equals
                        // the array index.
                        pos++;
                    }
                    // Each removal shortens the array by one, shifting later entries left; for
                    // example, removing original indices 1 and 3 from five packages removes index
                    // 1 first, then index 3 - 1 = 2 in the four-item array, which is the original
                    // index 3.
                    int ofsDelete = 0;

                    foreach (int _arrayPos in packagesToRemove)
                    {
                        int pos_package = _arrayPos - ofsDelete;
                        var id = config.InstallerPackages[pos_package].ID;

                        // Copies the elements before the removed slot, then those after it; for a
                        // length of 4 and pos_package 2, items 0 and 1 stay put and item 3 moves
                        // to slot 2 (count 4 - 2 - 1 = 1).
                        InstallerPackageType[] _newarray = new InstallerPackageType[config.InstallerPackages.Length - 1];

                        if (pos_package > 0) Array.Copy(config.InstallerPackages, 0, _newarray, 0, pos_package);
                        if (pos_package < config.InstallerPackages.Length - 1)
                            Array.Copy(config.InstallerPackages, pos_package + 1, _newarray, pos_package, config.InstallerPackages.Length - pos_package - 1);

                        config.InstallerPackages = _newarray;
                        //Now find same package in the sequencer and delete that
                        int seqPos = 0;
                        var found = false;

                        foreach (PackageRefType _package in config.InstallExecuteSequence)
                        {
                            if (_package.ID == id)
                            {
                                // pos_package is reused here to hold the index within
                                // InstallExecuteSequence instead of InstallerPackages.
                                pos_package = seqPos;
                                found = true;
                                break;
                            }
                            seqPos++;
                        }
                        if (found)
                        {
                            PackageRefType[] _newarray2 = new PackageRefType[config.InstallExecuteSequence.Length - 1];

                            if (pos_package > 0) Array.Copy(config.InstallExecuteSequence, 0, _newarray2, 0, pos_package);
                            if (pos_package < config.InstallExecuteSequence.Length - 1)
                                Array.Copy(config.InstallExecuteSequence, pos_package + 1, _newarray2, pos_package, config.InstallExecuteSequence.Length - pos_package - 1);

                            config.InstallExecuteSequence = _newarray2;
                            LogManager.Write(String.Format("Package with ID {0} was removed from the installer sequencer because it was not loaded", id));
                        }
                        // Counts every package removed from InstallerPackages, whether or not a
                        // sequence entry was found, because the offset only tracks that array.
                        ofsDelete++;
                    }

                    // Runs after pruning; errors inside are logged per prerequisite and swallowed,
                    // so they never fail the configuration load.
                    LoadInstallerPrerequisiteXml(config, curDir);

                    LogManager.Write("XML file loaded.");
                }
                catch (InvalidOperationException ioe)
                {
                    LogManager.Write(String.Format("Load of XML file failed: {0}.", ioe.TypeAndMessage()), TraceEventType.Critical);
                    throw;
                }
                catch (Exception e)
                {
                    LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                    throw;
                }
            }

            return config;
        }

        /// <summary>
        /// The embedded global prerequisites are loaded before the config file, and the returned
        /// document is the in-memory config with the global nodes appended.
        /// </summary>
        internal static XmlDocument ApplyGlobalPrerequisites(string filename)
        {
            var globalPrereqDoc = LoadGlobalPrerequisites();
            var installerConfigDoc = LoadInstallerConfig(filename);

            ImportGlobalPrerequisitesIntoInstallerConfig(globalPrereqDoc, installerConfigDoc);

            return installerConfigDoc;
        }

        /// <summary>
        /// Deep-copies every urn:calbevia-systems InstallerPrerequisite found anywhere in the
        /// global document. The copies are appended after any prerequisites the config already has,
        /// with no duplicate check.
        /// </summary>
        private static void ImportGlobalPrerequisitesIntoInstallerConfig(XmlDocument globalPrerequisitesdoc, XmlDocument installerConfigdoc)
        {
            try
            {
                // Built on the global document's NameTable because that document is the one
                // queried by SelectNodes below.
                XmlNamespaceManager ns = new XmlNamespaceManager(globalPrerequisitesdoc.NameTable);
                // The prefix matches the built-in nodes in the urn:calbevia-systems namespace.
                // The container element is looked up and created without a namespace.
                ns.AddNamespace("ab", "urn:calbevia-systems");

                var prereqNodes = globalPrerequisitesdoc.SelectNodes("//ab:InstallerPrerequisite", ns);
                foreach (XmlNode node in prereqNodes)
                {
                    // A node belongs to one XmlDocument and cannot be appended to another, so it
                    // is imported first; true copies all its descendants.
                    var prereqNode = installerConfigdoc.ImportNode(node, true);
                    // The indexer returns the first child element with that name, so the container
                    // is created only on the first iteration and reused afterwards.
                    if (installerConfigdoc.DocumentElement["InstallerPrerequisites"] == null)
                    {
                        var installerPrereqs = installerConfigdoc.CreateElement("InstallerPrerequisites");
                        installerConfigdoc.DocumentElement.AppendChild(installerPrereqs);
                    }
                    installerConfigdoc.DocumentElement["InstallerPrerequisites"].AppendChild(prereqNode);
                }
            }
            catch (Exception e)
            {
                LogManager.Write(String.Format("Import of global prerequisites failed {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                throw;
            }
        }

        /// <summary>
        /// Shares its name with the public loader but takes only a path and returns the raw
        /// XmlDocument; failures are logged and rethrown.
        /// </summary>
        private static XmlDocument LoadInstallerConfig(string filename)
        {
            try
            {
                return SafeXmlDocument.Load(filename);
            }
            catch (Exception e)
            {
                LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                throw;
            }
        }

        private static XmlDocument LoadGlobalPrerequisites()
        {
            try
            {
                var assem = Assembly.GetExecutingAssembly();
                XmlDocument doc = new XmlDocument();
                // This resource name must match the embedded file's namespace-qualified name
                // exactly; the XmlDocument created above is replaced by the loaded one.
                using (Stream stream = assem.GetManifestResourceStream("VideoOS.Installer.Configuration.GlobalPrerequisites.GlobalPrerequisites.xml"))
                {
                    doc = SafeXmlDocument.LoadStream(stream);
                }
                return doc;
            }
            catch (Exception e)
            {
                LogManager.Write(String.Format("Load of global prerequisites failed {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                throw;
            }
        }

        /// <summary>
        /// The StreamReader is opened outside the try, so a missing or unreadable file throws
        /// without being logged here and without the ArgumentException translation used by other
        /// loaders.
        /// </summary>
        public static Descriptions LoadTreckDescriptions(string dirName)
        {
            XmlSerializer serializer = null;
            Descriptions result = null;

            string filename = Path.Combine(dirName, _treckDescFilename);
            LogManager.Write(String.Format("Loading {0}...", filename), TraceEventType.Information);
            try
            {
                serializer = new XmlSerializer(typeof(Descriptions));
            }
            catch (Exception e)
            {
                LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                throw;
            }

            using (TextReader reader = new StreamReader(filename))
            {
                try
                {
                    using (XmlReader xmlReader = XmlReader.Create(reader, xmlReaderSettings))
                    {
                        result = (Descriptions)serializer.Deserialize(xmlReader);
                    }
                }
                catch (InvalidOperationException ioe)
                {
                    LogManager.Write(String.Format("Load of XML file failed: {0}.", ioe.TypeAndMessage()), TraceEventType.Critical);
                    throw;
                }
                catch (Exception e)
                {
                    LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves the file against the executing assembly's folder and reuses
        /// LoadPackageFromFile, including its missing-file translation.
        /// </summary>
        public static PackageType LoadPackage(string fileName)
        {
            string curDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            return LoadPackageFromFile(fileName, curDir);
        }

        /// <summary>
        /// Walk the package and make sure to populate the Microsoft Manifest class
        /// if needed.
        /// </summary>
        private static void LoadInstallerPrerequisiteXml(InstallerConfig installerConfig, string curDir)
        {
            // Both the collection and its inner array can be null when the XML has no
            // prerequisites, so either one skips the walk.
            if (installerConfig.InstallerPrerequisites != null && installerConfig.InstallerPrerequisites.InstallerPrerequisite != null)
            {
                foreach (var prerequisite in installerConfig.InstallerPrerequisites.InstallerPrerequisite)
                {
                    // Only prerequisites with complete info and a Microsoft-format manifest get
                    // product data; all others are left untouched.
                    if (prerequisite.PrerequisiteInfo != null
                        && prerequisite.PrerequisiteInfo.ProductManifest != null
                        && prerequisite.PrerequisiteInfo.ProductManifest.Format == FormatType.Microsoft)
                    {
                        try
                        {
                            prerequisite.PrerequisiteInfo.ProductManifest.PrerequisitData =
                                LoadPrerequisiteData(curDir, prerequisite);
                        }
                        catch (Exception x)
                        {
                            // A failed load leaves PrerequisitData unchanged and moves on to the
                            // next prerequisite.
                            LogManager.Write(x);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A non-empty InstallationFolder selects a file on disk, so "C:\inst", "Pre" and "p.xml"
        /// give "C:\inst\Pre\p.xml". Otherwise the product is read from an embedded resource whose
        /// name is the prefix, folder name and filename joined with dots.
        /// </summary>
        private static Product LoadPrerequisiteData(string curDir, InstallerPrerequisiteCollectionType prerequisite)
        {
            if (!string.IsNullOrEmpty(prerequisite.PrerequisiteInfo.InstallationFolder))
                return InstallerConfigManager.LoadProduct(Path.Combine(curDir, prerequisite.PrerequisiteInfo.InstallationFolder, prerequisite.PrerequisiteInfo.ProductManifest.Filename));

            string resourceName = $"VideoOS.Installer.Configuration.GlobalPrerequisites.{prerequisite.PrerequisiteInfo.ManifestResourceFolderName}.{prerequisite.PrerequisiteInfo.ProductManifest.Filename}";

            // GetManifestResourceStream returns null when no resource has that name, and the
            // StreamReader constructor then throws; the caller catches and logs it.
            using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                using (TextReader reader = new StreamReader(stream))
                    return InstallerConfigManager.LoadProduct(reader);
            }
        }

        /// <summary>
        /// Resolves against the assembly folder; as in LoadTreckDescriptions, the file is opened
        /// outside the try, so open errors propagate without being logged here.
        /// </summary>
        public static PackageConfig LoadDescription(string filename)
        {
            PackageConfig config = null;

            filename = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), filename);
            XmlSerializer serializer = new XmlSerializer(typeof(PackageConfig));

            LogManager.Write(String.Format("Loading {0}...", filename), TraceEventType.Information);
            using (TextReader reader = new StreamReader(filename))
            {
                try
                {
                    using (XmlReader xmlReader = XmlReader.Create(reader, xmlReaderSettings))
                    {
                        config = (PackageConfig)serializer.Deserialize(xmlReader);
                    }
                }
                catch (InvalidOperationException ioe)
                {
                    LogManager.Write(String.Format("Load of XML file failed: {0}.", ioe.TypeAndMessage()), TraceEventType.Critical);
                    throw;
                }
                catch (Exception e)
                {
                    LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                    throw;
                }
            }

            return config;
        }

        public bool CheckConfiguration(InstallerConfig installerConfig)
        {
            return false;
        }

        /// <summary>
        /// The path is used as given. A missing file is not an error here: the method returns null,
        /// so callers must check the result.
        /// </summary>
        public static InstallInfo LoadInstallInfo(string filename)
        {
            XmlSerializer serializer = null;
            InstallInfo installInfo = null;

            LogManager.Write(String.Format("Loading {0}...", filename), TraceEventType.Information);
            try
            {
                // The serializer is built before the existence check, so a mapping error in
                // InstallInfo surfaces even when no file exists.
                serializer = new XmlSerializer(typeof(InstallInfo));
            }
            catch (Exception e)
            {
                LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                throw;
            }

            if (File.Exists(filename))
            {
                using (TextReader reader = new StreamReader(filename))
                {
                    try
                    {
                        using (XmlReader xmlReader = XmlReader.Create(reader, xmlReaderSettings))
                        {
                            installInfo = (InstallInfo)serializer.Deserialize(xmlReader);
                        }
                        LogManager.Write("InstallInfo.xml was loaded");
                    }
                    catch (InvalidOperationException ioe)
                    {
                        LogManager.Write(String.Format("Load of XML file failed: {0}.", ioe.TypeAndMessage()), TraceEventType.Critical);
                        throw;
                    }
                    catch (Exception e)
                    {
                        LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                        throw;
                    }
                }
            }

            return installInfo;
        }

        /// <summary>
        /// The name is resolved against the assembly folder and the file is opened read-only; a
        /// missing file yields null rather than an exception.
        /// </summary>
        public static Core.Arguments.Interfaces.IArgumentCollection LoadCommandLineArguments(string filename)
        {
            Core.Arguments.Interfaces.IArgumentCollection config = null;

            filename = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), filename);
            if (File.Exists(filename))
            {
                LogManager.Write(String.Format("Loading {0}...", filename), TraceEventType.Information);
                using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    try
                    {
                        config = Core.Arguments.ArgumentsInterpreter.CreateArgumentsFromXmlStream(stream);
                    }
                    catch (InvalidOperationException ioe)
                    {
                        LogManager.Write(String.Format("Load of XML file failed: {0}.", ioe.TypeAndMessage()), TraceEventType.Critical);
                        throw;
                    }
                    catch (Exception e)
                    {
                        LogManager.Write(String.Format("Load of XML file failed: {0}.", e.TypeAndMessage()), TraceEventType.Critical);
                        throw;
                    }
                }
            }
            return config;
        }
    }
    #endregion

}
