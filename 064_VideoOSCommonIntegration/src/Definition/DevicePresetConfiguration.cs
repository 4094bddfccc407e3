/*
 * Holds PTZ preset capabilities and converts them to and from a small XML document whose root is
 * ptzpresets. LoadXml is the only way to create a DevicePresetConfiguration, since its constructor
 * is private. It reads the preset type first and then fills the Internal options, the Absolute
 * options or both, leaving the unused one null. SaveAsXml writes the same element names back, so
 * its output can be read again by LoadXml. The two remaining classes are separate holders: one for
 * plain PTZ support flags, and one for per-capability control flags parsed leniently from an XML
 * fragment.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Xml;
using System.Text;
using System.Xml.XPath;
using System.Globalization;

namespace VideoOS.Common.Integration.Definition
{
	/// <summary>
	/// Options for presets stored on the device. LoadXml fills them from the internal element,
	/// where every field except FormatExpression is required.
	/// </summary>
	public class Internal
	{
		private bool isNumbered;
		private int minNumber;
		private int maxNumber;
		/// <summary>
		/// Starts empty and stays empty when the XML has no formatexpression element.
		/// </summary>
		private string formatExpression = String.Empty;
		private bool canLoadFromDevice;
		private bool canSetPreset;
		private bool speedSupport;

		public bool IsNumbered { get { return isNumbered; } set { isNumbered = value; } }
		public int MinimumNumber { get { return minNumber; } set { minNumber = value; } }
		public int MaximumNumber { get { return maxNumber; } set { maxNumber = value; } }
		public string FormatExpression { get { return formatExpression; } set { formatExpression = value; } }
		public bool CanLoadFromDevice { get { return canLoadFromDevice; } set { canLoadFromDevice = value; } }
		public bool CanSetPreset { get { return canSetPreset; } set { canSetPreset = value; } }
		public bool SpeedSupport { get { return speedSupport; } set { speedSupport = value; } }
	}

	/// <summary>
	/// Options for presets given as absolute positions; both fields are required when LoadXml reads
	/// the absolute element.
	/// </summary>
	public class Absolute
	{
		private bool canQueryPosition;
		private bool speeedSupport;

		public bool CanQueryPosition { get { return canQueryPosition; } set { canQueryPosition = value; } }
		public bool SpeedSupport { get { return speeedSupport; } set { speeedSupport = value; } }
	}

	public class DevicePresetConfiguration
	{
		private PresetType presetType;
		private Internal @internal;
		private Absolute absolute;

		public PresetType PresetType { get { return presetType; } }
		public Internal Internal { get { return @internal; } }
		public Absolute Absolute { get { return absolute; } }

		private DevicePresetConfiguration()
		{
		}

		public static DevicePresetConfiguration LoadXml(string xml)
		{
			DevicePresetConfiguration config = new DevicePresetConfiguration();
			using (StringReader sr = new StringReader(xml))
			{
				XPathDocument doc = new XPathDocument(sr);
				XPathNavigator nav = doc.CreateNavigator();

				// Paths are absolute from the document root, so the root element must be named
				// ptzpresets; any other root finds no presettype and throws.
				XPathNavigator nodePresetType = nav.SelectSingleNode("/ptzpresets/presettype");
				if (nodePresetType == null)
					throw new XmlException("The 'presettype' was not specified.");
				// Matching is exact and case-sensitive: only both, internal and absolute are
				// accepted, so Internal with a capital letter throws, for example.
				switch (nodePresetType.Value)
				{
					case "both":
						config.presetType = VideoOS.Common.Integration.Definition.PresetType.Both;
						break;
					case "internal":
						config.presetType = VideoOS.Common.Integration.Definition.PresetType.Internal;
						break;
					case "absolute":
						config.presetType = VideoOS.Common.Integration.Definition.PresetType.Absolute;
						break;
					default:
						throw new XmlException("The 'presettype' has an invalid value.");
				}

				// For Both, both blocks are read and both are required. A missing block or a
				// missing required child throws XmlException before anything is returned.
				if (config.presetType == VideoOS.Common.Integration.Definition.PresetType.Internal || config.presetType == VideoOS.Common.Integration.Definition.PresetType.Both)
				{
					XPathNavigator nodeInternal = nav.SelectSingleNode("/ptzpresets/internal");
					if (nodeInternal == null)
						throw new XmlException("The 'internal' xml node is missing.");
					config.@internal = new Internal();

					XPathNavigator node = nodeInternal.SelectSingleNode("isnumbered");
					if (node == null)
						throw new XmlException("The 'isnumbered' node is missing.");
					// ValueAsBoolean follows XML Schema rules, so true, false, 1 and 0 are
					// accepted and any other text throws.
					config.Internal.IsNumbered = node.ValueAsBoolean;

					node = nodeInternal.SelectSingleNode("minnumber");
					if (node == null)
						throw new XmlException("The 'minnumber' node is missing.");
					// ValueAsInt throws for text that is not an integer.
					config.Internal.MinimumNumber = node.ValueAsInt;

					node = nodeInternal.SelectSingleNode("maxnumber");
					if (node == null)
						throw new XmlException("The 'maxnumber' node is missing.");
					config.Internal.MaximumNumber = node.ValueAsInt;

					// This is the only optional child: when it is absent, FormatExpression keeps
					// its empty default.
					node = nodeInternal.SelectSingleNode("formatexpression");
					if (node != null)
						config.Internal.FormatExpression = node.Value;

					node = nodeInternal.SelectSingleNode("canloadfromdevice");
					if (node == null)
						throw new XmlException("The 'canloadfromdevice' node is missing.");
					config.Internal.CanLoadFromDevice = node.ValueAsBoolean;

					node = nodeInternal.SelectSingleNode("cansetpreset");
					if (node == null)
						throw new XmlException("The 'cansetpreset' node is missing.");
					config.Internal.CanSetPreset = node.ValueAsBoolean;

					node = nodeInternal.SelectSingleNode("speedsupport");
					if (node == null)
						throw new XmlException("The 'speedsupport' node is missing.");
					config.Internal.SpeedSupport = node.ValueAsBoolean;
				}
				if (config.presetType == VideoOS.Common.Integration.Definition.PresetType.Absolute || config.presetType == VideoOS.Common.Integration.Definition.PresetType.Both)
				{
					XPathNavigator nodeAbsolute = nav.SelectSingleNode("/ptzpresets/absolute");
					if (nodeAbsolute == null)
						throw new XmlException("The 'absolute' xml node is missing.");
					config.absolute = new Absolute();

					XPathNavigator node = nodeAbsolute.SelectSingleNode("canqueryposition");
					if (node == null)
						throw new XmlException("The 'canqueryposition' node is missing.");
					config.Absolute.CanQueryPosition = node.ValueAsBoolean;

					node = nodeAbsolute.SelectSingleNode("speedsupport");
					if (node == null)
						throw new XmlException("The 'speedsupport' node is missing.");
					config.Absolute.SpeedSupport = node.ValueAsBoolean;
				}
			}
			return config;
		}

		/// <summary>
		/// Writes the "ptzpresets" root and the nodes that LoadXml reads.
		/// </summary>
		public string SaveAsXml()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// The invariant culture and the lowercase true/false values keep the output in the
			// form LoadXml's XML Schema parsing expects, whatever the thread culture.
			using (XmlTextWriter textWriter = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture)))
			{
				textWriter.WriteStartElement("ptzpresets");
				switch (presetType)
				{
					case VideoOS.Common.Integration.Definition.PresetType.Internal:
						textWriter.WriteElementString("presettype", "internal");
						break;
					case VideoOS.Common.Integration.Definition.PresetType.Absolute:
						textWriter.WriteElementString("presettype", "absolute");
						break;
					case VideoOS.Common.Integration.Definition.PresetType.Both:
						textWriter.WriteElementString("presettype", "both");
						break;
				}
				// Blocks are written according to whether the objects exist, not according to
				// PresetType; for objects built by LoadXml the two always agree.
				if (@internal != null)
				{
					textWriter.WriteStartElement("internal");
					textWriter.WriteElementString("isnumbered", @internal.IsNumbered ? "true" : "false");
					textWriter.WriteElementString("minnumber", Convert.ToString(@internal.MinimumNumber, CultureInfo.InvariantCulture));
					textWriter.WriteElementString("maxnumber", Convert.ToString(@internal.MaximumNumber, CultureInfo.InvariantCulture));
					textWriter.WriteElementString("formatexpression", @internal.FormatExpression);
					textWriter.WriteElementString("canloadfromdevice", @internal.CanLoadFromDevice ? "true" : "false");
					textWriter.WriteElementString("cansetpreset", @internal.CanSetPreset ? "true" : "false");
					textWriter.WriteElementString("speedsupport", @internal.SpeedSupport ? "true" : "false");
					textWriter.WriteEndElement();
				}
				if (absolute != null)
				{
					textWriter.WriteStartElement("absolute");
					textWriter.WriteElementString("canqueryposition", absolute.CanQueryPosition ? "true" : "false");
					textWriter.WriteElementString("speedsupport", absolute.SpeedSupport ? "true" : "false");
					textWriter.WriteEndElement();
				}
				textWriter.WriteEndElement();
				// Closing flushes the writer into the StringBuilder before it is read below.
				textWriter.Close();
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Derived from PresetType alone; for a LoadXml-built instance, true here means Internal is
		/// non-null.
		/// </summary>
		public bool HasInternalPresets { get { return presetType == Definition.PresetType.Internal || presetType == Definition.PresetType.Both; } }
		public bool HasAbsolutePresets { get { return presetType == Definition.PresetType.Absolute || presetType == Definition.PresetType.Both; } }
	}

	/// <summary>
	/// Plain public flags with no parsing or checks; each starts false.
	/// </summary>
	public class DevicePtzSupport
	{
		public bool Enabled;
		public bool CenterOnPositionInView;
		public bool CenterAndZoomToRectangle;
		public bool Home;
		public bool Diagonal;

	}

	/// <summary>
	/// Per-capability PTZ control flags, read from an XML fragment in the constructor. Each flag
	/// stays false unless its element is present and parses.
	/// </summary>
	public class DevicePtzCapabilityControl
	{
		public Guid CapabilityId = Guid.Empty;
		public string CapabilityName = String.Empty;
		public string DisplayName = String.Empty;
		public bool Absolute = false;
		public bool Relative = false;
		public bool Automatic = false;
		public bool Start = false;
		public bool Stop = false;
		public bool Speed = false;

		public DevicePtzCapabilityControl(
			Guid capabilityId,
			string capabilityName,
			string displayName,
			string xml)
		{
			this.CapabilityId = capabilityId;
			this.CapabilityName = capabilityName;
			this.DisplayName = displayName;

			// Parsing is lenient: if the XML fails to load, including a null string, every flag
			// stays false and nothing is thrown. Only OutOfMemoryException escapes.
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(xml);

				try
				{
					// The indexer returns the first child element of the root with that name. Each
					// flag has its own try block, so one bad value does not stop the rest. For
					// example, text 1 makes Convert.ToBoolean throw, the flag stays false, and
					// relativesupport is still read. True or False are accepted in any letter
					// case.
					XmlNode node = doc.DocumentElement["absolutesupport"];
					if (node != null)
						this.Absolute = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture);
				}
				catch (OutOfMemoryException)
				{ throw; }
				catch
				{ }

				try
				{
					XmlNode node = doc.DocumentElement["relativesupport"];
					if (node != null)
						this.Relative = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture);
				}
				catch (OutOfMemoryException)
				{ throw; }
				catch
				{ }
				try
				{
					XmlNode node = doc.DocumentElement["stopsupport"];
					if (node != null)
						this.Stop = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture);
				}
				catch (OutOfMemoryException)
				{ throw; }
				catch
				{ }
				try
				{
					XmlNode node = doc.DocumentElement["startsupport"];
					if (node != null)
						this.Start = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture);
				}
				catch (OutOfMemoryException)
				{ throw; }
				catch
				{ }
				try
				{
					XmlNode node = doc.DocumentElement["automaticsupport"];
					if (node != null)
						this.Automatic = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture);
				}
				catch (OutOfMemoryException)
				{ throw; }
				catch
				{ }

				try
				{
					XmlNode node = doc.DocumentElement["speedsupport"];
					if (node != null)
						this.Speed = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture);
				}
				catch (OutOfMemoryException)
				{ throw; }
				catch
				{ }
			}
			catch (OutOfMemoryException)
			{ throw; }
			catch
			{ }
		}
	}
}
