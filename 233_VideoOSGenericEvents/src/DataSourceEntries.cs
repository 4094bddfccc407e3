/*
 * Holds the configured generic-event sources and turns each entry into sources the server can
 * listen on. DataSourceEntries keeps one shared, lock-guarded list of DataSourceEntry objects,
 * plus two factory entries that Reset copies into it. DataSourceBase carries the settings common
 * to both levels: name, guid, port, separator bytes, code page, logging, echo mode and the IPv4
 * and IPv6 allowed lists. A DataSourceEntry may ask for TCP, UDP or both, and IPv4, IPv6 or both.
 * CreateDataSources expands it into one to four DataSource objects, each with one fixed protocol
 * and family, which is what the server opens sockets for.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TextBox = System.Windows.Forms.TextBox;
using VideoOS.Generic.Events.Properties;
using System.Net.Sockets;

namespace VideoOS.Generic.Events
{
    /// <summary>
    /// Holds Generic Events Data Sources Entries
    /// </summary>
    public static class DataSourceEntries
    {
        /// <summary>
        /// Shared entry list; the List setter replaces it wholesale and Reset refills it in place,
        /// both under LockObject.
        /// </summary>
        static List<DataSourceEntry> _entries = new List<DataSourceEntry>();

        /// <summary>
        /// Exposed through LockObject so code outside this class can guard its own reads and edits
        /// of the list with the same lock.
        /// </summary>
        static object _lock = new object();

        /// <summary>
        /// List of Data Source Entries.
        /// </summary>
        public static List<DataSourceEntry> List
        {
            // The getter takes no lock and returns the live list, so code iterating it while
            // another thread may call Reset has to hold LockObject itself.
            get { return _entries; }
            set { lock (LockObject) { _entries = value; } }
        }

        static Guid _guidCompatible = new Guid("B867DB0C-BE9E-422B-B934-6FC7FA98C5D8");
        /// <summary>
        /// Compatible GUID
        /// </summary>
        public static Guid GuidCompatible
        {
            get { return _guidCompatible; }
        }
        static Guid _guidInternational = new Guid("8607BCCC-2BB5-4B47-A7DE-8225D14C4213");
        /// <summary>
        /// International GUID
        /// </summary>
        public static Guid GuidInternational
        {
            get { return _guidInternational; }
        }

        /// <summary>
        /// Factory entry that is only ever copied into the list: TCP and UDP over IPv4 on port
        /// 1234, no separator bytes, the system's default code page, full echo, empty allowed
        /// lists, and disabled.
        /// </summary>
        static DataSourceEntry _factoryCompatible = new DataSourceEntry(   // Porting of GenericEvents 10.4 or before
                                        Resources.DataSourceNameCompatible,
                                        GuidCompatible,  
                                        DataSourceEntry.ProtocolTypeEx.Both, DataSourceEntry.AddressFamilyEx.InterNetwork,
                                        1234,
                                        new byte[] { },                             // No Separator for Compatible
                                        System.Text.Encoding.Default.CodePage,      // Compatitble = Default Encoding
                                        false,                                      // Compatible -> no Log
                                        DataSourceBase.EchoType.Full,            // Compatible -> full Echo
                                        "",""
                                        ,false
                                        );
        /// <summary>
        /// Second factory entry: TCP only, on both IPv4 and IPv6, port 1235, CR LF separator,
        /// UTF-8, statistics echo, empty allowed lists, and also disabled, so after Reset neither
        /// factory entry opens a listener until it is enabled.
        /// </summary>
        static DataSourceEntry _factoryInternational = new DataSourceEntry(   // enhanced Version
                                        Resources.DataSourceNameInternational,
                                        _guidInternational,  
                                        DataSourceEntry.ProtocolTypeEx.Tcp, DataSourceEntry.AddressFamilyEx.Both,
                                        1235,
                                        new byte[] { 13,10 },   // CR LF
                                        System.Text.Encoding.UTF8.CodePage,         // UTF 8
                                        false,                                      // log off
                                        DataSourceBase.EchoType.Statistics,      // statistics echo only - full content would confuse the receiver
                                        "",""
                                        ,false
                                        );

        /// <summary>
        /// Resets the entries to the factory settings.
        /// </summary>
        public static void Reset()
        {
            lock (LockObject)
            {
                // Clears in place instead of allocating a new list, so holders of the list
                // reference see the reset contents.
                _entries.Clear();
                AddFactoryDataSourceEntries();
            }
        }

        /// <summary>
        /// Factory setting of Compatible Data Source Entry
        /// </summary>
        public static DataSourceEntry FactoryCompatibleDataSourceEntry
        {
            get { return _factoryCompatible; }
        }

        /// <summary>
        /// Factory setting of International Data Source Entry
        /// </summary>
        public static DataSourceEntry FactoryInternationalDataSourceEntry
        {
            get { return _factoryInternational; }
        }

        /// <summary>
        /// Put "Factory Settings" in "DataSourceEntries".
        /// </summary>
        static void AddFactoryDataSourceEntries()
        {
            // Copies are added so that property changes on list entries leave the factory entries
            // intact; the Separator array is passed on by reference, so editing its bytes in place
            // would affect both.
            _entries.Add(new DataSourceEntry(FactoryCompatibleDataSourceEntry));
            _entries.Add(new DataSourceEntry(FactoryInternationalDataSourceEntry));
        }

        /// <summary>
        /// Critical Section (Lock) Object
        /// </summary>
        public static object LockObject
        {
            get { return _lock; }
        }
    }

    /// <summary>
    /// Base of a Data Source.
    /// </summary>
    public class DataSourceBase
    {
        /// <summary>
        /// Port shared by every TCP or UDP socket created from this source.
        /// </summary>
        int _port;
        /// <summary>
        /// Separator bytes handed on to each DataSource; CR LF by default and empty for the
        /// compatible factory entry.
        /// </summary>
        byte[] _separator;
        /// <summary>
        /// Holds a code page number rather than an Encoding object, e.g. the value of
        /// Encoding.UTF8.CodePage.
        /// </summary>
        int _encoding;
        bool _log;
        EchoType _echo;
        string _name;
        Guid _guid;
        /// <summary>
        /// Semicolon-separated IPv4 patterns; the server also accepts '|' or whitespace between
        /// them, and an empty string admits only clients on this host.
        /// </summary>
        string _allowed;
        /// <summary>
        /// IPv6 counterpart of _allowed, consulted only for peers connecting over IPv6.
        /// </summary>
        string _allowed6;

        /// <summary>
        /// Protected default constructor
        /// </summary>
        protected DataSourceBase() { }

        /// <summary>
        /// Constructor with default values
        /// </summary>
        /// <param name="name">Arbitrary Name</param>
        /// <param name="guid">Arbitrary Guid</param>
        public DataSourceBase(string name, Guid guid)
        {
            _name = name;
            _guid = guid;
            // Defaults: port 1234, CR LF separator, UTF-8, logging on, statistics echo, and empty
            // allowed lists, which in the server admit only clients on this host.
            _port = 1234;
            _separator = new byte[] { 13, 10 };         // CR LF
            _encoding = System.Text.Encoding.UTF8.CodePage;
            _log = true;
            _echo = EchoType.Statistics;
            _allowed = "";
            _allowed6 = "";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Arbitrary Name</param>
        /// <param name="guid">Arbitrary Guid</param>
        /// <param name="port">Port</param>
        /// <param name="separator">Separator</param>
        /// <param name="encoding">Encoding</param>
        /// <param name="log">True - Log everything to Event Viewer (Slow)</param>
        /// <param name="echo">Echo received data in different formats</param>
        /// <param name="allowed">Allowed IPv4 addresses or ranges, separated by ';'</param>
        /// <param name="allowed6">Allowed IPv6 addresses or ranges, separated by ';'</param>
        public DataSourceBase(string name, Guid guid, int port, byte[] separator,
            int encoding, bool log, EchoType echo, string allowed, string allowed6)
        {
            _name = name;
            _guid = guid;
            _port = port;
            // The separator array is stored as given, not copied, so instances built from the same
            // array share it.
            _separator = separator;
            _encoding = encoding;
            _log = log;
            _echo = echo;
            _allowed = allowed;
            _allowed6 = allowed6;
        }

        /// <summary>
        /// Echo type.
        /// </summary>
        public enum EchoType
        {
            /// <summary>
            /// Full
            /// </summary>
            Full,
            /// <summary>
            /// Statistics
            /// </summary>
            Statistics,
            /// <summary>
            /// None
            /// </summary>
            None
        };

        /// <summary>
        /// Data Source Name
        /// </summary>
        public string Name { 
            get { return _name; } 
            set { _name = value; } 
        }
        /// <summary>
        /// Guid
        /// </summary>
        public Guid Guid  {
            get { return _guid; } 
            set { _guid = value; } 
        }
        /// <summary>
        /// Port
        /// </summary>
        public int Port {
            get { return _port; }
            set { _port = value; }
        }
        /// <summary>
        /// Separator (CR LF)
        /// </summary>
        public byte[] Separator { 
            get { return _separator; } 
            set { _separator = value; } 
        }
        /// <summary>
        /// Encoding
        /// </summary>
        public int Encoding { 
            get { return _encoding; } 
            set { _encoding = value; } 
        }
        /// <summary>
        /// True - Log packets etc to Log
        /// </summary>
        public bool Log { 
            get { return _log; } 
            set { _log = value; } 
        }
        /// <summary>
        /// Echo received data in different formats
        /// </summary>
        public EchoType Echo {
            get { return _echo; }
            set { _echo = value; }
        }
        /// <summary>
        /// List of IPv4 allowed, separated by ';'
        /// </summary>
        public string Allowed {
            get { return _allowed; }
            set { _allowed = value; }
        }
        /// <summary>
        /// List of IPv6 allowed, separated by ';'
        /// </summary>
        public string Allowed6 {
            get { return _allowed6; }
            set { _allowed6 = value; }
        }
    }

    /// <summary>
    /// Represents a Data Source.
    /// </summary>
    public class DataSource : DataSourceBase
    {
        /// <summary>
        /// Set only by the constructors and exposed read-only, so each DataSource stands for
        /// exactly one socket type and one address family.
        /// </summary>
        ProtocolType _protocol;
        AddressFamily _family;

        /// <summary>
        /// Protected default constructor
        /// </summary>
        protected DataSource() { }

        /// <summary>
        /// Constructor with default-values.
        /// </summary>
        /// <param name="name">Arbitrary Name</param>
        /// <param name="guid">Arbitrary Guid</param>
        public DataSource(string name, Guid guid)
            : base(name, guid)
        {
            // Defaults to TCP over IPv4.
            _protocol = ProtocolType.Tcp;
            _family = AddressFamily.InterNetwork;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Arbitrary Name</param>
        /// <param name="guid">Arbitrary Guid</param>
        /// <param name="protocol">Protocol</param>
        /// <param name="family">Address Family</param>
        /// <param name="port">Port</param>
        /// <param name="separator">Separator</param>
        /// <param name="encoding">Encoding</param>
        /// <param name="log">True - Log packets etc to Log</param>
        /// <param name="echo">Echo received data in different formats</param>
        /// <param name="allowed">List of IPv4 allowed, separated by ';'</param>
        /// <param name="allowed6">List of IPv6 allowed, separated by ';'</param>
        public DataSource(string name, Guid guid,
            ProtocolType protocol, AddressFamily family,
            int port, byte[] separator, int encoding, bool log, EchoType echo, string allowed, string allowed6)
            : base(name, guid, port, separator, encoding, log, echo, allowed, allowed6)
        {
            _protocol = protocol;
            _family = family;
        }

        /// <summary>
        /// Protocol
        /// </summary>
        public ProtocolType Protocol {
            get { return _protocol; }
        }
        /// <summary>
        /// Address Family
        /// </summary>
        public AddressFamily AddressFamily {
            get { return _family; }
        }
    }

    /// <summary>
    /// Represents a Data Source Entry.
    /// </summary>
    public class DataSourceEntry : DataSourceBase
    {
        /// <summary>
        /// Replacement-type for ProtocolType, because ProtocolType is missing 'Both'.
        /// </summary>
        public enum ProtocolTypeEx
        {
            /// <summary>
            /// TCP
            /// </summary>
            Tcp,
            /// <summary>
            /// UDP
            /// </summary>
            Udp,
            /// <summary>
            /// TCP + UDP
            /// </summary>
            Both
        }

        /// <summary>
        /// Replacement-type for AddressFamily, because AddressFamily is missing 'Both'
        /// </summary>
        public enum AddressFamilyEx
        {
            /// <summary>
            /// IPv4
            /// </summary>
            InterNetwork,
            /// <summary>
            /// IPv6
            /// </summary>
            InterNetworkV6,
            /// <summary>
            /// IPv4 + IPv6
            /// </summary>
            Both
        }

        /// <summary>
        /// Unlike on DataSource, these may be Both, which CreateDataSources expands into several
        /// DataSource objects.
        /// </summary>
        ProtocolTypeEx _protocol;
        AddressFamilyEx _family;
        /// <summary>
        /// When false, CreateDataSources returns nothing and the entry opens no listener.
        /// </summary>
        bool _enabled;

        /// <summary>
        /// Protected default constructor
        /// </summary>
        protected DataSourceEntry() { }

        /// <summary>
        /// Copy-Constructor: Needed when using a non UI-Thread in Client but Admin-Thread Entries.
        /// </summary>
        /// <param name="dse">(cross thread) other DataSourceEntry</param>
        public DataSourceEntry(DataSourceEntry dse)
            : base(dse.Name, dse.Guid, dse.Port, dse.Separator, dse.Encoding, dse.Log, dse.Echo, dse.Allowed, dse.Allowed6)
        {
            // Copies protocol, family and enabled flag; the base call copies the remaining
            // settings and shares the Separator array with the other entry.
            _protocol = dse.Protocol;
            _family = dse.AddressFamily;
            _enabled = dse.Enabled;
        }

        /// <summary>
        /// Constructor with default Data Source Entry values.
        /// </summary>
        /// <param name="name">Arbitrary Name</param>
        /// <param name="guid">Arbitrary Guid</param>
        public DataSourceEntry(string name, Guid guid)
            : base(name, guid)
        {
            // Defaults to an enabled TCP entry over IPv4.
            _protocol = ProtocolTypeEx.Tcp;
            _family = AddressFamilyEx.InterNetwork;
            _enabled = true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Arbitrary Name</param>
        /// <param name="guid">Arbitrary Guid</param>
        /// <param name="protocol">Protocol</param>
        /// <param name="family">Address Family</param>
        /// <param name="port">Port</param>
        /// <param name="separator">Separator</param>
        /// <param name="encoding">Encoding</param>
        /// <param name="log">True: yells everything to Event Viewer</param>
        /// <param name="echo">Echo received data in different formats</param>
        /// <param name="allowed">List of IPv4 allowed, separated by ';'</param>
        /// <param name="allowed6">List of IPv6 allowed, separated by ';'</param>
        /// <param name="enabled">Enabled</param>
        public DataSourceEntry(string name, Guid guid,
            ProtocolTypeEx protocol, AddressFamilyEx family,
            int port, byte[] separator, int encoding, bool log, EchoType echo, string allowed, string allowed6, bool enabled)
            : base(name, guid, port, separator, encoding, log, echo, allowed, allowed6)
        {
            _protocol = protocol;
            _family = family;
            _enabled = enabled;
        }

        /// <summary>
        /// Enabled
        /// </summary>
        public bool Enabled { 
            get { return _enabled; } 
            set { _enabled = value; } 
        }
        /// <summary>
        /// Protocol
        /// </summary>
        public ProtocolTypeEx Protocol {
            get { return _protocol; }
            set { _protocol = value; }
        }
        /// <summary>
        /// Address Family
        /// </summary>
        public AddressFamilyEx AddressFamily {
            get { return _family; }
            set { _family = value; }
        }

        /// <summary>
        /// Create Data Sources according Address-Family and Protocol.
        /// </summary>
        /// <returns>Data Sources, empty when disabled.</returns>
        public DataSource[] CreateDataSources()
        {
            // A disabled entry returns an empty array rather than null, so callers can loop over
            // the result unconditionally.
            if (!Enabled)
                return new DataSource[] { };
            // Both families with both protocols give four sources, in the order TCP/IPv4,
            // UDP/IPv4, TCP/IPv6, UDP/IPv6; all use the same port and carry both allowed lists.
            if (AddressFamily == AddressFamilyEx.Both && Protocol == ProtocolTypeEx.Both)
            {
                return new DataSource[]{
                        new DataSource(Name, Guid, ProtocolType.Tcp, System.Net.Sockets.AddressFamily.InterNetwork, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6),
                        new DataSource(Name, Guid, ProtocolType.Udp, System.Net.Sockets.AddressFamily.InterNetwork, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6),
                        new DataSource(Name, Guid, ProtocolType.Tcp, System.Net.Sockets.AddressFamily.InterNetworkV6, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6),
                        new DataSource(Name, Guid, ProtocolType.Udp, System.Net.Sockets.AddressFamily.InterNetworkV6, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6)
                };
            }
            else if (AddressFamily == AddressFamilyEx.Both && Protocol == ProtocolTypeEx.Tcp)
            {
                return new DataSource[]{
                        new DataSource(Name, Guid, ProtocolType.Tcp, System.Net.Sockets.AddressFamily.InterNetwork, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6),
                        new DataSource(Name, Guid, ProtocolType.Tcp, System.Net.Sockets.AddressFamily.InterNetworkV6, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6)
                };
            }
            else if (AddressFamily == AddressFamilyEx.Both && Protocol == ProtocolTypeEx.Udp)
            {
                return new DataSource[]{
                        new DataSource(Name, Guid, ProtocolType.Udp, System.Net.Sockets.AddressFamily.InterNetwork, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6),
                        new DataSource(Name, Guid, ProtocolType.Udp, System.Net.Sockets.AddressFamily.InterNetworkV6, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6)
                };
            }
            else if (AddressFamily == AddressFamilyEx.InterNetwork && Protocol == ProtocolTypeEx.Both)
            {
                return new DataSource[]{
                        new DataSource(Name, Guid, ProtocolType.Tcp, System.Net.Sockets.AddressFamily.InterNetwork, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6),
                        new DataSource(Name, Guid, ProtocolType.Udp, System.Net.Sockets.AddressFamily.InterNetwork, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6)
                };
            }
            else if (AddressFamily == AddressFamilyEx.InterNetworkV6 && Protocol == ProtocolTypeEx.Both)
            {
                return new DataSource[]{
                        new DataSource(Name, Guid, ProtocolType.Tcp, System.Net.Sockets.AddressFamily.InterNetworkV6, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6),
                        new DataSource(Name, Guid, ProtocolType.Udp, System.Net.Sockets.AddressFamily.InterNetworkV6, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6)
                };
            }
            // No Both value reaches this point, because every Both combination returned above, so
            // exactly one source is created; e.g. InterNetworkV6 with Udp gives a single UDP
            // source over IPv6.
            DataSource[] du = new DataSource[1];
            // Anything other than InterNetwork maps to IPv6, and on the next line anything other
            // than Tcp maps to UDP.
            System.Net.Sockets.AddressFamily af = AddressFamily == AddressFamilyEx.InterNetwork ? System.Net.Sockets.AddressFamily.InterNetwork : System.Net.Sockets.AddressFamily.InterNetworkV6;
            ProtocolType pt = Protocol == ProtocolTypeEx.Tcp ? ProtocolType.Tcp : ProtocolType.Udp;
            du[0] = new DataSource(Name, Guid, pt, af, Port, Separator, Encoding, Log, Echo, Allowed, Allowed6);
            return du;
        }
    }
}
