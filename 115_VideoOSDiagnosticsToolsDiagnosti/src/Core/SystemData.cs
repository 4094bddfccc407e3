// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers. WMI is not read: each element
// collects what the .NET runtime tells of this machine, under the WMI property names the result
// page reads.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.Tests;
using VideoOS.Diagnostics.Tools.Core.MVVM.HardwareInfo;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// OS values live in one dictionary keyed by property name; only that dictionary is serialized,
    /// and the named properties below just read from it.
    /// </summary>
    [DataContract]
    public class OperatingSystem
    {
        [DataMember] public Dictionary<string, string> OperatingSystemInformation { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// A missing key reads as an empty string, so these properties never return null.
        /// </summary>
        string Get(string key) { string v; return OperatingSystemInformation.TryGetValue(key, out v) ? v : string.Empty; }
        public string Name => Get("Caption");
        public string Architecture => Get("OSArchitecture");
        public string Language => Get("OSLanguage");
        /// <summary>
        /// Collect sets none of the three memory keys, so these properties read empty unless the
        /// dictionary was filled some other way.
        /// </summary>
        public string TotalMemorySize => Get("TotalVisibleMemorySize");
        public string FreeMemorySize => Get("FreePhysicalMemory");
        public string UsedMemorySize => Get("MemoryUsed");
        /// <summary>
        /// This key and the one written in Collect must stay spelt alike, or the property always
        /// reads empty.
        /// </summary>
        public string OSLocalization => Get("OSLoalization");

        public void Collect()
        {
            // Writing through the indexer overwrites, so calling Collect again replaces values
            // instead of failing on duplicate keys.
            OperatingSystemInformation["Caption"] = RuntimeInformation.OSDescription;
            OperatingSystemInformation["OSArchitecture"] = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";
            // OSLanguage gets the installed UI culture name, e.g. "en-US", while the next key gets
            // the current culture's display name.
            OperatingSystemInformation["OSLanguage"] = System.Globalization.CultureInfo.InstalledUICulture.Name;
            OperatingSystemInformation["OSLoalization"] = System.Globalization.CultureInfo.CurrentCulture.DisplayName;
        }
    }

    [DataContract]
    public class Processor
    {
        [DataMember] public Dictionary<string, string> ProcessorInformation { get; set; } = new Dictionary<string, string>();
        string Get(string key) { string v; return ProcessorInformation.TryGetValue(key, out v) ? v : string.Empty; }
        /// <summary>
        /// Collect sets only NumberOfLogicalProcessors and Name; every other property here reads
        /// empty.
        /// </summary>
        public string PhysicalProcessorCount => Get("NumberOfProcessors");
        public string LogicalProcessorCount => Get("NumberOfLogicalProcessors");
        public string Name => Get("Name");
        public string NumberOfCores => Get("NumberOfCores");
        public string NumberOfEnabledCores => Get("NumberOfEnabledCore");
        public string CpuUsage => Get("LoadPercentage");
        public string LastError => Get("LastErrorCode");
        public string Speed => Get("CurrentClockSpeed");

        public void Collect()
        {
            // Environment.ProcessorCount is the count of logical processors available to this
            // process.
            ProcessorInformation["NumberOfLogicalProcessors"] = Environment.ProcessorCount.ToString();
            ProcessorInformation["Name"] = RuntimeInformation.ProcessArchitecture.ToString();
        }
    }

    [DataContract]
    public class Domain
    {
        [DataMember] public Dictionary<string, string> DomainInformation { get; set; } = new Dictionary<string, string>();
        string Get(string key) { string v; return DomainInformation.TryGetValue(key, out v) ? v : string.Empty; }
        public string Name => Get("Domain");
        public string CurrentUser => Get("UserName");
        public string MachineName => Get("Name");
        /// <summary>
        /// Collect sets no DomainRole key, so Role reads empty.
        /// </summary>
        public string Role => Get("DomainRole");

        public void Collect()
        {
            DomainInformation["Domain"] = Environment.UserDomainName;
            DomainInformation["UserName"] = Environment.UserName;
            DomainInformation["Name"] = Environment.MachineName;
        }
    }

    [DataContract]
    public class MicrosoftProducts
    {
        /// <summary>
        /// Collect never adds to this list; only DotNet gets an entry.
        /// </summary>
        [DataMember] public List<Product> VCPlusPlus { get; set; } = new List<Product>();
        [DataMember] public List<Product> DotNet { get; set; } = new List<Product>();

        public void Collect()
        {
            // Appends, so each Collect call adds one more entry; the version is that of the
            // running common language runtime.
            DotNet.Add(new Product { Name = ".NET Framework", Version = Environment.Version.ToString() });
        }
    }

    [DataContract]
    public class Product
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Version { get; set; }
        /// <summary>
        /// Name and version joined by a space; a null part leaves just the space.
        /// </summary>
        public override string ToString() { return string.Format("{0} {1}", Name, Version); }
    }

    [DataContract]
    public class HardwareInformation
    {
        [DataMember] public List<DiskViewModel> Disks { get; set; } = new List<DiskViewModel>();
        [DataMember] public Dictionary<string, string> ComputerSystemProduct { get; set; } = new Dictionary<string, string>();
        [DataMember] public Dictionary<string, string> ComputerSystem { get; set; } = new Dictionary<string, string>();
        [DataMember] public Dictionary<string, string> Bios { get; set; } = new Dictionary<string, string>();
        [DataMember] public Dictionary<string, string> Baseboard { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Not a DataMember, so it is left out when the configuration is serialized.
        /// </summary>
        public bool DisplayTab { get; set; }

        public void Collect()
        {
            // Drives that are not ready are filtered out first, because their sizes cannot be
            // read; each call appends, so collecting twice lists the drives twice.
            foreach (var drive in System.IO.DriveInfo.GetDrives().Where(d => d.IsReady && d.DriveType == System.IO.DriveType.Fixed))
                Disks.Add(new DiskViewModel { Name = drive.Name, TotalSize = drive.TotalSize, FreeSpace = drive.AvailableFreeSpace });
        }
    }

    /// <summary>Rows of a result table: one dictionary of column name to value a row.</summary>
    [CollectionDataContract]
    public class InformationRows : List<Dictionary<string, string>>
    {
    }

    [DataContract] public class VideoOSProducts { [DataMember] public InformationRows VideoOSProductsInformation { get; set; } = new InformationRows(); [DataMember] public string License { get; set; } }
    [DataContract] public class VideoOSServices { [DataMember] public InformationRows VideoOSServicesInformation { get; set; } = new InformationRows(); }
    [DataContract] public class ApplicationPools { [DataMember] public InformationRows ApplicationPoolsInformation { get; set; } = new InformationRows(); }
    [DataContract] public class Ports { [DataMember] public InformationRows PortsInformation { get; set; } = new InformationRows(); }
    [DataContract] public class SecurityProducts { [DataMember] public InformationRows SecurityProductList { get; set; } = new InformationRows(); }
    /// <summary>
    /// The firewall state is kept as a string beside its list of port rows.
    /// </summary>
    [DataContract] public class FirewallElements { [DataMember] public string Enabled { get; set; } [DataMember] public InformationRows FirewallPortsList { get; set; } = new InformationRows(); }
}

