using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.Management.Common
{
	/// <summary>
	/// The DRARIVEL Kind.
	/// </summary>
	public class DRARIVELKind
	{
		/// <summary>
		/// The kind.
		/// </summary>
		public Guid Kind { get; private set; }

		/// <summary>
		/// The sub filters.
		/// </summary>
		public Guid[] SubFilters { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="DRARIVELKind"/> class.
		/// </summary>
		/// <param name="kind">
		/// The kind.
		/// </param>
		/// <param name="subFilters">
		/// The sub filters.
		/// </param>
		public DRARIVELKind(Guid kind, Guid[] subFilters)
		{
			Kind = kind;
			SubFilters = subFilters;
		}
	}

	/// <summary>
	/// The DRARIVEL kinds.
	/// </summary>
	public class DRARIVELKinds
	{
		private readonly List<DRARIVELKind> drarivelKinds = new List<DRARIVELKind>();

		public DRARIVELKinds()
		{
		}

		public DRARIVELKinds(DRARIVELKind[] drarivelKinds)
		{
			// Throws when the array is null.
			this.drarivelKinds.AddRange(drarivelKinds);
		}

		/// <summary>
		/// Adds the specified DRARIVEL kind.
		/// </summary>
		/// <param name="drarivelKind">
		/// The DRARIVEL kind.
		/// </param>
		public void Add(DRARIVELKind drarivelKind)
		{
			drarivelKinds.Add(drarivelKind);
		}

		/// <summary>
		/// Removes the specified DRARIVEL kind.
		/// </summary>
		/// <param name="drarivelKind">
		/// The DRARIVEL kind.
		/// </param>
		public void Remove(DRARIVELKind drarivelKind)
		{
			drarivelKinds.Remove(drarivelKind);
		}

		/// <summary>
		/// Gets the DRARIVEL kind list.
		/// </summary>
		public DRARIVELKind[] DRARIVELKindList
		{
			get { return drarivelKinds.ToArray(); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DRARIVELKinds"/> class.
		/// </summary>
		/// <param name="drarivelKindsXml">
		/// The DRARIVEL kinds  xml.
		/// </param>
		public DRARIVELKinds(string drarivelKindsXml)
		{
			var doc = new XmlDocument();
			doc.LoadXml(drarivelKindsXml);
			// The path is relative to the document node, so the root element must be DRARIVELKinds. Any
			// other root gives an empty list.
			foreach (XmlNode item in doc.SelectNodes("DRARIVELKinds/DRARIVELKind"))
			{
				var kindNode = item.SelectSingleNode("Kind");
				if (kindNode != null)
				{
					// A text that is not a GUID makes the Guid constructor throw FormatException.
					var kind = new Guid(kindNode.InnerText);
					var subFiltersNode = item.SelectNodes("SubFilters/SubFilter");
					// SelectNodes returns an empty list rather than null, so a kind with no
					// SubFilters is added with an empty array and the exception below never fires.
					if (subFiltersNode != null)
					{
						var subFilters = new List<Guid>();
						foreach (XmlNode subFilterNode in subFiltersNode)
						{
							subFilters.Add(new Guid(subFilterNode.InnerText));
						}

						Add(new DRARIVELKind(kind, subFilters.ToArray()));
					}
					else
					{
						throw new ArgumentException("Parameter drarivelKindsXml is not valid. SubFilters not found.");
					}
				}
				else
				{
					throw new ArgumentException("Parameter drarivelKindsXml is not valid. Kind not found.");
				}
			}
		}

		/// <summary>
		///     Save DRARIVEL Kinds as xml
		/// </summary>
		/// <param name="writer">XML writer (not null)</param>
		/// <param name="includeHeader">
		///     True if XMLdocument header should be included in xml.This only needs to be true
		///     of we're creating a stand-alone xml document.
		///     if false, this function must be called inside a WriteStartElement()
		///     If true, this function will write the WriteEndElement() automatically.
		/// </param>
		public void SaveAsXml(XmlWriter writer, bool includeHeader)
		{
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}

			if (includeHeader)
			{
				writer.WriteStartDocument();
			}

			writer.WriteStartElement("DRARIVELKinds");
			foreach (var drarivelKind in drarivelKinds)
			{
				writer.WriteStartElement("DRARIVELKind");
				writer.WriteElementString("Kind", drarivelKind.Kind.ToString());
				writer.WriteStartElement("SubFilters");
				// Throws when SubFilters is null, which the DRARIVELKind constructor allows.
				foreach (var subfilter in drarivelKind.SubFilters)
				{
					writer.WriteElementString("SubFilter", subfilter.ToString());
				}

				writer.WriteEndElement(); //SubFilters
				writer.WriteEndElement(); //DRARIVELKind
			}

			writer.WriteEndElement(); //DRARIVELKinds

			if (includeHeader)
			{
				writer.WriteEndDocument();
			}
		}

		/// <summary>The save as xml.</summary>
		/// <returns>return the xml string</returns>
		public string SaveAsXml()
		{
			var sb = new StringBuilder();
			// The declaration is turned off, so WriteStartDocument's header never appears in the
			// returned string.
			using (
				var writer =
					XmlWriter.Create(
						sb,
						new XmlWriterSettings {OmitXmlDeclaration = true, Indent = true }))
			{
				SaveAsXml(writer, true);
			}

			return sb.ToString();
		}
	}
}
