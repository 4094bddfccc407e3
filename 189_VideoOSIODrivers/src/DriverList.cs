/*
 * Builds an in-memory catalogue of hardware drivers by scanning four sources in a fixed order:
 * managed XML definitions, interop assemblies, native driver DLLs and plugin drivers. Refresh
 * clears the list and reruns every scan, and the lookup methods then search the list under a lock
 * on it. The interop scan must run before the native scan, because each native definition takes
 * its assembly and class names from the interop types recorded there. Native definitions are
 * cached in a gzip-compressed XML file keyed by a SHA-512 hash of the native folder listing, so an
 * unchanged folder is read back without querying the device discovery component. Plugin drivers
 * also add their schemes to DriverSchemes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.IO.Drivers.Discovery;
using VideoOS.IO.Drivers.DriverFrameworkShared;
using VideoOS.Utilities.Reflection;
using VideoOS.Diagnostics;
using VideoOS.Diagnostics.Logging;
using DllScanner = VideoOS.Utilities.Reflection.DllScanner;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Driver references are only added during Refresh, in scan order, and every lookup returns the
    /// first match. So an earlier source wins over a later one whenever both answer to the same id,
    /// number or product.
    /// </summary>
    public class DriverList : IDriverList
    {
        /// <summary>
        /// Static, so every instance writes to the same named logger.
        /// </summary>
        private static ILog Logger = LogManager.GetLogger("VideoOS.IO.Drivers.DriverScan");

        /// <summary>
        /// Also serves as the lock object for every read and write of the list; AddToReferenceList
        /// and the lookups it calls take this lock again on the same thread, which Monitor locks
        /// allow.
        /// </summary>
        private readonly List<DriverReference> driverReferenceList = new List<DriverReference>();
        /// <summary>
        /// Filled only by the plugin scan, with one Scheme per scheme entry of each plugin driver
        /// that was added.
        /// </summary>
        private readonly Schemes driverSchemes = new Schemes();
        /// <summary>
        /// Name of the type definition in the plugin template whose enumeration InsertProductId
        /// replaces with the plugin's supported products.
        /// </summary>
        private const string ProductIDType = "ProductIDType";
        /// <summary>
        /// Scanned for top-level *.xml definitions and for interop assemblies; also the base for
        /// relative assembly file names and for the plugin template file.
        /// </summary>
        private readonly string driversFolder;
        /// <summary>
        /// Hashed to key the native cache; a null value makes the native scan throw and ends the
        /// refresh there.
        /// </summary>
        private readonly string nativeDriversFolder;
        /// <summary>
        /// Root under which the native driver cache folder and file are created.
        /// </summary>
        private readonly string tempDataFolder;
        /// <summary>
        /// Passed to DeviceDiscovery when the native driver list has to be rebuilt.
        /// </summary>
        private readonly string discoveryCacheFolder;
        /// <summary>
        /// Folder handed to the driver framework proxy to list plugin drivers; if it doesn't exist
        /// the plugin scan does nothing.
        /// </summary>
        private readonly string drarivelDriversFolder;

        public string DriversFolder
        {
            get { return driversFolder; }
        }

        public string DRARIVELDriversFolder
        {
            get { return drarivelDriversFolder; }
        }

        /// <summary>
        /// Replaced by a fresh instance on every clear, filled by HandleScannedClass, and read by
        /// AddToReferenceList and GetAttachmentDecoderActivationInformation.
        /// </summary>
        private InteropDriverTypeInfo interopTypeInfo = new InteropDriverTypeInfo();

        /// <summary>
        /// Only stores the folders; nothing is scanned until Refresh is called, so the lists are
        /// empty before that.
        /// </summary>
        public DriverList(string driversFolder, string nativeDriversFolder, string tempDataFolder, string discoveryCacheFolder, string drarivelDriversFolder)
        {
            this.driversFolder = driversFolder;
            this.nativeDriversFolder = nativeDriversFolder;
            this.tempDataFolder = tempDataFolder;
            this.discoveryCacheFolder = discoveryCacheFolder;
            this.drarivelDriversFolder = drarivelDriversFolder;
        }

        /// <summary>
        /// Returns an array copied under the lock, so a caller can enumerate it while a later
        /// refresh clears and refills the list.
        /// </summary>
        public IEnumerable<IDriverReference> DriverReferences
        {
            get
            {
                lock (driverReferenceList)
                {
                    return driverReferenceList.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns the live collection rather than a copy.
        /// </summary>
        public Schemes DriverSchemes => driverSchemes;

        /// <summary>
        /// The refresh as a whole is not done under one lock; each clear and each add locks on its
        /// own, so a reader during a refresh can see an empty or partly refilled list.
        /// </summary>
        public void Refresh()
        {
            SearchAllDrivers();
        }

        /// <summary>
        /// Linear search over every product id of every driver using ordinal string equality;
        /// returns the first match in scan order, or null when no driver claims the id.
        /// </summary>
        public DriverReference GetByProductId(string productId)
        {
            lock (driverReferenceList)
            {
                foreach (var driverReference in driverReferenceList)
                {
                    foreach (var supportedProductId in driverReference.SupportedProductIds)
                    {
                        if (supportedProductId == productId) 
                        {
                            return driverReference;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Compares each IDHardwareDriver with the given id; returns the first match or null.
        /// </summary>
        public IDriverReference GetByDriverId(Guid driverId)
        {
            lock (driverReferenceList)
            {
                foreach (var driverReference in driverReferenceList)
                {
                    if (driverReference.IDHardwareDriver == driverId) 
                    {
                        return driverReference;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first driver with this number, or null. Numbers can repeat, since
        /// BuildDriverNumber gives every plugin driver either 30005 or 50000.
        /// </summary>
        public IDriverReference GetByDriverNumber(int driverNumber)
        {
            lock (driverReferenceList)
            {
                foreach (var driverReference in driverReferenceList)
                {
                    if (driverReference.Number == driverNumber)
                    {
                        return driverReference;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null until the interop scan has seen a type carrying the attachment decoder
        /// attribute; the activation tag is always empty here.
        /// </summary>
        public DriverActivationInformation GetAttachmentDecoderActivationInformation()
        {
            if (interopTypeInfo?.AttachmentDecoderType == null) return null;
            return new DriverActivationInformation(
                InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.AttachmentDecoderType),
                InteropDriverTypeInfo.GetClassName(interopTypeInfo.AttachmentDecoderType),
                string.Empty);
        }

        /// <summary>
        /// The number depends only on whether the verifier matches the GUID: a matching id gives
        /// 30005 and every other id gives 50000.
        /// </summary>
        public static int BuildDriverNumber(Guid driverId)
        {
            if (new VideoOS.Common.Integration.Drivers.Calvavel.CalvavelIdVerifier().IsMatchingGuid(driverId))
                return 30005;

            return 50000;
        }


        /// <summary>
        /// The order matters: the clear resets the interop types, the interop scan must fill them
        /// before native definitions are rewritten, and an exception thrown by the native scan ends
        /// the refresh before plugin drivers are searched.
        /// </summary>
        private void SearchAllDrivers()
        {
            Logger.LogInfo("Start scanning for drivers");
            ClearDriverList();
            SearchManagedDrivers();
            SearchInteropDrivers();
            SearchNativeDrivers();
            SearchPluginDrivers();
            Logger.LogInfo("Finished scanning for drivers");
        }

        /// <summary>
        /// Drops all references and interop types; DriverSchemes is cleared separately, by the
        /// plugin scan.
        /// </summary>
        private void ClearDriverList()
        {
            lock (driverReferenceList)
            {
                driverReferenceList.Clear();
            }
            // A fresh instance means the native rewrite only ever uses types found by the interop
            // scan of this refresh.
            interopTypeInfo = new InteropDriverTypeInfo();
        }

        /// <summary>
        /// Writes a marker string and the recursive folder listing into memory, then hashes it with
        /// SHA-512 to a 64-byte value. Adding, removing, resizing or touching any non-.ini file
        /// anywhere below the folder changes the hash. A folder that doesn't exist makes
        /// DirectoryInfo throw.
        /// </summary>
        private static byte[] GetFolderHash(string directoryPath)
        {
            // Specific stream size to avoid unnecessary re-allocation
            using (var dataStream = new MemoryStream(32768))
            {
                using (var dataStreamWriter = new BinaryWriter(dataStream))
                {
                    // Write a version number to be able to invalidate the cache without changing files.
                    // When the cache format changes, this must be changed as well.
                    dataStreamWriter.Write("v5");
                    AddContent(directoryPath, dataStreamWriter);
                    dataStreamWriter.Flush();

                    // The writer leaves the position at the end of the stream; without rewinding,
                    // the hash would be computed over zero bytes.
                    dataStream.Seek(0, SeekOrigin.Begin);
                    using (var hashAlgorithm = SHA512.Create())
                    {   
                        return hashAlgorithm.ComputeHash(dataStream);
                    }
                }
            }
        }

        /// <summary>
        /// Subfolders are written first, each sorted by full name, then this folder's full path,
        /// then its files sorted by name as name, length and UTC write ticks. The sorting keeps the
        /// bytes independent of enumeration order, and because full paths are written, moving the
        /// folder also changes the hash.
        /// </summary>
        private static void AddContent(string directoryPath, BinaryWriter writer)
        {
            var dirInfo = new DirectoryInfo(directoryPath);
            foreach (var subDirInfo in dirInfo.GetDirectories().OrderBy(d => d.FullName))
            {
                AddContent(subDirInfo.FullName, writer);
            }
            writer.Write(dirInfo.FullName);
            // Files ending in .ini, in any letter case, are left out, so changing them never
            // changes the hash.
            foreach (var file in dirInfo.GetFiles().Where(f => !f.Extension.Equals(".ini", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f.Name))
            {
                writer.Write(file.Name);
                writer.Write(file.Length);
                writer.Write(file.LastWriteTimeUtc.Ticks);
            }
        }

        /// <summary>
        /// Keeps InstalledDriver records in tempDataFolder/NativeDrivers/_cache as gzip-compressed
        /// XML under a root element named after this class that carries the base64 hash. A read
        /// yields records only when that hash equals the one given to the constructor.
        /// </summary>
        private sealed class DriverXmlCache
        {
            private const string HASH_ATTRIBUTE_NAME = "Hash";

            private readonly string tempDataFolder;

            private readonly string nativeDriversCachePath;
            private readonly string cacheFilePath;
            private readonly byte[] currentHash;

            public DriverXmlCache(string tempDataFolder, byte[] currentHash)
            {
                this.tempDataFolder = tempDataFolder;
                this.currentHash = currentHash;

                nativeDriversCachePath = Path.Combine(this.tempDataFolder, "NativeDrivers");
                cacheFilePath = Path.Combine(nativeDriversCachePath, "_cache");
            }

            /// <summary>
            /// An iterator, so the file is opened only when enumeration starts; a missing file
            /// yields nothing, and a corrupt file throws while the caller is enumerating.
            /// </summary>
            public IEnumerable<InstalledDriver> ReadDrivers()
            {
                if (!File.Exists(cacheFilePath))
                {
                    yield break;
                }

                using (var fileStream = new FileStream(cacheFilePath, FileMode.Open, FileAccess.Read))
                using (var gzipStream = new System.IO.Compression.GZipStream(fileStream, System.IO.Compression.CompressionMode.Decompress))
                using (var xmlReader = new XmlTextReader(gzipStream))
                {
                    // With no resolver, external DTDs or entities in the file are never fetched.
                    xmlReader.XmlResolver = null;
                    var installedDriverSerializer = new XmlSerializer(typeof(InstalledDriver));
                    var xmlSerializerNamespaces = new XmlSerializerNamespaces();
                    xmlSerializerNamespaces.Add(string.Empty, string.Empty);

                    byte[] cachedHash = null;
                    while (!xmlReader.EOF)
                    {
                        var readerNeedsStepping = true;
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            // The root is matched by this class's name, the same name WriteDrivers
                            // writes; if the class were renamed, older files would no longer match
                            // and would yield nothing.
                            if (xmlReader.LocalName == typeof(DriverXmlCache).Name)
                            {
                                if (xmlReader.HasAttributes)
                                {
                                    var hashValue = xmlReader.GetAttribute(HASH_ATTRIBUTE_NAME);
                                    if (!string.IsNullOrEmpty(hashValue))
                                    {
                                        cachedHash = Convert.FromBase64String(hashValue);
                                        // A different hash stops the read before any record is
                                        // yielded, which the caller treats as an unused cache.
                                        if (!currentHash.SequenceEqual(cachedHash))
                                            break;
                                    }
                                }
                            }
                            else if (xmlReader.LocalName == typeof(InstalledDriver).Name)
                            {
                                // ReadOuterXml returns the whole element and already moves the
                                // reader past it, so the step at the loop's end is skipped for
                                // this pass.
                                var innerXmlReader = new StringReader(xmlReader.ReadOuterXml());
                                var driver = installedDriverSerializer.Deserialize(innerXmlReader) as InstalledDriver;
                                readerNeedsStepping = false;
                                yield return driver;
                            }
                        }

                        // Stops at the end of the file, or as soon as the reader is inside the
                        // root without having found a hash, so a file lacking the Hash attribute
                        // yields no records.
                        if ((readerNeedsStepping && !xmlReader.Read()) || ((xmlReader.Depth > 0) && (cachedHash == null)))
                        {
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Records are serialized one by one as the sequence is enumerated. Because the caller
            /// passes a lazy Select, enumerating it here is what fetches each native definition and
            /// adds it to the driver list.
            /// </summary>
            public void WriteDrivers(IEnumerable<InstalledDriver> drivers)
            {
                // The whole NativeDrivers folder is deleted, not only the cache file, and then
                // created again just below.
                ClearCache();

                Directory.CreateDirectory(Path.GetDirectoryName(cacheFilePath));

                using (var fileStream = new FileStream(cacheFilePath, FileMode.Create, FileAccess.Write))
                using (var gzipStream = new System.IO.Compression.GZipStream(fileStream, System.IO.Compression.CompressionMode.Compress))
                using (var xmlWriter = new XmlTextWriter(gzipStream, Encoding.UTF8))
                {
                    var installedDriverSerializer = new XmlSerializer(typeof(InstalledDriver));
                    var xmlSerializerNamespaces = new XmlSerializerNamespaces();
                    xmlSerializerNamespaces.Add(string.Empty, string.Empty);

                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement(typeof(DriverXmlCache).Name);
                    xmlWriter.WriteAttributeString(HASH_ATTRIBUTE_NAME, Convert.ToBase64String(currentHash));

                    foreach (var driver in drivers)
                    {
                        installedDriverSerializer.Serialize(xmlWriter, driver);
                    }

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
            }

            /// <summary>
            /// Failures are ignored, for example when the folder does not exist yet on a first run;
            /// out-of-memory is still rethrown.
            /// </summary>
            private void ClearCache()
            {
                try
                {
                    Directory.Delete(nativeDriversCachePath, true);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Tries the cache first and falls back to asking device discovery for the installed DLLs.
        /// On the fallback path each definition is fetched and added while the new cache file is
        /// being written. The interop types must already be known, since every added definition
        /// points at them.
        /// </summary>
        private void SearchNativeDrivers()
        {
            if (nativeDriversFolder == null)
            {
                throw new InvalidOperationException("The 'NativeDriversFolder' property should be initialized before searching for drivers");
            }

            var scanWatch = new Stopwatch();
            scanWatch.Start();

            Logger.LogInfo("Start scanning for native drivers in '{0}'", nativeDriversFolder);

            // The same hash is used to check the existing cache and is stamped on a rewritten one.
            var currentHash = GetFolderHash(nativeDriversFolder);
            Logger.LogInfo("Folder hash is '{0}'", Convert.ToBase64String(currentHash));

            var cacheWasUsed = false;

            var cache = new DriverXmlCache(tempDataFolder, currentHash);
            try
            {
                // Cached records are added without loading any DLL; each path is built from
                // DeviceDiscovery.NativeDriverPath and the stored DLL name.
                foreach (var driver in cache.ReadDrivers().Deferred())
                {
                    // An empty CachedXml marks a DLL whose definition could not be fetched when
                    // the cache was written; it is skipped rather than retried.
                    if (string.IsNullOrEmpty(driver.CachedXml))
                    {
                        continue;
                    }

                    AddToReferenceList(Path.Combine(DeviceDiscovery.NativeDriverPath, driver.DllName), driver.CachedXml, driver.Number, driver.Name, driver.GroupName);
                    // Set only after a record with XML was added, so a matching cache whose
                    // records all lack XML still triggers a rebuild.
                    cacheWasUsed = true;
                }
            }
            catch
            {
                // Any failure while reading, such as a damaged gzip stream or bad XML, is treated
                // as no usable cache and leads to a rebuild.
                cacheWasUsed = false;
            }

            if (!cacheWasUsed)
            {
                // A null result means device discovery returned no list; then no native drivers
                // are added and the existing cache file is left in place.
                var installedDrivers = BuildDDCCDriverList();
                if (installedDrivers != null)
                using (var nativeDriverInfo = new NativeDriverInfo())
                {
                    cache.WriteDrivers(
                        installedDrivers.Items.Select(driver =>
                        new InstalledDriver
                        {
                            DllName = driver.DllName,
                            GroupName = driver.GroupName,
                            Name = driver.Name,
                            Number = driver.Number,
                            CachedXml = FetchAndAddToReferenceList(
                            Path.Combine(DeviceDiscovery.NativeDriverPath, driver.DllName),
                            driver.Number,
                            driver.Name,
                            driver.GroupName,
                            nativeDriverInfo)
                        }));
                }
            }
            scanWatch.Stop();
            Logger.LogInfo("Finished scanning for native drivers. Operation lasted {0:t}.", scanWatch.Elapsed);
        }

        /// <summary>
        /// A false result from QueryDrivers is only logged, while an exception is logged and
        /// rethrown, which ends the whole refresh. On success, group names are normalised and names
        /// adjusted before the list is returned.
        /// </summary>
        private InstalledDrivers BuildDDCCDriverList()
        {
            InstalledDrivers driverList = null;
            try
            {
                Logger.LogInfo("Get DDCC xml from dll");

                using (DeviceDiscovery deviceDiscovery = new DeviceDiscovery(discoveryCacheFolder))
                {
                    deviceDiscovery.Logger = Logger;
                    deviceDiscovery.Initialize();

                    if (!deviceDiscovery.QueryDrivers(out driverList))
                    {
                        Logger.LogError("The device discovery component failed to return the list of available drivers");
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("Failed to get DDCC xml from dll. Error: {0}", ex);
                throw;
            }

            // If QueryDrivers returns false, driverList may still be null here; null is returned
            // so the native scan adds no drivers from this pass.
            if (driverList == null)
            {
                return null;
            }

            foreach (var driver in driverList.Items)
            {
                // UpdateGroupNameInName reads the group's Length, so a null group must become
                // empty first.
                if (driver.GroupName == null)
                {
                    driver.GroupName = string.Empty;
                }
                driver.Name = UpdateGroupNameInName(driver.Name, driver.GroupName);
            }

            return driverList;
        }

        /// <summary>
        /// If the name starts with the group name, ignoring case, that prefix is replaced by the
        /// group's own spelling. For example, name "abc X1" with group "ABC" gives "ABC X1". An
        /// empty group or a name without the prefix is returned unchanged.
        /// </summary>
        private static string UpdateGroupNameInName(string name, string groupName)
        {
            if (groupName.Length == 0)
            {
                return name;
            }

            if (name.StartsWith(groupName, StringComparison.OrdinalIgnoreCase))
            {
                return groupName + name.Substring(groupName.Length);
            }

            return name;
        }

        /// <summary>
        /// Returns the text that goes into the cache. If the DLL cannot give its definition, the
        /// error is logged and an empty string is returned, so the cache remembers the failure.
        /// Otherwise the stripped XML is added to the list and returned even if adding it failed,
        /// so later cached reads go through AddToReferenceList with exactly the same text.
        /// </summary>
        private string FetchAndAddToReferenceList(string driverPath, int driverNumber, string driverName, string driverGroup, NativeDriverInfo nativeDriverInfo)
        {
            Logger.LogInfo("  Examine driver dll file. Dll file: {0}", Path.GetFileName(driverPath));

            string xmlDefinitionText = null;
            try
            {
                Logger.LogInfo("    Get xml from driver: {0}", Path.GetFileName(driverPath));
                xmlDefinitionText = nativeDriverInfo.GetDefinitionXml(driverPath);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogInfo("    Failed to get definition xml from dll. Dll file: {0}; Error: {1}", Path.GetFileName(driverPath), e.Message);
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug("Exception: {0}", e);
                }
                return string.Empty;
            }

            xmlDefinitionText = DefinitionUtility.RemoveContentForDriverReference(xmlDefinitionText);
            AddToReferenceList(driverPath, xmlDefinitionText, driverNumber, driverName, driverGroup);
            return xmlDefinitionText;
        }

        /// <summary>
        /// Rewrites the definition so the hardware driver, autodetect, event parsers and devices
        /// all name the interop types from this refresh, with the native DLL path as tag. It then
        /// applies OEM naming, checks for duplicates and adds the reference. Any failure is logged
        /// as a warning and that driver is left out. Where no interop type was found, the assembly
        /// and class names become empty strings.
        /// </summary>
        private void AddToReferenceList(string driverPath, string xml, int driverNumber, string driverName, string driverGroup)
        {
            try
            {
                var mainDefinition = MainDefinition.LoadXml(xml);
                var hardwareDefinition = mainDefinition.HardwareDefinition.Base;
                if (hardwareDefinition.implementation == null)
                    hardwareDefinition.implementation = new implementationType();
                hardwareDefinition.implementation.assemblyfilename = InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.HardwareDriverType);
                hardwareDefinition.implementation.assemblyclassname = InteropDriverTypeInfo.GetClassName(interopTypeInfo.HardwareDriverType);
                hardwareDefinition.implementation.tag = driverPath;

                // Autodetect is rewritten only when the definition declares it.
                if (hardwareDefinition.autodetect != null)
                {
                    if (hardwareDefinition.autodetect.implementation == null)
                        hardwareDefinition.autodetect.implementation = new implementationType();
                    hardwareDefinition.autodetect.implementation.assemblyfilename = InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.HardwareAutoDetectType);
                    hardwareDefinition.autodetect.implementation.assemblyclassname = InteropDriverTypeInfo.GetClassName(interopTypeInfo.HardwareAutoDetectType);
                    hardwareDefinition.autodetect.implementation.tag = driverPath;
                }

                if (hardwareDefinition.eventparsers != null)
                {
                    foreach (var eventparser in hardwareDefinition.eventparsers)
                    {
                        if (eventparser.implementation == null)
                            eventparser.implementation = new implementationType();

                        // Http parsers are skipped completely, so neither their implementation nor
                        // their tag is changed. Tcp and smtp parsers get the matching factory
                        // types, and any other type keeps its assembly names but still gets the
                        // tag check.
                        switch (eventparser.notificationtype)
                        {
                            case notificationtype.http: continue;
                            case notificationtype.tcp:
                                eventparser.implementation.assemblyfilename = InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.TcpEventParserFactoryType);
                                eventparser.implementation.assemblyclassname = InteropDriverTypeInfo.GetClassName(interopTypeInfo.TcpEventParserFactoryType);
                                break;
                            case notificationtype.smtp:
                                eventparser.implementation.assemblyfilename = InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.SmtpEventParserFactoryType);
                                eventparser.implementation.assemblyclassname = InteropDriverTypeInfo.GetClassName(interopTypeInfo.SmtpEventParserFactoryType);
                                break;
                        }

                        // Only a blank tag is replaced; a tag the definition already gives is
                        // kept.
                        if (eventparser.implementation.tag.Trim().Length == 0)
                        {
                            eventparser.implementation.tag = driverPath;
                        }
                    }
                }

                if (hardwareDefinition.devices != null)
                {
                    foreach (var device in hardwareDefinition.devices)
                    {
                        if (device.implementation == null)
                            device.implementation = new implementationType();
                        try
                        {
                            // Cameras are mapped to the PTZ camera type, not CameraDeviceType.
                            // Types not listed keep their names, and a failing type lookup is only
                            // logged, so the device still gets its tag and the driver is still
                            // added.
                            switch ((DeviceTypeEnum)device.GetDeviceType())
                            {
                                case DeviceTypeEnum.AudioInput:
                                    device.implementation.assemblyfilename = InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.AudioInputDeviceType);
                                    device.implementation.assemblyclassname = InteropDriverTypeInfo.GetClassName(interopTypeInfo.AudioInputDeviceType);
                                    break;

                                case DeviceTypeEnum.AudioOutput:
                                    device.implementation.assemblyfilename = InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.AudioOutputDeviceType);
                                    device.implementation.assemblyclassname = InteropDriverTypeInfo.GetClassName(interopTypeInfo.AudioOutputDeviceType);
                                    break;

                                case DeviceTypeEnum.Camera:
                                    device.implementation.assemblyfilename = InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.PtzCameraDeviceType);
                                    device.implementation.assemblyclassname = InteropDriverTypeInfo.GetClassName(interopTypeInfo.PtzCameraDeviceType);
                                    break;
                                
                                case DeviceTypeEnum.Metadata:
                                    device.implementation.assemblyfilename = InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.MetadataDeviceType);
                                    device.implementation.assemblyclassname = InteropDriverTypeInfo.GetClassName(interopTypeInfo.MetadataDeviceType);
                                    break;

                                case DeviceTypeEnum.Input:
                                    device.implementation.assemblyfilename = InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.InputDeviceType);
                                    device.implementation.assemblyclassname = InteropDriverTypeInfo.GetClassName(interopTypeInfo.InputDeviceType);
                                    break;

                                case DeviceTypeEnum.Output:
                                    device.implementation.assemblyfilename = InteropDriverTypeInfo.GetAssemblyLocation(interopTypeInfo.OutputDeviceType);
                                    device.implementation.assemblyclassname = InteropDriverTypeInfo.GetClassName(interopTypeInfo.OutputDeviceType);
                                    break;
                            }
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            Logger.LogWarning("Unsupported device in definition. Device type: {0}; Error: {1}", device.capabilities.hwid, e.Message);
                        }
                        device.implementation.tag = driverPath;
                    }
                }

                // The OEM key is built from the number, e.g. driver 7 looks up "NativeDriver#7";
                // each non-empty part overrides the group or name passed in.
                var driverOemTuple = GetDriverOemGroupAndName(string.Format(CultureInfo.InvariantCulture, "NativeDriver#{0}", driverNumber));
                if (!string.IsNullOrEmpty(driverOemTuple.Item1))
                {
                    driverGroup = driverOemTuple.Item1;
                }

                if (!string.IsNullOrEmpty(driverOemTuple.Item2))
                {
                    driverName = driverOemTuple.Item2;
                }

                var driverReference = new DriverReference(mainDefinition, driverName, driverNumber, driverPath, driverGroup);
                // Both checks run under the same lock as the add, so no other add can slip in
                // between. A duplicate throws BadDriverException, which the catch below logs, and
                // the earlier driver stays. Managed drivers, added earlier, are part of this
                // check, but plugin drivers, added later, are not checked against native ones.
                lock (driverReferenceList)
                {
                    CheckForDuplicateDriverIds(driverReference);
                    CheckForDuplicateProductIds(driverReference);
                    driverReferenceList.Add(driverReference);
                    if (Logger.IsInfoEnabled)
                    {
                        foreach (var productId in driverReference.SupportedProductIds)
                        {
                            Logger.LogInfo("    Added native driver. Dll file: {0}; Hardware model: {1}", Path.GetFileName(driverPath), productId);
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("    Failed to add native driver. Dll File: {0}; Error: {1}", Path.GetFileName(driverPath), e.Message);
            }
        }

        /// <summary>
        /// Throws when any listed driver already has this driver id; called only while the list
        /// lock is held.
        /// </summary>
        private void CheckForDuplicateDriverIds(DriverReference driverReference)
        {
            var existingDriverReference = GetByDriverId(driverReference.IDHardwareDriver);
            if (existingDriverReference != null)
            {
                var message = "Multiple drivers have the same id which is not allowed.";
                var details = string.Format(CultureInfo.InvariantCulture, " DriverId: {0};\n Driver 1: {1};\n Driver 2: {2}",
                    driverReference.IDHardwareDriver,
                    Path.GetFileName(existingDriverReference.DriverActivationInformation.Tag),
                    Path.GetFileName(driverReference.DriverActivationInformation.Tag));
                throw new BadDriverException(message + " " + details);
            }
        }

        /// <summary>
        /// Throws on the first product id already claimed by a listed driver. The new driver is not
        /// in the list yet, so its own ids never match it.
        /// </summary>
        private void CheckForDuplicateProductIds(DriverReference driverReference)
        {
            foreach (var productId in driverReference.SupportedProductIds)
            {
                var existingDriverReference = GetByProductId(productId);
                if (existingDriverReference != null)
                {
                    var message = "Multiple drivers implement support for the same hardware model which is not allowed.";
                    var details = string.Format(CultureInfo.InvariantCulture, " ProductId: {0};\n Driver 1: {1};\n Driver 2: {2}",
                        productId,
                        existingDriverReference.Name,
                        driverReference.Name);
                    throw new BadDriverException(message + " " + details);
                }
            }
        }

        /// <summary>
        /// HandleScannedClass is the callback for the types that DllScanner reports from
        /// driversFolder.
        /// </summary>
        private void SearchInteropDrivers()
        {
            Logger.LogInfo("Start scanning for interop drivers in '{0}'", driversFolder);
            DllScanner.Scan(driversFolder, HandleScannedClass);
            Logger.LogInfo("Finished scanning for interop drivers");
        }

        /// <summary>
        /// Each attribute deriving from InteropAttribute fills at most one role, except the event
        /// parser factory attribute, which can fill both tcp and smtp. When several types carry the
        /// same attribute, the last one scanned wins. Interop attributes of other kinds are only
        /// logged.
        /// </summary>
        private void HandleScannedClass(Type type)
        {
            foreach (var attribute in type.GetCustomAttributes(false))
            {
                if (attribute is InteropAttribute)
                {
                    if (attribute is InteropEventParserFactoryAttribute)
                    {
                        var eventParserFactoryAttribute = (InteropEventParserFactoryAttribute)attribute;
                        if (eventParserFactoryAttribute.ParseTcp)
                        {
                            interopTypeInfo.TcpEventParserFactoryType = type;
                        }
                        if (eventParserFactoryAttribute.ParseSmtp)
                        {
                            interopTypeInfo.SmtpEventParserFactoryType = type;
                        }
                    }
                    else if (attribute is InteropHardwareAutoDetectAttribute)
                    {
                        interopTypeInfo.HardwareAutoDetectType = type;
                    }
                    else if (attribute is InteropHardwareDriverAttribute)
                    {
                        interopTypeInfo.HardwareDriverType = type;
                    }
                    else if (attribute is InteropCameraDeviceAttribute)
                    {
                        interopTypeInfo.CameraDeviceType = type;
                    }
                    else if (attribute is InteropPtzCameraDeviceAttribute)
                    {
                        interopTypeInfo.PtzCameraDeviceType = type;
                    }
                    else if (attribute is InteropAudioInputDeviceAttribute)
                    {
                        interopTypeInfo.AudioInputDeviceType = type;
                    }
                    else if (attribute is InteropAudioOutputDeviceAttribute)
                    {
                        interopTypeInfo.AudioOutputDeviceType = type;
                    }
                    else if (attribute is InteropMetadataDeviceAttribute)
                    {
                        interopTypeInfo.MetadataDeviceType = type;
                    }
                    else if (attribute is InteropInputDeviceDriverAttribute)
                    {
                        interopTypeInfo.InputDeviceType = type;
                    }
                    else if (attribute is InteropOutputDeviceDriverAttribute)
                    {
                        interopTypeInfo.OutputDeviceType = type;
                    }
                    else if (attribute is InteropAttachmentDecoderAttribute)
                    {
                        interopTypeInfo.AttachmentDecoderType = type;
                    }
                    Logger.LogInfo("  Found interop type. Assembly: {0}; Type: {1}; Attribute: {2}", Path.GetFileName(type.Assembly.Location), type.FullName, attribute.GetType().FullName);
                }
            }
        }

        /// <summary>
        /// Looks up an OEM string and splits it on '/'. One token sets only the name. Two or more
        /// tokens make the first one the group and join the rest back as the name, e.g. "G/Model/X"
        /// gives ("G", "Model/X"). A missing or empty string gives two empty strings.
        /// </summary>
        private static Tuple<string, string> GetDriverOemGroupAndName(string driverOemResourceName)
        {
            var driverGroup = string.Empty;
            var driverName = string.Empty;

            var driverOemString = OemResources.Instance.App.LookupResourceString(driverOemResourceName);
            if (!string.IsNullOrEmpty(driverOemString))
            {
                var driverNameTokens = driverOemString.Split('/');
                if (driverNameTokens.Length == 1)
                {
                    driverName = driverNameTokens[0];
                }
                else if (driverNameTokens.Length >= 2)
                {
                    driverGroup = driverNameTokens[0];
                    driverName = string.Join("/", driverNameTokens.Skip(1));
                }
            }

            return Tuple.Create(driverGroup, driverName);
        }

        /// <summary>
        /// Reads only top-level *.xml files in driversFolder; a missing folder ends the scan
        /// silently. Each file is stripped of driver-reference content, ids and hardware-specific
        /// info before parsing. A file that fails is logged and skipped, and no duplicate checks
        /// are made here.
        /// </summary>
        private void SearchManagedDrivers()
        {
            Logger.LogInfo("Start scanning for managed drivers in '{0}'", driversFolder);

            if (!Directory.Exists(driversFolder))
            {
                return;
            }

            foreach (var driverPath in Directory.GetFiles(driversFolder, "*.xml"))
            {
                Logger.LogInfo("  Examine driver definition file. Definition file: {0}", Path.GetFileName(driverPath));

                try
                {
                    var mainDefinition = MainDefinition.LoadXml(
                        DefinitionUtility.RemoveHardwareSpecificInfoFromHardwareDefinitionXml(
                            DefinitionUtility.RemoveIdsFromHardwareDefinitionXml(
                                DefinitionUtility.RemoveContentForDriverReference(File.ReadAllText(driverPath))
                            )
                        )
                    );

                    // Expand driverpath for canonical path
                    if (mainDefinition.HardwareDefinition.Base.implementation != null &&
                        mainDefinition.HardwareDefinition.Base.implementation.assemblyfilename.Length > 0 &&
                        !Path.IsPathRooted(mainDefinition.HardwareDefinition.Base.implementation.assemblyfilename))
                    {
                        // A relative name becomes rooted in driversFolder, e.g. "drv.dll" becomes
                        // driversFolder\drv.dll; rooted names are kept as they are.
                        mainDefinition.HardwareDefinition.Base.implementation.assemblyfilename =
                            Path.Combine(driversFolder, mainDefinition.HardwareDefinition.Base.implementation.assemblyfilename);
                    }

                    if (mainDefinition.HardwareDefinition.Base.autodetect != null &&
                        mainDefinition.HardwareDefinition.Base.autodetect.implementation.assemblyfilename.Length > 0 &&
                        !Path.IsPathRooted(mainDefinition.HardwareDefinition.Base.autodetect.implementation.assemblyfilename))
                    {
                        mainDefinition.HardwareDefinition.Base.autodetect.implementation.assemblyfilename =
                            Path.Combine(driversFolder, mainDefinition.HardwareDefinition.Base.autodetect.implementation.assemblyfilename);
                    }

                    var driverGroup = string.Empty;
                    var driverName = mainDefinition.Driver.Name;
                    // Only test, ICP and DRARIVEL numbered drivers take OEM naming; for them the group
                    // falls back to the OEM company name when the resource gives none.
                    if (DriverNumbering.IsTestDriver(mainDefinition.Driver.Number) ||
                        DriverNumbering.IsIcpDriver(mainDefinition.Driver.Number) ||
                        DriverNumbering.IsDrarivelDriver(mainDefinition.Driver.Number))
                    {
                        // The OEM key uses the managed prefix, e.g. driver 12 looks up
                        // "ManagedDriver#12".
                        var driverOemTuple = GetDriverOemGroupAndName(string.Format(CultureInfo.InvariantCulture, "ManagedDriver#{0}", mainDefinition.Driver.Number));
                        
                        driverGroup = driverOemTuple.Item1;
                        if (string.IsNullOrEmpty(driverGroup))
                        {
                            driverGroup = OemResources.Instance.App.CompanyName;
                        }

                        if (!string.IsNullOrEmpty(driverOemTuple.Item2))
                        {
                            driverName = driverOemTuple.Item2;
                        }
                    }

                    // Managed references get an empty driver path.
                    var driverReference = new DriverReference(mainDefinition, driverName, mainDefinition.Driver.Number, string.Empty, driverGroup);
                    lock (driverReferenceList)
                    {
                        driverReferenceList.Add(driverReference);
                    }

                    if (Logger.IsDebugEnabled)
                    {
                        foreach (var productId in driverReference.SupportedProductIds)
                        {
                            Logger.LogInfo("    Added managed driver. Definition file: {0}; Hardware model: {1}", Path.GetFileName(driverPath), productId);
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger.LogInfo("    Failed to add managed driver. Definition file: {0}; Error: {1}", Path.GetFileName(driverPath), e.Message);
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.LogDebug("Exception: {0}", e);
                    }
                }
            }
            Logger.LogInfo("Finished scanning for managed drivers");
        }

        /// <summary>
        /// Lists plugin drivers through the driver framework proxy, builds each definition from the
        /// template and adds its schemes. When the folder is missing, the method returns before
        /// clearing, so DriverSchemes keeps what the previous refresh put there.
        /// </summary>
        private void SearchPluginDrivers()
        {
            Logger.LogInfo("Start scanning for plugin drivers in '{0}'", DRARIVELDriversFolder);

            if (!Directory.Exists(DRARIVELDriversFolder))
            {
                return;
            }

            driverSchemes.Items.Clear();

            using (var driverFramework = new DriverFrameworkProxy())
            {
                try
                {
                    var allPluginDrivers = driverFramework.AllPluginDrivers(DRARIVELDriversFolder);
                    // Tracks ids within this plugin scan only; ids already used by managed or
                    // native drivers are not checked.
                    var driverSet = new HashSet<Guid>();
                    foreach (var pluginDriver in allPluginDrivers)
                    {
                        Logger.LogInfo("Examine plugin driver. file: {0}", Path.GetFileName(pluginDriver.DriverFileName));
                        
                        // Add returns false for an id seen before, so only the first plugin with
                        // that id is kept.
                        if (!driverSet.Add(pluginDriver.DriverId))
                        {
                            Logger.LogWarning("Duplicate driver ID '{0}' found. Ignoring driver.", pluginDriver.DriverId.ToString());
                            continue;
                        }

                        try
                        {
                            var mainDefinition = BuildMainDefinition(pluginDriver);
                            // Each scheme records the number and name from the built definition,
                            // so every scheme of a driver shares its number, 30005 or 50000.
                            var schemes = pluginDriver.SchemeInformation.Select(si =>
                                new Scheme
                                {
                                    DriverNumber = mainDefinition.Driver.Number,
                                    DriverName = mainDefinition.Driver.Name,
                                    Name = si.SchemeName,
                                    Parameters = ConvertToSchemeParameterCollection(si.SchemeParameters)
                                }).ToList();

                            // The reference takes its name and group from the plugin information,
                            // not from OEM resources.
                            var driverReference = new DriverReference(mainDefinition, pluginDriver.DriverName, mainDefinition.Driver.Number, pluginDriver.DriverFileName, pluginDriver.GroupName, schemes);
                            lock (driverReferenceList)
                            {
                                driverReferenceList.Add(driverReference);
                            }

                            lock (driverSchemes)
                            {
                                driverSchemes.Items.AddRange(schemes);
                            }

                            if (Logger.IsDebugEnabled)
                            {
                                foreach (var productId in driverReference.SupportedProductIds)
                                {
                                    Logger.LogInfo("    Added plugin driver. File: {0}; Hardware model: {1}", Path.GetFileName(pluginDriver.DriverFileName), productId);
                                }
                            }
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            Logger.LogInfo("    Failed to add plugin driver. File: {0}; Error: {1}", pluginDriver.DriverFileName, e.Message);
                            if (Logger.IsDebugEnabled)
                            {
                                Logger.LogDebug("Exception: {0}", e);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogInfo("    Failed to start DriverFramework process; Error: {0}", e.Message);
                    Trace.WriteLine("DriverList.AllPluginDrivers() " + e.Message);
                }
            }

            Logger.LogInfo("Finished scanning for plugin drivers");
        }

        /// <summary>
        /// Copies every key and value into a new collection in dictionary order; an empty
        /// dictionary gives an empty collection.
        /// </summary>
        private static SchemeParameterCollection ConvertToSchemeParameterCollection(Dictionary<string, string> parameters)
        {
            var schemeParameterCollection = new SchemeParameterCollection();
            foreach (var parameter in parameters)
            {
                schemeParameterCollection.Add(parameter.Key, parameter.Value);
            }
            return schemeParameterCollection;
        }

        /// <summary>
        /// Loads the template from driversFolder for each plugin and strips ids and hardware info.
        /// It then fills in the driver id, name, number, version and product enumeration and points
        /// both implementations at the plugin file. A template without the ProductIDType type
        /// throws, and the caller skips that plugin.
        /// </summary>
        private MainDefinition BuildMainDefinition(PluginDriverInformation pluginInformation)
        {
            var mainDefinition = MainDefinition.LoadXml(
                DefinitionUtility.RemoveHardwareSpecificInfoFromHardwareDefinitionXml(
                    DefinitionUtility.RemoveIdsFromHardwareDefinitionXml(
                        File.ReadAllText(Path.Combine(driversFolder, "DriverFrameworkTemplate.txt")))));

            mainDefinition.Base.driver.id = pluginInformation.DriverId.ToString();
            mainDefinition.Base.driver.name = pluginInformation.DriverName;
            mainDefinition.Base.driver.number = BuildDriverNumber(pluginInformation.DriverId).ToString(CultureInfo.InvariantCulture);
            mainDefinition.Base.driver.version = pluginInformation.DriverVersion;
            InsertProductId(mainDefinition, pluginInformation.SupportedProducts);
            InitImplementation(mainDefinition.HardwareDefinition.Base.implementation, pluginInformation.DriverFileName);
            InitImplementation(mainDefinition.HardwareDefinition.Base.autodetect?.implementation, pluginInformation.DriverFileName);

            return mainDefinition;
        }
        
        /// <summary>
        /// Initializes the implementation element of a process plugin driver definition
        /// </summary>
        /// <param name="implementation">Implementation that is to be modified</param>
        /// <param name="driverFileName">Name of the PluginX.dll</param>
        private void InitImplementation(implementationType implementation, string driverFileName)
        {
            // A null implementation, such as when the template has no autodetect, or an empty
            // assembly name leaves the element untouched, tag included.
            if (string.IsNullOrEmpty(implementation?.assemblyfilename))
            { return; }

            // Relative assembly names are rooted in driversFolder; rooted names are kept as they
            // are.
            if (!Path.IsPathRooted(implementation.assemblyfilename))
            {
                implementation.assemblyfilename = Path.Combine(driversFolder, implementation.assemblyfilename);
            }

            implementation.tag = driverFileName;
        }

        /// <summary>
        /// Replaces the typedef of the ProductIDType type with a single string enumeration holding
        /// one value per supported product, named by its id and shown by its name. An empty product
        /// collection gives an empty enumeration.
        /// </summary>
        private static void InsertProductId(MainDefinition mainDefinition, ICollection<SupportedProductInformation> supportedProducts)
        {
            var productIDTypeDef = mainDefinition.Base.types.FirstOrDefault(t => t.name == ProductIDType);
            if (productIDTypeDef == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is missing in the XML", ProductIDType));
            }

            productIDTypeDef.typedef = new[]
            {
                new typedefType
                {
                    datatype = datatype.@string,
                    typename = typename.enumeration,
                    Items = new enumerationType[]
                    {
                        new enumerationType
                        {
                            value = supportedProducts.Select(s =>
                                new enumValueType
                                {
                                    name = s.Id.ToString("D", CultureInfo.InvariantCulture),
                                    displayname = new displaynameType { Value = s.Name, referenceid = s.Id.ToString()}
                                }).ToArray()
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Holds one type per interop role; each slot stays null until the interop scan of the
        /// current refresh sees a type with the matching attribute.
        /// </summary>
        private class InteropDriverTypeInfo
        {
            public Type TcpEventParserFactoryType { get; set; }
            public Type SmtpEventParserFactoryType { get; set; }
            public Type AttachmentDecoderType { get; set; }
            public Type HardwareDriverType { get; set; }
            public Type HardwareAutoDetectType { get; set; }
            public Type CameraDeviceType { get; set; }
            public Type PtzCameraDeviceType { get; set; }
            public Type AudioInputDeviceType { get; set; }
            public Type AudioOutputDeviceType { get; set; }
            public Type MetadataDeviceType { get; set; }
            public Type InputDeviceType { get; set; }
            public Type OutputDeviceType { get; set; }

            /// <summary>
            /// Null gives an empty string, so definitions get empty names instead of failing when a
            /// role has no type.
            /// </summary>
            public static string GetAssemblyLocation(Type type)
            {
                return type == null ? "" : type.Assembly.Location;
            }
            /// <summary>
            /// Null gives an empty string, for the same reason as the assembly location.
            /// </summary>
            public static string GetClassName(Type type)
            {
                return type == null ? "" : type.FullName;
            }
        }
    }
}
