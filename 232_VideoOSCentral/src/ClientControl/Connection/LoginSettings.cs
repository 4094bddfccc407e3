using System;
using System.Net;
using System.IO;
using System.Globalization;

namespace VideoOS.Central.ClientControl.Connection
{
	/// <summary>
	/// Stores settings in a login form 
	/// </summary>
	public class LoginSettings
	{
		private CredentialCache _Credentials;
		private NetworkCredential _NetworkCredential;
		private string _UserName;
		private string _Password;
		private string _DomainName;
		private bool _UseDefaultCredentials = true;
		private Uri _ServerUri;
		private bool _AutoConnect;
		private bool _isLoadedFromDisk;
		/// <summary>
		/// Folder holding login.xml, used by Save(), Load() and Clear(). It is null when the
		/// parameterless constructor is used.
		/// </summary>
		private string _logionHistoryFolder;

		/// <summary>
		/// Gets the credentials.
		/// </summary>
		/// <value>The credentials.</value>
		public CredentialCache Credentials
		{
			get
			{
				return _Credentials;
			}
		}

		/// <summary>
		/// Gets the network credential.
		/// </summary>
		/// <value>The network credential.</value>
		public NetworkCredential NetworkCredential
		{
			get
			{
				return _NetworkCredential;
			}
		}

		/// <summary>
		/// Gets the name of the user.
		/// </summary>
		/// <value>The name of the user.</value>
		public string UserName
		{
			get
			{
				return _UserName;
			}
		}

		/// <summary>
		/// Gets the password.
		/// </summary>
		/// <value>The password.</value>
		public string Password
		{
			get
			{
				return _Password;
			}
		}


		/// <summary>
		/// Gets the name of the domain.
		/// </summary>
		/// <value>The name of the domain.</value>
		public string DomainName
		{
			get
			{
				return _DomainName;
			}
		}

		/// <summary>
		/// Gets a value indicating whether default credentials are used.
		/// </summary>
		/// <value><c>true</c> if default credentials are used; otherwise, <c>false</c>.</value>
		public bool UseDefaultCredentials
		{
			get
			{
				return _UseDefaultCredentials;
			}
            set
            {
                _UseDefaultCredentials = value;
            }
		}

