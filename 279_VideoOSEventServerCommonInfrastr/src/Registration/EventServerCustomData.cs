/*
 * Converts between a Version and the small XML service data
 * <EventServer><Version>x.y[letter]</Version></EventServer>, where the optional lowercase letter
 * stands for the Revision field ('a' is 1, 'b' is 2). GetEventServerVersion parses the XML. It
 * falls back to DefaultVersion (0.0) on empty input, a missing node or text the pattern rejects.
 * GetEventServerServiceData writes the same shape, so "2.3b" and Version(2,3,0,2) round-trip.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Common.Infrastructure.Registration
{
	/// <summary>
	/// Utility class for EVS service data
	/// </summary>
	public class EventServerCustomData
	{
		/// <summary>
		/// Extract a serverversion from a custom data XML.
		/// Valid versions are in the form 1.1, or 1.1a
		/// </summary>
		/// <param name="serviceData"></param>
		/// <returns>The serverversion extracted from parameter. 0 if version if not valid</returns>
		public static Version GetEventServerVersion(string serviceData)
		{
			if (string.IsNullOrWhiteSpace(serviceData))
			{
				return DefaultVersion;
			}

			string version = null;


			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(serviceData)))
			{
				using (var xmlReader = XmlReader.Create(stream, SecureXmlReaderSettings.Settings))
				{
					var xdoc = new XmlDocument();
					// Malformed XML is not caught here; the XmlException reaches the caller.
					xdoc.Load(xmlReader);

					// The path is relative to the document, so the root element must be
					// EventServer.
					var versNode = xdoc.SelectSingleNode(@"EventServer/Version");
					if (versNode != null)
					{
						if (versNode.HasChildNodes && versNode.InnerText != string.Empty)
						{
							version = versNode.InnerText;
						}
					}
				}
			}

			if (string.IsNullOrWhiteSpace(version))
			{
				return DefaultVersion;
			}
			//the version is on the form 'x.yz' or 'x.y'

			var m = Regex.Match(version, @"^(?<major>\d+)\.(?<minor>\d+)(?<revision>[a-z]?)$");
			// The pattern allows at most one lowercase letter after major.minor, so "1.10" and
			// "1.1a" match, while "1.1.2" or "1.1A" give DefaultVersion.
			if (m.Success)
			{
				var major = 0;
				try
				{
					// A digit run too long for int makes Parse throw, and the part then stays 0.
					major = int.Parse(m.Groups["major"].Value);
				}
				catch
				{
				}
				var minor = 0;
				try
				{
					minor = int.Parse(m.Groups["minor"].Value);
				}
				catch
				{
				}
				var revision = 0;
				try
				{
					// With no letter the group is empty, so indexing throws and revision stays 0.
					// Otherwise 'a' gives 1 and 'c' gives 3; the pattern keeps the result at least
					// 1.
					revision = Math.Max(m.Groups["revision"].Value[0] - 'a' + 1, 0);
				}
				catch
				{
				}

				// The letter goes into the fourth Version field (Revision), and Build is always 0.
				// Example: "4.12c" gives 4.12.0.3.
				return new Version(major, minor, 0, revision);
			}

			return DefaultVersion;
		}

		/// <summary>
		/// The default EventServer ServiceData version number
		/// </summary>
		public static Version DefaultVersion => new Version(0, 0);

		/// <summary>
		/// Convert a server version to a service data custom XML data.
		/// Only the 3 first fields in the version (major, minor, and one version chracacter) is used
		/// </summary>
		/// <param name="serverVersion"></param>
		/// <returns>a service data string with the XML</returns>
		public static string GetEventServerServiceData(Version serverVersion)
		{
			// Build is ignored. A Version made from two parts has Revision -1 and so writes no
			// letter: new Version(2,3) gives "2.3".
			return GetEventServerServiceData(serverVersion.Major, serverVersion.Minor, serverVersion.Revision);
		}

		/// <summary>
		/// Get the service data as a string.
		/// </summary>
		/// <param name="major">The major version number (x.3.4)</param>
		/// <param name="minor">The minor version number (1.x.4)</param>
		/// <param name="revision">The update version number (1.3.x)  ('a' == 1, 'b' == 2, etc.)</param>
		/// <returns></returns>
		public static string GetEventServerServiceData(int major, int minor, int revision)
		{
			using (var stream = new MemoryStream())
			{
				var xmlWriterSettings = new XmlWriterSettings();
				xmlWriterSettings.Encoding = Encoding.UTF8;
				// Keeps the memory stream open when the writer is disposed.
				xmlWriterSettings.CloseOutput = false;

				using (var xmlWriter = XmlWriter.Create(stream, xmlWriterSettings))
				{
					// 96 is one below 'a', matching the parser's 'a' == 1; a revision of 0 or less
					// writes no letter. Revisions above 26 produce characters the parser's pattern
					// rejects.
					string version = string.Format(CultureInfo.InvariantCulture,"{0}.{1}{2}", major, minor, revision > 0 ? ((char)(96 + revision)).ToString() : string.Empty);
					xmlWriter.WriteStartElement("EventServer");
					xmlWriter.WriteElementString("Version", version);
					xmlWriter.WriteEndElement();
					xmlWriter.Flush();
					// Rewinds after Flush so the reader starts at the XML declaration the writer
					// emits by default.
					stream.Seek(0, System.IO.SeekOrigin.Begin);

					var reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);
					return reader.ReadToEnd();
				}
			}
		}
	}
}