namespace VideoOS.Diagnostics.Tools.Core.SystemData
{
    /// <summary>What the tool gathered of one site.</summary>
    [DataContract]
    public class SystemConfiguration
    {
        /// <summary>
        /// The only constructor needs the site name; DataContractSerializer does not call
        /// constructors when reading, so it needs no parameterless one.
        /// </summary>
        public SystemConfiguration(string siteName)
        {
            SiteName = siteName;
        }

        [DataMember] public string SiteName { get; set; }
        [DataMember] public ElementCollections.OperatingSystem OperatingSystem { get; set; } = new ElementCollections.OperatingSystem();
        [DataMember] public Processor Processor { get; set; } = new Processor();
        [DataMember] public Domain Domain { get; set; } = new Domain();
        [DataMember] public MicrosoftProducts MicrosoftProducts { get; set; } = new MicrosoftProducts();
        [DataMember] public HardwareInformation HardwareInformation { get; set; } = new HardwareInformation();
        [DataMember] public VideoOSProducts VideoOSProducts { get; set; } = new VideoOSProducts();
        [DataMember] public InformationRows PatchCollection { get; set; } = new InformationRows();
        [DataMember] public VideoOSServices VideoOSServices { get; set; } = new VideoOSServices();
        [DataMember] public ApplicationPools ApplicationPools { get; set; } = new ApplicationPools();
        [DataMember] public Ports Ports { get; set; } = new Ports();
        [DataMember] public SecurityProducts SecurityProducts { get; set; } = new SecurityProducts();
        [DataMember] public FirewallElements FirewallElements { get; set; } = new FirewallElements();
        [DataMember] public InformationRows DriverCollection { get; set; } = new InformationRows();
        /// <summary>
        /// Replaced wholesale by Collect with the list the tests returned.
        /// </summary>
        [DataMember] public List<TestBase> TestCollection { get; set; } = new List<TestBase>();

        /// <summary>Gathers this machine's information and runs the diagnostic tests on it.</summary>
        public void Collect()
        {
            OperatingSystem.Collect();
            Processor.Collect();
            Domain.Collect();
            MicrosoftProducts.Collect();
            HardwareInformation.Collect();
            // Runs the tests last, after every element has collected, and passes this
            // configuration so the tests see the gathered values.
            TestCollection = TestManager.Instance.RunTests(this);
        }
    }

    /// <summary>The sites being analysed and what was gathered of each.</summary>
    public static class GlobalSystemData
    {
        /// <summary>
        /// Maps each site to what was gathered of it; the concurrent dictionary lets sites be added
        /// from several threads, and the private setter keeps replacement to Reset.
        /// </summary>
        public static ConcurrentDictionary<Site, SystemConfiguration> Instance { get; private set; } = new ConcurrentDictionary<Site, SystemConfiguration>();

        public static void Reset()
        {
            // Swaps in a new dictionary instead of clearing, so code still holding the old
            // reference keeps the old contents.
            Instance = new ConcurrentDictionary<Site, SystemConfiguration>();
        }
    }
}
