/*
 * Holds one process-wide description of the connected surveillance server: product name, sub type,
 * version string, parsed version, product Type and CodeBase. Initialization from a site item reads
 * these from the item's properties and classifies the sub type through substring tables. It falls
 * back to the FQID's ServerType and then derives the code base from the resulting Type. Type and
 * CodeBase are assigned only while they equal Unknown, so the first classification sticks through
 * later initialize calls. Lazily built tables turn the Type into an installer id for a web address
 * and into the user kinds (basic, Active Directory or both) to use in commands.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using VideoOS.Platform;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Management
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Singleton containing information about the connected server.
    /// </summary>
    public class SurveillanceServer
    {
        // Singleton instance
        public static readonly SurveillanceServer Instance = new SurveillanceServer();

        public const string ProductNameKey = "ProductName";
        public const string ServerSubTypeKey = "ServerSubType";
        public const string ServerTypeKey = "ServerType";
        public const string ServerVersionKey = "ServerVersion";

        /// <summary>
        /// Each lookup table stays null until its Get method first runs, and is then reused for the
        /// life of the singleton.
        /// </summary>
        Dictionary<string, SurveillanceType> _mappingsServerSubType;
        Dictionary<string, SurveillanceType> _mappingsServerType;
        Dictionary<SurveillanceType, SurveillanceCodeBase> _mappingsCodeBase;
        Dictionary<SurveillanceType, string> _mappingsServerBoxes;
        private const string _installerGet = "http://get.vendor.example/?id=";

        /// <summary>
        /// Pattern taken from the Version type, used to trim product-name and version strings down
        /// to their first match.
        /// </summary>
        readonly Regex _rx;

        /// <summary>
        /// Putting the user-type choice behind a delegate lets an entry read the current Version
        /// when it is called, not when the table is built.
        /// </summary>
        public delegate UserTypes GetUserType();
        Dictionary<SurveillanceType, GetUserType> _mappingsUserTypes;

        /// <summary>
        /// Version equal or higher than this string, 
        /// use Basic Users instead of AD users.
        /// </summary>
        public const int BasicUserManagementFlagVersion = 21;
        public const int ExternalUsersFlagVersionMajor = 22;
        public const int ExternalUsersFlagVersionMinor = 3;
        public const int ShareServiceFlagVersion = 23;

        /// <summary>
        /// Essential and Essential+ servers at version 10.2 or later count as free in
        /// IsFreeSurveillance.
        /// </summary>
        public const int FreeEssentialsMinMajorVersion = 10;
        public const int FreeEssentialsMinMinorVersion = 2;

        /// <summary>
        /// Static entry points that forward to the singleton. The site overload fills every field,
        /// while the FQID overload can only fill Type.
        /// </summary>
        public static void Initialize(Item site)
        {
            Instance.InitializeFromSiteItem(site);
        }

        public static void Initialize(FQID fqid)
        {
            Instance.InitilizeFromServerFqid(fqid);
        }

        /// <summary>
        /// The name of the connected product.
        /// </summary>
        public string ProductName 
        { 
            get; 
            private set; 
        }
        
        /// <summary>
        /// The server sub type string.
        /// </summary>
        public string ServerSubType 
        {
            get;
            private set;
        }
        
        /// <summary>
        /// The version string of the connected product.
        /// </summary>
        public string VersionString 
        { 
            get; 
            private set; 
        }
        
        /// <summary>
        /// An enum representing the type of connected Surveillance System.
        /// </summary>
        public SurveillanceType Type 
        { 
            get; 
            private set; 
        }
        
        /// <summary>
        /// An enum representing the code base within the connected Surveillance System.
        /// </summary>
        public SurveillanceCodeBase CodeBase 
        { 
            get; 
            private set; 
        }
        /// <summary>
        /// Parsed version information (based on version string)
        /// </summary>
        public Version Version { get; private set; }
        /// <summary>
        /// Version is created up front, so members that read Version.Major work even before any
        /// initialization.
        /// </summary>
        private SurveillanceServer()
        {
            Version = new Version();
            _rx = VideoOS.Mobile.Management.Version.VersionStringFilter;
        }

        // Init from site item
        public void InitializeFromSiteItem(Item site)
        {
            // A null site leaves every property unchanged and logs nothing.
            if (site != null)
            {
                // Each block has its own try, so a missing property or a failed parse skips only
                // that field and the later blocks still run.
                try
                {
                    ProductName = site.Properties[ProductNameKey];
                    // Gives VersionString a first value taken from the product name. That value
                    // survives only if the ServerVersion lookup below throws.
                    MatchCollection match = _rx.Matches(ProductName);
                    if (match.Count > 0)
                        VersionString = match[0].Value;
                }
                catch { }
                try
                {
                    // Either ServerSubType or ServerType are present.
                    if (site.Properties.ContainsKey(ServerSubTypeKey))
                    {
                        // ServerSubType wins when both keys exist. When neither exists,
                        // ServerSubType keeps its previous value.
                        ServerSubType = site.Properties[ServerSubTypeKey];
                    }
                    else if (site.Properties.ContainsKey(ServerTypeKey))
                    {
                        ServerSubType = site.Properties[ServerTypeKey];
                    }
                }
                catch { }
                try
                {
                    // When present, this overwrites the version taken from the product name and is
                    // then cut to the first pattern match. If the lookup throws, the earlier value
                    // stays.
                    VersionString = site.Properties[ServerVersionKey];
                    MatchCollection match = _rx.Matches(VersionString);
                    if (match.Count > 0)
                        VersionString = match[0].Value;
                }
                catch { }
                try
                {
                    // Parses whatever VersionString ended up as; any parse error is swallowed.
                    Version.InitFromVersionString(VersionString);
                }
                catch { }

                // The order matters here. The sub type is tried first, the FQID's ServerType only
                // if Type is still Unknown, and the code base is derived last from whichever Type
                // resulted.
                if (Type == SurveillanceType.Unknown)
                    Type = GetTypeFromServerSubType(ServerSubType);

                InitilizeFromServerFqid(site.FQID);

                InitilizeCodeBase(Type);

                StringBuilder sb = new StringBuilder();
                sb.Append("Server sub type: ").Append(ServerSubType);
                sb.Append(", Code base: ").Append((int)CodeBase);
                sb.Append(", Version string: ").Append(VersionString);
                Log.Info("InitializeFromSiteItem", sb.ToString());

                // The inner server type is logged only at debug level, and only when the FQID and
                // its ServerId exist.
                if (site.FQID?.ServerId != null)
                {
                    Log.Debug("InitializeFromSiteItem", "Server inner type: " + site.FQID.ServerId.ServerType);
                }
            }
        }

        // Generic type from
        public SurveillanceType GetTypeFromMappings(string key, Dictionary<string, SurveillanceType> mappings)
        {
            // A null key, or a key that contains no mapping key, returns Unknown.
            SurveillanceType type = SurveillanceType.Unknown;

            if (key != null)
            {
                // This is a case-insensitive substring test, and the first hit in enumeration
                // order wins. For example, "1000" contains "100" and maps to MeltaLioGo.
                foreach (var mapping in mappings)
                {
                    if (key.ToLower().Contains(mapping.Key.ToLower()))
                    {
                        type = mapping.Value;
                        break;
                    }
                }
            }

            return type;
        }
        // ServerSubType mapping
        public Dictionary<string, SurveillanceType> GetMappingsServerSubType()
        {
            // Example: sub type "400" misses 100, 190, 200, 250 and 300, then hits 400 and yields
            // MeltaLioEnterprise. Both 190 and 200 classify as Essential.
            if (_mappingsServerSubType == null)
            {
                _mappingsServerSubType = new Dictionary<string, SurveillanceType>();
                _mappingsServerSubType.Add("100", SurveillanceType.MeltaLioGo);
                _mappingsServerSubType.Add("190", SurveillanceType.MeltaLioEssential); // MeltaLioBasisPlus
                _mappingsServerSubType.Add("200", SurveillanceType.MeltaLioEssential);
                _mappingsServerSubType.Add("250", SurveillanceType.MeltaLioExpress);   // MeltaLioNvr
                _mappingsServerSubType.Add("300", SurveillanceType.MeltaLioProfessional);
                _mappingsServerSubType.Add("400", SurveillanceType.MeltaLioEnterprise);
                _mappingsServerSubType.Add("440", SurveillanceType.MeltaLioEssentialPlus);
                _mappingsServerSubType.Add("480", SurveillanceType.MeltaLioProfessionalPlus);
                _mappingsServerSubType.Add("500", SurveillanceType.MeltaLioExpert);
                _mappingsServerSubType.Add("600", SurveillanceType.MeltaLioCorporate);
            }
            return _mappingsServerSubType;
        }
        // ServerSubType to type
        public SurveillanceType GetTypeFromServerSubType(string serverSubType)
        {
            return GetTypeFromMappings(serverSubType, GetMappingsServerSubType());
        }

        // Type from server Fqid
        public void InitilizeFromServerFqid(FQID fqid)
        {
            // Fills Type only while it is Unknown, so it never overrides a match already made from
            // the sub type.
            if (fqid != null && fqid.ServerId != null && Type == SurveillanceType.Unknown)
            {
                Type = GetTypeFromServerType(fqid.ServerId.ServerType);
            }
        }
        // ServerType mapping
        public Dictionary<string, SurveillanceType> GetMappingsServerType()
        {
            // Example: ServerType "XPCO" contains "XPCO" but not "XPE", which gives Corporate.
            if (_mappingsServerType == null)
            {
                _mappingsServerType = new Dictionary<string, SurveillanceType>();
                _mappingsServerType.Add("XPE", SurveillanceType.MeltaLioEnterprise);
                _mappingsServerType.Add("XPCO", SurveillanceType.MeltaLioCorporate);
            }
            return _mappingsServerType;
        }
        // ServerType to type
        public SurveillanceType GetTypeFromServerType(string serverType)
        {
            return GetTypeFromMappings(serverType, GetMappingsServerType());
        }

        // Type and codebase
        public Dictionary<SurveillanceType, SurveillanceCodeBase> GetMappingsCodeBase()
        {
            // Types absent from this table, such as Unknown, resolve to the Unknown code base in
            // GetCodeBaseFromType.
            if (_mappingsCodeBase == null)
            {
                _mappingsCodeBase = new Dictionary<SurveillanceType, SurveillanceCodeBase>();
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioGo, SurveillanceCodeBase.XPE);
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioBasisPlus, SurveillanceCodeBase.XPE);
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioEssential, SurveillanceCodeBase.XPE);
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioNvr, SurveillanceCodeBase.XPE);
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioExpress, SurveillanceCodeBase.XPE);
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioProfessional, SurveillanceCodeBase.XPE);
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioEnterprise, SurveillanceCodeBase.XPE);
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioEssentialPlus, SurveillanceCodeBase.XPCo);
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioProfessionalPlus, SurveillanceCodeBase.XPCo);
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioExpert, SurveillanceCodeBase.XPCo);
                _mappingsCodeBase.Add(SurveillanceType.MeltaLioCorporate, SurveillanceCodeBase.XPCo);
            }
            return _mappingsCodeBase;
        }
        // Type to codebase
        void InitilizeCodeBase(SurveillanceType surveillanceType)
        {
            // Like Type, CodeBase is set only once; a later initialization with a different Type
            // does not change it.
            if (CodeBase == SurveillanceCodeBase.Unknown)
            {
                CodeBase = GetCodeBaseFromType(surveillanceType, GetMappingsCodeBase());
            }
        }
        public SurveillanceCodeBase GetCodeBaseFromType(SurveillanceType key, Dictionary<SurveillanceType, SurveillanceCodeBase> mappings)
        {
            var codeBase = SurveillanceCodeBase.Unknown;
            if (mappings.ContainsKey(key))
            {
                codeBase = mappings[key];
            }
            return codeBase;
        }

        /// <summary>
        /// Initialize a dictionary of mapping
        /// </summary>
        /// <returns></returns>
        public Dictionary<SurveillanceType, string> GetMappingsServerBoxes()
        {
            // Several types share an id. GetBoxesWebAddress appends the chosen id to the installer
            // base address.
            if (_mappingsServerBoxes == null)
            {
                _mappingsServerBoxes = new Dictionary<SurveillanceType, string>();
                // MeltaLio Enterprise
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioEnterprise, "18");
                // MeltaLio Essentials
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioEssential, "19");
                // MeltaLio Express
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioExpress, "20");
                // MeltaLio Go
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioGo, "21");
                // MeltaLio NVR
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioNvr, "22");
                // MeltaLio Professional
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioProfessional, "23");
                // MeltaLio Basis+
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioBasisPlus, "19");
                // MeltaLio Corporate
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioCorporate, "17");
                // MeltaLio Expert
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioExpert, "17");
                // MeltaLio Essential+
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioEssentialPlus, "19");
                // MeltaLio Professional +
                _mappingsServerBoxes.Add(SurveillanceType.MeltaLioProfessionalPlus, "23");
            }
            return _mappingsServerBoxes;
        }

        /// <summary>
        /// return web address for correct installer
        /// </summary>
        /// <returns></returns>
        public string GetBoxesWebAddress()
        {
            var serverBoxes = GetMappingsServerBoxes();
            var id = "19"; // Default id is for MeltaLio Essential
            // A Type missing from the table, such as Unknown, throws KeyNotFoundException. The
            // error is logged and the default id is kept.
            try
            {
                id = serverBoxes[Type];
            }
            catch (Exception e)
            {
                Log.Error("SurveillanceServer.GetBoxesWebAddress()", e.Message, null, true);
            }

            return _installerGet+ id;
        }

        /// <summary>
        /// Initialize a dictionary of mapping
        /// </summary>
        /// <returns></returns>
        public Dictionary<SurveillanceType, GetUserType> GetMappingsUserTypes()
        {
            // The three UserTypes sets are built once, and the lambdas return those same instances
            // on every call. Corporate is the only entry that depends on the version: at call
            // time, Major 6 or above gives both kinds and anything lower gives Active Directory
            // only.
            if (_mappingsUserTypes == null)
            {
                _mappingsUserTypes = new Dictionary<SurveillanceType, GetUserType>();

                UserTypes basicOnly = new UserTypes().AddUserTypeE(VideoOS.Mobile.Portable.VideoChannel.Params.UserType.Basic);
                UserTypes tADOnly = new UserTypes().AddUserTypeE(VideoOS.Mobile.Portable.VideoChannel.Params.UserType.ActiveDirectory);
                UserTypes both = new UserTypes().AddUserTypeE(VideoOS.Mobile.Portable.VideoChannel.Params.UserType.ActiveDirectory).AddUserTypeE(VideoOS.Mobile.Portable.VideoChannel.Params.UserType.Basic);
                // MeltaLio Enterprise
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioEnterprise, () => { return both; });
                // MeltaLio Professional
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioProfessional, () => { return both; });
                // MeltaLio Essential
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioEssential, () => { return both; });
                // MeltaLio NVR
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioNvr, () => { return both; });
                // MeltaLio Express
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioExpress, () => { return both; });
                // MeltaLio Basis plus
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioBasisPlus, () => { return basicOnly; });
                // MeltaLio GO
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioGo, () => { return basicOnly; });
                // MeltaLio Corporate
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioCorporate, () => { return Version.Major >= 6 ? both : tADOnly; });
                // MeltaLio Expert
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioExpert, () => { return both; });
                // MeltaLio Essential+
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioEssentialPlus, () => { return both; });
                // MeltaLio Professional +
                _mappingsUserTypes.Add(SurveillanceType.MeltaLioProfessionalPlus, () => { return both; });
            }
            return _mappingsUserTypes;
        }

        /// <summary>
        /// Determine if we have to use AD or Basic in commands
        /// </summary>
        /// <returns></returns>
        public UserTypes GetUserTypes()
        {
            var serverBoxes = GetMappingsUserTypes();
            // Falls back to Active Directory only when Type has no entry or the delegate throws;
            // either error is logged.
            UserTypes ret = new UserTypes().AddUserTypeE(VideoOS.Mobile.Portable.VideoChannel.Params.UserType.ActiveDirectory);

            try
            {
                ret = serverBoxes[Type].Invoke();
            }
            catch (Exception e)
            {
                Log.Error("SurveillanceServer.GetUserTypes()", e.Message, null, true);
            }

            return ret;
        }

        /// <summary>
        /// Go is always free, and Essential and Essential+ are free from 10.2 on. Example:
        /// Essential 10.1 gives false, while 10.2 and 11.0 give true. Every other type gives false.
        /// </summary>
        public static bool IsFreeSurveillance(SurveillanceServer server)
        {
            if (SurveillanceType.MeltaLioGo == server.Type)
            {
                return true;
            }

            if ((SurveillanceType.MeltaLioEssential == server.Type || SurveillanceType.MeltaLioEssentialPlus == server.Type))
            {
                if (server.Version.Major > FreeEssentialsMinMajorVersion || 
                    (server.Version.Major == FreeEssentialsMinMajorVersion && server.Version.Minor >= FreeEssentialsMinMinorVersion))
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// True only for the XPE code base; XPCo and Unknown give false.
        /// </summary>
        public bool IsECodebase => CodeBase == SurveillanceCodeBase.XPE;

        /// <summary>
        /// Multi-line summary for diagnostics; unlike the log line written during initialization,
        /// it leaves out CodeBase.
        /// </summary>
        public string PrintValues()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Product Name: ").AppendLine(ProductName);
            sb.Append("Server Sub Type: ").AppendLine(ServerSubType);
            sb.Append("Version String: ").AppendLine(VersionString);
            sb.AppendLine(string.Format("Version: {0}.{1}.{2}.{3}", Version.Major, Version.Minor, Version.Build, Version.Revision));
            sb.Append("Server Type: ").AppendLine(Type.ToString());
            return sb.ToString();
        }
    }


    /// <summary>
    /// Plain holder for one system user. The user-listing code fills Name, Sid and
    /// SurveillanceType, with SurveillanceType holding the raw Type property string.
    /// </summary>
    public class SurveillanceUser
    {
        public string Name { get; set; }
        public string Sid { get; set; }
        public string SurveillanceType { get; set; }
        public TSVUserType TSVUserType { get; set; }
    }
}
