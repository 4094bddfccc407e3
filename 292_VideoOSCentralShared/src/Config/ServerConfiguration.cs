using System;
using System.Collections;
using System.IO;
using System.Xml;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Config
{
	/// <summary>
	/// Server information
	/// </summary>
	public class Server : PropertyClass
	{
		protected Guid _Id;
		protected Guid _userId;
		protected Uri _serverUri;
		protected ArrayList _groups = new ArrayList();

		/// <summary>
		/// Creates a new <see cref="Server"/>
		/// </summary>
		/// <param name="serverUri"></param>
		/// <param name="userId"></param>
		public Server(Uri serverUri, Guid userId) 
		{
			// Every server made through this constructor gets a fresh id.
			_Id = Guid.NewGuid();
			_userId = userId;
			_serverUri = serverUri;
		}
		/// <summary>
		/// Constructor to be used when reading server data from configuration
		/// </summary>
		/// <param name="serverNode"></param>
		public Server(XmlNode serverNode) : base(serverNode)
		{
			// The id, userid and serveruri attributes must all be present and valid; otherwise the
			// attribute lookup or the Guid/Uri parsing throws.
			_Id = new Guid(serverNode.Attributes["id"].InnerXml);
			_userId = new Guid(serverNode.Attributes["userid"].InnerXml);
			_serverUri = new Uri(serverNode.Attributes["serveruri"].InnerXml);
		}
		/// <summary>
		/// Id of server
		/// </summary>
		public Guid Id { get { return _Id; } }
		/// <summary>
		/// Id of user
		/// </summary>
		public Guid UserId { get { return _userId; } }
		/// <summary>
		/// URI of server
		/// </summary>
		public Uri ServerUri { get { return _serverUri; } }
		/// <summary>
		/// Get collection of groups this server belongs to
		/// </summary>
		public ArrayList Groups { get { return _groups; } }

		/// <summary>
		/// Groups are not written, so they are empty after a round trip through XML.
		/// </summary>
		internal void Serialize(XmlTextWriter xmlTextWriter)
		{
			xmlTextWriter.WriteStartElement("server");
			xmlTextWriter.WriteAttributeString("id", _Id.ToString());
			xmlTextWriter.WriteAttributeString("userid", _userId.ToString());
			xmlTextWriter.WriteAttributeString("serveruri", _serverUri.ToString());
			// Base properties are written inside the server element, after its attributes, so the
			// element has the shape that the XmlNode constructor reads back.
			base.Serialize(xmlTextWriter);
			xmlTextWriter.WriteEndElement();
		}
	}

	/// <summary>
	/// Service configuration.
	/// </summary>
	public class Configuration
	{
		protected User _user;
		protected Server _server;

		/// <summary>
		/// Construct a new <see cref="Configuration"/>
		/// </summary>
		/// <param name="user">User data</param>
		/// <param name="server">Server data</param>
		public Configuration(User user, Server server) 
		{
			_user = user;
			_server = server;
		}
		/// <summary>
		/// User data
		/// </summary>
		public User User { get { return _user; } }
		/// <summary>
		/// Server data
		/// </summary>
		public Server Server { get { return _server; } }
        /// <summary>
        /// Serialized user data
        /// </summary>
        /// <returns></returns>
		public XmlDocument SerializeUser()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlTextWriter xmlTextWriter = new XmlTextWriter(stream, System.Text.Encoding.UTF8))
				{
					// The argument true writes standalone="yes".
					xmlTextWriter.WriteStartDocument(true);
					_user.Serialize(xmlTextWriter);
					xmlTextWriter.WriteEndDocument();

					// The writer must be flushed and the stream rewound before loading, or the
					// load sees incomplete data.
					xmlTextWriter.Flush();
					stream.Position = 0;

					// The document is fully loaded before the streams are disposed, so it does not
					// depend on them.
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.Load(stream);
					return xmlDoc;
				}
			}
		}
        /// <summary>
        /// Serialized server data
        /// </summary>
        /// <returns></returns>
        public XmlDocument SerializeServer()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlTextWriter xmlTextWriter = new XmlTextWriter(stream, System.Text.Encoding.UTF8))
				{
					xmlTextWriter.WriteStartDocument(true);
					_server.Serialize(xmlTextWriter);
					xmlTextWriter.WriteEndDocument();

					xmlTextWriter.Flush();
					stream.Position = 0;

					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.Load(stream);
					return xmlDoc;
				}
			}
		}
	}
}
