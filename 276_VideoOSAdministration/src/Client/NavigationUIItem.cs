using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using System.IO;
using VideoOS.Administration.Client.Properties;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Class containing UI information for each item in the navigation tree read from the Navigation config file
	/// </summary>
	public class NavigationUIItem
	{
		/// <summary>
		/// Class containing the properties which are defined in the Navigation configuration XML file
		/// </summary>
		public NavigationUIItem(string text, string uiElementId, string parentUIElementId, string toolTip, int imageCollapsed, int imageExpanded, string feature)
		{
			// text, uiElementId, parentUIElementId and toolTip must not be null. Only text and
			// uiElementId must also be non-empty, so an empty parentUIElementId marks a top-level
			// entry. feature may be null.
			if (text == null)
				throw new ArgumentNullException("text");
			if (uiElementId == null)
				throw new ArgumentNullException("uiElementId");
			if (parentUIElementId == null)
				throw new ArgumentNullException("parentUIElementId");
			if (toolTip == null)
				throw new ArgumentNullException("toolTip");

			if (string.IsNullOrEmpty(text))
				throw new ArgumentException("text can't be empty", "text");
			if (string.IsNullOrEmpty(uiElementId))
				throw new ArgumentException("uiElementId can't be empty", "uiElementId");

			Text = text;
			UIElementId = uiElementId;
			ParentUIElementId = parentUIElementId;
			ToolTip = toolTip;
			ImageCollapsed = imageCollapsed;
			ImageExpanded = imageExpanded;
			Feature = feature;
		}

	    /// <summary>
	    /// string with the name
	    /// </summary>
	    public string Text { get; set; }

	    /// <summary>
	    /// The ID from the configuration file
	    /// </summary>
	    public string UIElementId { get; set; }

	    /// <summary>
	    /// The ID of the parent UI item in the configuration file (empty if no parent)
	    /// </summary>
	    public string ParentUIElementId { get; set; }

	    /// <summary>
	    /// Text to be shown when mouse is positioned over the item
	    /// </summary>
	    public string ToolTip { get; set; }

	    /// <summary>
	    /// Index in the list of images (tree view) that will be used when collapsed
	    /// </summary>
	    public int ImageCollapsed { get; set; }

	    /// <summary>
	    /// Index in the list of images (tree view) that will be used when expanded 
	    /// </summary>
	    public int ImageExpanded { get; set; }

	    /// <summary>
	    /// Feature Id in the configuration file
	    /// </summary>
	    public string Feature { get; set; }
		#region Public member functions
		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns>New object with the same content as this object.</returns>
		public NavigationUIItem Clone()
		{
			// Clone goes through the constructor, so the same null and empty checks apply again.
			return new NavigationUIItem(Text, UIElementId, ParentUIElementId, ToolTip, ImageCollapsed, ImageExpanded, Feature);
		}
		#endregion Public member functions
	}

	/// <summary>
	/// Collection class for the UI configuration elements (NavigationUIItem)
	/// </summary>
	public class NavigationUIItemCollection : Collection<NavigationUIItem>
	{
		#region Constructors

		/// <summary>
		/// Constructor, will always be empty
		/// </summary>
		public NavigationUIItemCollection() { }

		#endregion Constructors

		#region Public member functions

		/// <summary>
		/// Creates an instance of the class <see cref="NavigationUIItemCollection"/> from a XML string.
		/// </summary>
		/// <param name="xml">XML string to parse</param>
		/// <returns>Instance of a <see cref="NavigationUIItemCollection"/> collection.</returns>
		public static NavigationUIItemCollection FromXml(string xml)
		{
			NavigationUIItemCollection uiItems = new NavigationUIItemCollection();
			XmlDocument doc = new XmlDocument();
			// No resolver, so no external DTDs or entities are fetched while the embedded XML
			// loads.
			doc.XmlResolver = null;
			doc.Load(new StringReader(xml));

			// Expected shape: a UIElements root with entry children. A missing root, ID or
			// ParentId attribute, or a missing text, description, iconcollapsed or iconexpanded
			// element throws a NullReferenceException.
			XmlNodeList nodes = doc.SelectSingleNode("/UIElements").SelectNodes("entry");
			foreach (XmlNode node in nodes)
			{
				string id = node.Attributes["ID"].Value;
				string parentId = node.Attributes["ParentId"].Value;
				// Resource text is looked up by id plus "_Text"; the XML text is used when no
				// resource is found.
				string text = ResourceLookup.LookupNodeText(id, node.SelectSingleNode("text").InnerText);
				string tooltip = ResourceLookup.LookupNodeDescription(id, node.SelectSingleNode("description").InnerText);
				// Icon indices are parsed with the invariant culture; a non-numeric value throws
				// FormatException.
				int imageCollapsed = Convert.ToInt32(node.SelectSingleNode("iconcollapsed").InnerText, CultureInfo.InvariantCulture);
				int imageExpanded = Convert.ToInt32(node.SelectSingleNode("iconexpanded").InnerText, CultureInfo.InvariantCulture);
                // feature is optional and becomes an empty string when absent.
                string feature = node.SelectSingleNode("feature") == null ? string.Empty : node.SelectSingleNode("feature").InnerText;

                NavigationUIItem item;
                item = new NavigationUIItem(text, id, parentId, tooltip, imageCollapsed, imageExpanded, feature);
                uiItems.Add(item);
            }
            return uiItems;
		}
		/// <summary>
		/// Gets the contents of the embedded configuration file which stores the navigation element - UIElementsXml.xml.
		/// </summary>
		/// <returns>String containing the contents of the UIElements XML file.</returns>
		public static string GetUIElementsXml()
		{
			string ret = string.Empty;
			// The name must match namespace, folder and file of the embedded resource. If it is
			// not found, the stream is null and constructing the StreamReader throws.
			using (Stream str = typeof(NavigationUIItemCollection).Assembly.GetManifestResourceStream("VideoOS.Administration.Client.Framework.UIElementsXml.xml"))
			using (StreamReader reader = new StreamReader(str))
			{
				ret = reader.ReadToEnd();
			}

			return ret;
		}
		#endregion Public member functions
		#region ResourceLookup class

		private static class ResourceLookup
		{
			public static string LookupNodeText(string id, string defaultText)
			{
				string retVal = defaultText;
				try
				{
					// Only a missing resource set is swallowed; any other exception propagates. A
					// null result falls back to the XML default in finally. Aliases are then
					// replaced in whichever text is used.
					retVal = UIElementsResources2.ResourceManager.GetString(id + "_Text");
				}
				catch (System.Resources.MissingManifestResourceException)
				{
				}
				finally
				{
					if (null == retVal)
						retVal = defaultText;
				}
				retVal = VideoOS.Common.Integration.OemResources.ReplaceAliases(retVal);
				return retVal;
			}
			public static string LookupNodeDescription(string id, string defaultDescription)
			{
				string retVal = defaultDescription;
				try
				{
					// Same lookup as for the text, using id plus "_Description" and the XML
					// description as fallback.
					retVal = UIElementsResources2.ResourceManager.GetString(id + "_Description");
				}
				catch (System.Resources.MissingManifestResourceException)
				{
				}
				finally
				{
					if (null == retVal)
						retVal = defaultDescription;
				}
				retVal = VideoOS.Common.Integration.OemResources.ReplaceAliases(retVal);
				return retVal;
			}
		}
		#endregion
	}
}
