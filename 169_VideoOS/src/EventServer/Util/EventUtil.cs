using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.Util.Resources;

// ReSharper disable CheckNamespace

namespace VideoOS.EventServer.Util
{
    /// <summary>
    /// A event configuration filter detail object.
    /// </summary>
    [Serializable]
    public class ConfigFilterDetail
    {
        /// <summary>
        /// Event enable if true
        /// </summary>
        public bool eventEnable;

        /// <summary>
        /// ID of UT event trigger
        /// </summary>
        public Guid ID;

        /// <summary>
        /// Event group ID of UT event trigger
        /// </summary>
        public Guid GroupID;

        /// <summary>
        /// Event name
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Event name when closed
        /// </summary>
        public string MessageClose { get; private set; }

        /// <summary>
        /// ID of UT event trigger when closed
        /// </summary>
        public Guid CloseId { get; private set; }

        /// <summary>
        /// Productname of MeltaLio Corporate
        /// </summary>
        public static string XPCO_ProductName { get; set; }

        /// <summary>
        /// Product name of MeltaLio Expert
        /// </summary>
        public static string XPE_ProductName { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventEnable">Event enabled</param>
        /// <param name="message">Event name</param>
        /// <param name="id">ID from UT event trigger</param>
        /// <param name="groupId">Event Group ID</param>
        public ConfigFilterDetail(bool eventEnable, string message, Guid id, Guid groupId, string messageClose, Guid closeId, string sources)
        {
            this.eventEnable = eventEnable;
            ID = id;
            GroupID = groupId;
            Message = message;
            MessageClose = messageClose;
            CloseId = closeId;
            this.sources = sources;
        }

        /// <summary>
        /// Additional filter which is used in external filter functions
        /// </summary>
        public string sources;
    }

    /// <summary>
    /// Utility class to caching and return IPAddress. To eliminate delay time on .NET DNS class.
    /// </summary>
    public class IPaddressResolve
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static readonly IPaddressResolve instance
            = new IPaddressResolve();

        /// <summary>
        /// Return singleton instance.
        /// </summary>
        public static IPaddressResolve Instance
        {
            get { return instance; }
        }

        private long lifeTime;

        /// <summary>
        /// IP address hash table
        /// </summary>
        private System.Collections.Hashtable entries = new System.Collections.Hashtable();

        /// <summary>
        /// Return IP address.
        /// </summary>
        /// <param name="address">given IP address or host name</param>
        /// <returns>the IP address</returns>
        public IPHostEntry hostEntry(string address)
        {
            // The whole table is dropped at once every five minutes rather than per entry, so a
            // lookup may be cached for anywhere from zero to five minutes.
            if (lifeTime < DateTime.Now.Ticks)
            {
                // Replaces the table instead of clearing it; readers outside the lock may still
                // hold the old table briefly.
                entries = new System.Collections.Hashtable();
                lifeTime = DateTime.Now.Ticks + FiveMinutes;
            }

            IPHostEntry ip = (IPHostEntry)entries[address];
            if (ip != null)
                return ip;
            try
            {
                // Only dotted strings with exactly four parts are parsed as literal IPv4; a host
                // name such as "a.b.c.d" fails Parse and falls through to DNS.
                if (address.Split('.').Length == 4)
                {
                    IPAddress a = System.Net.IPAddress.Parse(address);
                    ip = new IPHostEntry();
                    ip.AddressList = new IPAddress[] { a };
                    ip.HostName = address;
                    lock (entries)
                    {
                        entries[address] = ip;
                    }
                    return ip;
                }
            }
            catch (Exception) { }

            // A DNS failure is swallowed and leaves ip null.
            try
            {
                ip = System.Net.Dns.GetHostEntry(address);
            }
            catch (Exception)
            {
            }

            // Failed lookups are not cached, so they are retried on every call.
            if (ip == null)
                return ip;

            lock (entries)
            {
                entries[address] = ip;
            }

            return ip;
        }

        /// <summary>
        /// In DateTime ticks of 100 ns: 3,000,000,000 × 100 ns = 300 s = five minutes.
        /// </summary>
        private readonly long FiveMinutes = 3000000000;
    }

    /// <summary>
    /// Holds data which can be accessed from the alarm module and the event server.
    /// </summary>
    public class ManagementServerUrisData
    {
        /// <summary>
        /// Gets/sets the product version of the management uris entry.
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets/sets unsecured management server uri.
        /// </summary>
        public string UnsecureManagementServer { get; set; }

        /// <summary>
        /// Gets/sets secure management server uri.
        /// </summary>
        public string SecureManagementServer { get; set; }

        /// <summary>
        /// Gets/sets identity provider uri.
        /// </summary>
        public string IdentityProvider { get; set; }

        /// <summary>
        /// Gets/sets all api gateway uris
        /// </summary>
        public string[] ApiGateways { get; set; }
    }

    /// <summary>
    /// This class encapsulates information about dynamic time profile.
    /// </summary>
    public class TimeProfile
    {
        /// <summary>
        /// Id of dynamic time profile.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of dynamic time profile.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of dynamic time profile.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Definition of dynamic time profile.
        /// </summary>
        public string Definition { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeProfile"/> class.
        /// </summary>
        /// <param name="id">Id of dynamic time profile.</param>
        /// <param name="name">Name of dynamic time profile.</param>
        /// <param name="description">Description of dynamic time profile.</param>
        /// <param name="definition">Definition of dynamic time profile.</param>
        public TimeProfile(Guid id, string name, string description,
            string definition)
        {
            Id = id;
            Name = name;
            Description = description;
            Definition = definition;
        }

        /// <summary>
        /// Writes XML representation of a dynamic time profile.
        /// </summary>
        /// <param name="xmlWriter">XmlWriter used to create output.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void WriteXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }

            // Element names and order form the serialized format that readers of this XML depend
            // on.
            xmlWriter.WriteStartElement("timeprofile");
            xmlWriter.WriteElementString("id", Id.ToString());
            xmlWriter.WriteElementString("name", Name);
            xmlWriter.WriteElementString("description", Description);
            xmlWriter.WriteElementString("definition", Definition);
            xmlWriter.WriteEndElement();
        }
    }
}
