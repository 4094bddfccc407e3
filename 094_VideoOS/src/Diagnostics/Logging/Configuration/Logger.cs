using System;
using System.Configuration;
using System.Xml;

namespace VideoOS.Diagnostics.Logging.Configuration
{
	/// <summary>
	/// Information stored about each Logger that will be instantiated
	/// </summary>
	internal class Logger
	{
		string _name;
		AppenderCollection _appenders;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="loggerNode">An XmlNode containing information form the configuration specific to a particular logger.</param>
		public Logger(XmlNode loggerNode)
		{
			// A null node is rejected up front, so the failure names the real cause instead of
			// coming from the Attributes access.
			if (loggerNode == null) throw new NullReferenceException("Xml node passed to Logger constructor cannot be null");

			XmlNode nameAttributeNode = loggerNode.Attributes.GetNamedItem("name");
			if (nameAttributeNode == null)
				throw new ConfigurationErrorsException("A 'Logger' was defined without a 'name' attribute in the configuration file. A 'Logger' must have a name defined.");
			if (nameAttributeNode.Value.Length == 0)
				throw new ConfigurationErrorsException("A 'Logger' was defined without an empty 'name' attribute in the configuration file. A 'Logger' must have a name defined.");
			this._name = nameAttributeNode.Value;
            
			// Instantiate appenders - this is the destinations that will be used by this logger
			this._appenders = new AppenderCollection();
			// A logger with no Appender elements is valid and ends up with an empty collection.
			foreach (XmlNode appenderNode in loggerNode.SelectNodes("Appender"))
			{
				// The appender reads the name of this logger, so _name has to be set before this
				// loop.
				Appender apnd = new Appender(appenderNode, this);
				_appenders.Add(apnd);
			}
		}

		/// <summary>
		/// The logger's name.
		/// </summary>
		public string Name
		{
			get { return this._name; }
		}

		/// <summary>
		/// The collection of appenders associated with this logger. 
		/// It is not normal to add more appenders directly - normal methods do not pick up modifications made this way not to mention it doesn't make sense programmatically
		/// </summary>
		public AppenderCollection Appenders
		{
			get { return this._appenders; }
		}
	}
}