		/// <summary>
		/// Gets or sets the server URI.
		/// </summary>
		/// <value>The server URI.</value>
		public Uri ServerUri
		{
			get
			{
				return _ServerUri;
			}
			set
			{
				_ServerUri = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to auto connect.
		/// </summary>
		/// <value><c>true</c> if to auto connect; otherwise, <c>false</c>.</value>
		public bool AutoConnect
		{
			get
			{
				return _AutoConnect;
			}
			set
			{
				_AutoConnect = value;
			}
		}

        /// <summary>
        /// Initializes a new login settings.
        /// </summary>
        /// <param name="logionHistoryFolder">The logion history folder.</param>
		public LoginSettings(string logionHistoryFolder)
		{
            _logionHistoryFolder = logionHistoryFolder;
        }

        /// <summary>
        /// Initializes a new login settings.
        /// </summary>
        public LoginSettings()
        {
        }

		/// <summary>
		/// Saves the settings.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <remarks>NOTE: Save and Load of login settings does not work if IIS runs on the client (PSS 2007083000022)</remarks>
		public void Save(string filename)
		{
			try
			{
				// create a writer and open the file
				FileStream file = new FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
				Save(file);
				file.Close();
			}
			catch (Exception)
			{
			}
		}

        /// <summary>
        /// Saves the login settings.
        /// </summary>
        /// <param name="stream">The stream.</param>
		public void Save(Stream stream)
		{
			System.Xml.XmlTextWriter xmlwriter = new System.Xml.XmlTextWriter(stream, System.Text.Encoding.UTF8);
			xmlwriter.Formatting = System.Xml.Formatting.Indented;

			xmlwriter.WriteStartDocument();
			xmlwriter.WriteStartElement("login");
			xmlwriter.WriteStartElement("lastlogin");
			// ServerUri must be set before saving. The password is never written to the file.
			xmlwriter.WriteElementString("serveruri", ServerUri.ToString());

			// With default credentials the names are written empty. Load later replaces them with
			// the current Windows identity.
			if (UseDefaultCredentials == true)
			{
				xmlwriter.WriteElementString("username", "");
				xmlwriter.WriteElementString("domainname", "");
			}
			else
			{
				xmlwriter.WriteElementString("username", UserName.ToString());
				xmlwriter.WriteElementString("domainname", DomainName.ToString());
			}

			// Invariant culture writes "True"/"False", which Convert.ToBoolean in Load parses
			// back.
			xmlwriter.WriteElementString("autoconnect", AutoConnect.ToString(CultureInfo.InvariantCulture));
			xmlwriter.WriteElementString("usedefaultcredentials", UseDefaultCredentials.ToString(CultureInfo.InvariantCulture));
			xmlwriter.WriteEndElement();
			xmlwriter.WriteEndElement();
			xmlwriter.WriteEndDocument();
			xmlwriter.Flush();
			xmlwriter.Close();
		}

        /// <summary>
        /// Deletes the login settings XML file.
        /// </summary>
		public void Clear()
		{
			string lastLoginPlace = System.IO.Path.Combine(_logionHistoryFolder, "login.xml");
            // File.Delete does nothing if the file does not exist.
            File.Delete(lastLoginPlace);
		}

        /// <summary>
        /// Saves the login settings XML file.
        /// </summary>
		public void Save()
		{
			string lastLoginPlace = System.IO.Path.Combine(_logionHistoryFolder, "login.xml");
			Save(lastLoginPlace);
		}

        /// <summary>
        /// Loads the login settings XML file.
        /// </summary>
		public void Load()
		{
            // When the file is absent nothing is loaded, and IsLoadedFromDisk stays false.
            if (File.Exists(System.IO.Path.Combine(_logionHistoryFolder, "login.xml")))
            {
                string lastLoginPlace = System.IO.Path.Combine(_logionHistoryFolder, "login.xml");
                Load(lastLoginPlace);
            }
		}

        /// <summary>
        /// Loads the login settings.
        /// </summary>
        /// <param name="filename">The filename.</param>
		public void Load(string filename)
		{
			try
			{
				FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read);
				Load(file);
				file.Close();
			}
			catch (Exception)
			{
			}
            // Set even when reading or parsing failed. It means a load was attempted, not that it
            // succeeded.
            _isLoadedFromDisk = true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is loaded from disk.
        /// </summary>
        public bool IsLoadedFromDisk
        {
            get
            {
                return _isLoadedFromDisk;
            }
        }

		/// <summary>
		/// Loads settings from a stream. The stream must contain an XML document with session information.
		/// </summary>
		/// <param name="stream">The stream.</param>
		public void Load(Stream stream)
		{
			System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
			// With no resolver, external DTDs and entities in the file are not fetched.
			xmldoc.XmlResolver = null;
			xmldoc.Load(stream);

			// Loads server URI
			_ServerUri = new Uri(xmldoc.SelectSingleNode("/login/lastlogin/serveruri").InnerText);
			_UserName = xmldoc.SelectSingleNode("/login/lastlogin/username").InnerText;
			_DomainName = xmldoc.SelectSingleNode("/login/lastlogin/domainname").InnerText;
			_AutoConnect = Convert.ToBoolean(xmldoc.SelectSingleNode("/login/lastlogin/autoconnect").InnerText, CultureInfo.InvariantCulture);
			_UseDefaultCredentials = Convert.ToBoolean(xmldoc.SelectSingleNode("/login/lastlogin/usedefaultcredentials").InnerText, CultureInfo.InvariantCulture);

			// The stored username and domain are replaced by the current Windows user.
			if (_UseDefaultCredentials)
			{
				SetDefaultCredentials(_ServerUri);
			}
		}

        /// <summary>
        /// Sets the non default credentials.
        /// </summary>
        /// <param name="serverUri">The server URI.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <param name="domainName">Name of the domain.</param>
        public void SetNonDefaultCredentials(Uri serverUri, string userName, string password, string domainName)
		{
			_ServerUri = serverUri;
			_Credentials = new CredentialCache();
			_NetworkCredential = new NetworkCredential(userName, password, domainName);
			_UseDefaultCredentials = false;

			//Negotiate=Use Kerberos or NTLM authentication
			Credentials.Add(ServerUri, "Negotiate", _NetworkCredential);

			_UserName = userName;
			_Password = password;
			_DomainName = domainName;
			_UseDefaultCredentials = false;
		}

        /// <summary>
        /// Sets the default credentials.
        /// </summary>
        /// <param name="serverUri">The server URI.</param>
        public void SetDefaultCredentials(Uri serverUri)
		{
			_ServerUri = serverUri;
			System.Security.Principal.WindowsIdentity user;
			user = System.Security.Principal.WindowsIdentity.GetCurrent();

			string[] userClean = user.Name.Split('\\');
			_DomainName = userClean[0];
			_UserName = userClean[1];
			// Default credentials keep no password or credential cache.
			_Password = null;
			_UseDefaultCredentials = true;
			_Credentials = null;
			_NetworkCredential = null;
		}
	}
}
