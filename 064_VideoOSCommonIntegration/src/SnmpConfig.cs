/*
 * Holds four SNMP agent settings with built-in defaults and overrides them from an XML file in
 * OemResources.Instance.ResourcePackageDirectory. The two static factories only choose the file
 * name, and the private constructor loads it at once, so a missing, unreadable or malformed file
 * makes the factory call throw. Each child of the "configuration" root is optional, and an absent
 * element leaves its default in place. After loading, only RemotingPort can still be changed.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// SNMP agent configuration read from an xml config file.
	/// </summary>
	public class SnmpConfig
	{
		/// <summary>
		/// Defaults, kept whenever the matching element is absent from the file.
		/// </summary>
		private string	_oidPrefix = ".1.3.6.1.4.1.24149";		
		private string	_trapGroupOid = ".1.3.6.1.4.1.24149.1.2.1";
		private int		_remotingPort = 6475;		
		private string	_snmpTrapNamedEvent = "VideoOSSNMPTrapEventSrv";

		/// <summary>
		/// Returns the oid prefix
		/// </summary>
		public string OidPrefix
		{
			[DebuggerStepThrough]
			get{ return _oidPrefix; }
		}	

		/// <summary>
		/// Returns the Trap group oid
		/// </summary>
		public string TrapGroupOid
		{
			[DebuggerStepThrough]
			get{ return _trapGroupOid; }
		}	

		/// <summary>
		/// Returns the remoting port
		/// </summary>
		public int RemotingPort
		{
			[DebuggerStepThrough]
			get{ return _remotingPort;}
			[DebuggerStepThrough]
			set{ _remotingPort = value;}
		}	

		/// <summary>
		/// Returns the snmpTrapNamedEvent
		/// </summary>
		public string SnmpTrapNamedEvent
		{
			[DebuggerStepThrough]
			get{ return _snmpTrapNamedEvent; }
		}						

		/// <summary>
		/// Loading happens in the constructor, so each instance shows the file as it was at
		/// creation.
		/// </summary>
		private SnmpConfig(string configName)
		{
			LoadXML(configName);
		}

		/// <summary>
		/// Creates a SnmpConfig objects reflecting the SNMP agent xml config file
		/// </summary>
		public static SnmpConfig ServerSnmpConfig()
		{    
			return new SnmpConfig("SNMPAGNTSRV.dll.config");
		}

		/// <summary>
		/// Creates a SnmpConfig objects reflecting the SNMP recorder agent xml config file
		/// </summary>
		public static SnmpConfig RecorderSnmpConfig()
		{    
			return new SnmpConfig("SNMPAGNT.dll.config");
		}

		private void LoadXML(string configName)
		{
			XmlDocument doc = null;

			try
			{				
				// Load the XML data into the XMLDocument				
				doc = new XmlDocument();
				// The file name is joined to the resource package directory, so both factories
				// read from that one folder.
				using (XmlTextReader xmlReader = new XmlTextReader(Path.Combine(OemResources.Instance.ResourcePackageDirectory, configName)))
				{
					// A null resolver keeps the reader from fetching external resources such as
					// DTDs or entities referenced by the file.
					xmlReader.XmlResolver = null;
					doc.Load(xmlReader);
				}

				// The indexer returns the first element with that exact name and null if none
				// exists, so a root with another name or casing is rejected.
				XmlNode configurationNode = doc["configuration"];
				if (configurationNode == null)
					throw new VideoOS.Common.Integration.Configuration.InvalidConfigurationException("'configuration' node missing in snmp config");

				// Each lookup may be null; the Parse methods treat null as "keep the default".
				ParseOidPrefix(configurationNode["oidPrefix"]);
				ParseTrapGroupOid(configurationNode["trapGroupOid"]);
				ParseRremotingPort(configurationNode["remotingPort"]);
				ParseSnmpTrapNamedEvent(configurationNode["snmpTrapNamedEvent"]);
			}
			catch( OutOfMemoryException )
			{
				throw;
			}
			catch( Exception )
			{
				throw;
			}
		}

		private void ParseOidPrefix(XmlElement oidPrefix)
		{
			if (oidPrefix == null)
				return;

			// InnerText is taken without trimming, so an empty element sets an empty prefix.
			_oidPrefix = oidPrefix.InnerText;
		}

		private void ParseTrapGroupOid(XmlElement trapOidPrefix)
		{
			if (trapOidPrefix == null)
				return;

			_trapGroupOid = trapOidPrefix.InnerText;
		}

		private void ParseRremotingPort(XmlElement remotingPort)
		{
			if (remotingPort == null)
				return;

			// Convert.ToInt32 throws FormatException for empty or non-numeric text and
			// OverflowException outside the Int32 range, and either one leaves the factory call.
			_remotingPort = Convert.ToInt32(remotingPort.InnerText, CultureInfo.InvariantCulture);
		}
		
		private void ParseSnmpTrapNamedEvent(XmlElement snmpTrapNamedEvent)
		{
			if (snmpTrapNamedEvent == null)
				return;

			// An empty element gives an empty name here, which SnmpManager then prefixes with
			// "Global\\".
			_snmpTrapNamedEvent	= snmpTrapNamedEvent.InnerText;
		}
	}
}
