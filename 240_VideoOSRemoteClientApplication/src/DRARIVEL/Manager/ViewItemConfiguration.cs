/*
 * Turns a built-in view item type GUID plus a string property dictionary into a ViewItemBase, and
 * tells whether a type GUID is built-in or supplied by a loaded platform plugin.
 * CreateBuiltInViewItem handles camera, empty, text and image types directly. It builds XML
 * viewitem nodes for HTML, map, GIS map and system monitor types when a matching custom content
 * type is registered, and otherwise asks the matching content type to generate the item. Each XML
 * builder writes through XmlTextWriter into a memory stream, reloads it as an XmlDocument and
 * returns the root element for ViewItemBase.GenerateViewItem. GetProperty removes each key it
 * reads, so the builders' leftover-key loops write only keys not already written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
	public class ViewItemConfiguration
	{
		#region private const strings

		/// <summary>
		/// Names of the only settings copied from the caller's dictionary into the dictionary
		/// handed to the GIS map builder.
		/// </summary>
		private const string StartupPositionPropertyName = "StartupPosition";
		private const string IsLocationSelectorVisiblePropertyName = "IsLocationSelectorVisible";
		private const string IsBackButtonVisiblePropertyName = "IsBackButtonVisible";
		private const string IsHomeButtonVisiblePropertyName = "IsHomeButtonVisible";
		private const string IsReCenterButtonVisiblePropertyName = "IsReCenterButtonVisible";

		#endregion

		/// <summary>
		/// Fixed list of built-in type GUIDs. TextBuiltInId and ImageBuiltInId, which
		/// CreateBuiltInViewItem handles, are not in it, so a caller that checks this first never
		/// sends those two types on.
		/// </summary>
		public static bool IsBuiltInViewItemType(Guid viewItemTypeGuid)
		{
			if (viewItemTypeGuid == ViewAndLayoutItem.CameraBuiltinId ||
				viewItemTypeGuid == ViewAndLayoutItem.CarrouselBuiltinId ||
				viewItemTypeGuid == ViewAndLayoutItem.EmptyBuiltinId ||
				viewItemTypeGuid == ViewAndLayoutItem.HTMLBuiltinId ||
				viewItemTypeGuid == ViewAndLayoutItem.HotspotBuiltinId ||
				viewItemTypeGuid == ViewAndLayoutItem.MapBuiltinId ||
				viewItemTypeGuid == ViewAndLayoutItem.GisMapBuiltinId ||
				viewItemTypeGuid == ViewAndLayoutItem.MatrixBuiltinId ||
				viewItemTypeGuid == ViewAndLayoutItem.SystemMonitorBuiltinId ||
				viewItemTypeGuid == ViewAndLayoutItem.ImageTextBuiltInId
				)
			{
				return true;
			}

			return false;
		}
		/// <summary>
		/// Looks through each loaded plugin's ViewItemPlugins for an entry whose Id matches.
		/// Plugins without a view item plugin list are skipped, and with no plugins loaded the
		/// result is false. The loaded plugin collection must be a List&lt;PluginDefinition&gt; at
		/// run time, or the cast throws.
		/// </summary>
		public static bool IsPlatformViewItemType(Guid viewItemTypeGuid)
		{
			System.Collections.ICollection loadedPlatformPlugins = Application.LoadedPlatformPlugins;
			List<PluginDefinition> plugins = (List<PluginDefinition>)loadedPlatformPlugins;
			foreach (PluginDefinition pluginDefinition in plugins)
			{
				if (pluginDefinition.ViewItemPlugins != null)
				{
					if (pluginDefinition.ViewItemPlugins.Any(item => item.Id == viewItemTypeGuid))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		///  While a view item is being processed in input they give back a ContetType with a GUID.
		///  that GUID needs to be converted if it is not the apropriate Builtin view Item 
		///  Most can be handled with the info given in installed platform plugins from SystemInformaiton manager
		///  But two needs specific handling.
		///  The camera has information about which camera it displays
		///  The HTML view item need to convert additional parameters
		/// </summary>
		public static ViewItemBase CreateBuiltInViewItem(Guid builtinId, Dictionary<string, string> properties)
		{
			ViewItemBase viewItem = null;
			string viewItemIdentifier;

			// If the uniqueIdentifier entry is absent or not a GUID, a fresh random GUID is used,
			// so such items get a new identifier on every call. The entry is then removed from the
			// caller's dictionary so the final SetProperty loop does not apply it.
			if (!properties.TryGetValue("uniqueIdentifier", out viewItemIdentifier))
			{
				viewItemIdentifier = string.Empty;
			}

			Guid uniqueIdentifier;
			if (!Guid.TryParse(viewItemIdentifier, out uniqueIdentifier))
			{
				uniqueIdentifier = Guid.NewGuid();
			}

			properties.Remove("uniqueIdentifier");

			// CameraId is required, and the method throws when it is missing. A value that is not
			// a GUID leaves the camera id as Guid.Empty; StreamId is optional and falls back the
			// same way. Default and current ids are set to the same values.
			if (builtinId == ViewAndLayoutItem.CameraBuiltinId)
			{
				if (!properties.ContainsKey("CameraId"))
				{
					throw new Exception("Missing property key: CameraId");
				}
				string device = properties["CameraId"];

				Guid deviceId = Guid.Empty;
				Guid.TryParse(device, out deviceId);

				Guid streamId = Guid.Empty;
				if (properties.ContainsKey("StreamId"))
				{
					Guid.TryParse(properties["StreamId"], out streamId);
				}

				var cameraViewItem = (CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem(uniqueIdentifier);
				cameraViewItem.DefaultCameraId = deviceId;
				cameraViewItem.CameraId = deviceId;

				cameraViewItem.DefaultLiveStreamId = streamId;
				cameraViewItem.LiveStreamId = streamId;
				viewItem = cameraViewItem;
			}
			else if (builtinId == ViewAndLayoutItem.EmptyBuiltinId)
			{
                viewItem = (EmptyViewItem)ContentTypesManager.EmptyContentType.GenerateViewItem(uniqueIdentifier);
			}
			else if (builtinId == ViewAndLayoutItem.ImageTextBuiltInId)
			{
				// This branch and the text and image branches below return at once, so the
				// SetProperty loop at the end of the method does not run for them. The plugin and
				// client ids are fresh GUIDs on every call.
				Guid plugId = Guid.NewGuid();
				Guid clientId = Guid.NewGuid();

				return ViewItemBase.GenerateViewItem(uniqueIdentifier, ImageTextViewItemBuild(plugId, clientId, properties));
			}
			else if (builtinId == ViewAndLayoutItem.TextBuiltInId)
			{
				Guid plugId = Guid.NewGuid();
				Guid clientId = Guid.NewGuid();
				// Only Text is forwarded, so ImageTextViewItemBuild fills every image setting from
				// its defaults.
				var plugProperties = new Dictionary<string, string>();
				if (properties.ContainsKey("Text"))
				{
					plugProperties.Add("Text", properties["Text"]);
				}
				return ViewItemBase.GenerateViewItem(uniqueIdentifier, ImageTextViewItemBuild(plugId, clientId, plugProperties));
			}
			else if (builtinId == ViewAndLayoutItem.ImageBuiltInId)
			{
				Guid plugId = Guid.NewGuid();
				Guid clientId = Guid.NewGuid();
				// Incoming image keys are renamed to the exact keys ImageTextViewItemBuild reads;
				// for example, maintainimageaspectratio becomes MaintainImageAspectRatio. Without
				// that key the builder writes "True". Text is not forwarded, so it is written
				// empty.
				var plugProperties = new Dictionary<string, string>();
				if (properties.ContainsKey("maintainimageaspectratio"))
				{
					plugProperties.Add("MaintainImageAspectRatio", properties["maintainimageaspectratio"]);
				}

				if (properties.ContainsKey("EmbedImage"))
				{
					plugProperties.Add("EmbedImage", properties["EmbedImage"]);
				}
				if (properties.ContainsKey("EmbeddedImage"))
				{
					plugProperties.Add("EmbeddedImage", properties["EmbeddedImage"]);
				}

				if (properties.ContainsKey("imagefilename"))
				{
					plugProperties.Add("ImageFileName", properties["imagefilename"]);
				}
				return ViewItemBase.GenerateViewItem(uniqueIdentifier, ImageTextViewItemBuild(plugId, clientId, plugProperties));
			}

			// The remaining types are built only when ContentTypesManager.CustomContentTypes holds
			// a content type with exactly this Id. With no match, viewItem stays null, the
			// property loop is skipped and null is returned.
			if (viewItem == null)
			{
				foreach (ContentTypeBase contentTypeBase in ContentTypesManager.CustomContentTypes)
				{
					if (contentTypeBase.Id == builtinId)
					{
						if (builtinId == ViewAndLayoutItem.HTMLBuiltinId)
						{
							// A fixed default URL and empty strings stand in for missing URL,
							// Scaling, Addscript or HideNavigationBar keys. These keys stay in
							// properties, so they are also applied through SetProperty afterwards.
							string url = "www.google.com";
							string scaling = "";
							string addscript = "";
							string hideNavigationBar = "";


							if (properties.ContainsKey("URL"))
							{
								url = properties["URL"];
							}

							if (properties.ContainsKey("Scaling"))
							{
								scaling = properties["Scaling"];
							}

							if (properties.ContainsKey("Addscript"))
							{
								addscript = properties["Addscript"];
							}

							if (properties.ContainsKey("HideNavigationBar"))
							{
								hideNavigationBar = properties["HideNavigationBar"];
							}

							Guid plugId = Guid.NewGuid();
							Guid clientId = Guid.NewGuid();
							viewItem = ViewItemBase.GenerateViewItem(uniqueIdentifier, HTMLViewItemBuild(url, scaling, addscript, hideNavigationBar, plugId, clientId));
							break;
						}

						if (builtinId == ViewAndLayoutItem.MapBuiltinId)
						{
							Guid plugId = Guid.NewGuid();
							Guid clientId = Guid.NewGuid();

							// MapViewItemBuild removes from properties the leftover keys it writes
							// as extra attributes. With the dictionary from ViewConfiguration's
							// CreateMapViewItem, nine keys arrive. The eight named settings are
							// written from a copy, and alarmAutoChange is written by the leftover
							// loop and removed here. SetProperty then runs for the eight named
							// keys only.
							viewItem = ViewItemBase.GenerateViewItem(uniqueIdentifier, MapViewItemBuild(plugId, clientId, properties));
							break;
						}
						if (builtinId == ViewAndLayoutItem.GisMapBuiltinId)
						{
							// Only the five named settings reach the GIS map builder. All keys,
							// those five included, are still applied through SetProperty below.
							var gisMapProperties = new Dictionary<string, string>();
							AddPropertyToGisMapProperties(StartupPositionPropertyName, properties, gisMapProperties);
							AddPropertyToGisMapProperties(IsLocationSelectorVisiblePropertyName, properties, gisMapProperties);
							AddPropertyToGisMapProperties(IsBackButtonVisiblePropertyName, properties, gisMapProperties);
							AddPropertyToGisMapProperties(IsHomeButtonVisiblePropertyName, properties, gisMapProperties);
							AddPropertyToGisMapProperties(IsReCenterButtonVisiblePropertyName, properties, gisMapProperties);

							var plugId = Guid.NewGuid();
							var clientId = Guid.NewGuid();

							viewItem = ViewItemBase.GenerateViewItem(uniqueIdentifier, MultiWindowController.BuildGisMapViewItem(plugId, clientId, gisMapProperties));
							break;
						}

						if (builtinId == ViewAndLayoutItem.SystemMonitorBuiltinId)
						{
							Guid plugId = Guid.NewGuid();
							Guid clientId = Guid.NewGuid();

							// As with maps, the leftover keys that ReportingViewItemBuild writes
							// as attributes are removed from properties before the SetProperty
							// loop.
							viewItem = ViewItemBase.GenerateViewItem(uniqueIdentifier, ReportingViewItemBuild(plugId, clientId, properties));
							break;
						}

						// Any other matching custom content type builds its item with the
						// unique identifier.
						viewItem = contentTypeBase.GenerateViewItem(uniqueIdentifier);
						break;
					}
				}
			}

			// Every key still left in properties is applied with SetProperty, and what is left
			// depends on what the chosen branch removed.
			if (viewItem != null && properties != null)
			{
				foreach (string name in properties.Keys)
				{
					viewItem.SetProperty(name, properties[name]);
				}
			}

			return viewItem;
		}

		/// <summary>
		/// The root element carries the fresh id, a fixed display name, the HTML plugin type and
		/// the client id. iteminfo holds the four HTML settings as attributes, and properties stays
		/// empty. Flush pushes the buffered output into the stream before rewinding, and Position =
		/// 0 lets Load read from the start.
		/// </summary>
		private static XmlNode HTMLViewItemBuild(string url, string scaling, string addscript,string hideNavigationBar, Guid id, Guid smartClientId)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				XmlTextWriter xmlTextWriter = new XmlTextWriter(ms, Encoding.UTF8);
				xmlTextWriter.WriteStartDocument(true);
				xmlTextWriter.WriteStartElement("viewitem");
				xmlTextWriter.WriteAttributeString("id", id.ToString());
				xmlTextWriter.WriteAttributeString("displayname", "HTML view item");
				xmlTextWriter.WriteAttributeString("shortcut", "");
				xmlTextWriter.WriteAttributeString("type", "VideoOS.RemoteClient.Plugin.HtmlViewItem.HtmlViewItem, VideoOS.RemoteClient.Plugin.HtmlViewItem");
				xmlTextWriter.WriteAttributeString("smartClientId", smartClientId.ToString());
				xmlTextWriter.WriteStartElement("iteminfo");
				xmlTextWriter.WriteAttributeString("url", url);
				xmlTextWriter.WriteAttributeString("scaling", scaling);
				xmlTextWriter.WriteAttributeString("addscript", addscript);
				xmlTextWriter.WriteAttributeString("hidenavigationbar", hideNavigationBar);
				xmlTextWriter.WriteEndElement(); //iteminfo
				xmlTextWriter.WriteStartElement("properties");
				xmlTextWriter.WriteEndElement(); //properties
				xmlTextWriter.WriteEndElement(); //viewItem
				xmlTextWriter.WriteEndDocument();
				xmlTextWriter.Flush();

				ms.Position = 0;

				var xmldocument = new XmlDocument();
				xmldocument.Load(ms);

				xmlTextWriter.Close();

				return xmldocument.DocumentElement;
			}
		}

		/// <summary>
		/// Reads from a copy of properties, so each named setting is consumed from the copy and
		/// written with its value or default (timeoutSeconds "30", iconSize "0"). The loop then
		/// writes the copy's leftover keys, reading each through GetProperty on the caller's
		/// dictionary, which removes it there. A mapServerId key therefore appears both as an
		/// iteminfo attribute and as the mapServerId property, since the copy still holds it.
		/// </summary>
		private static XmlNode MapViewItemBuild(Guid id, Guid smartClientId, Dictionary<string, string> properties)
		{
			Dictionary<string, string> viewItemProperties = new Dictionary<string, string>();
			foreach (string key in properties.Keys)
			{
				viewItemProperties.Add(key, properties[key]);
			}
			
			using (MemoryStream ms = new MemoryStream())
			{
				XmlTextWriter xmlTextWriter = new XmlTextWriter(ms, Encoding.UTF8);
				xmlTextWriter.WriteStartDocument(true);
				xmlTextWriter.WriteStartElement("viewitem");
				xmlTextWriter.WriteAttributeString("id", id.ToString());
				xmlTextWriter.WriteAttributeString("displayname", "Map view item");
				xmlTextWriter.WriteAttributeString("shortcut", "");
				xmlTextWriter.WriteAttributeString("type", "VideoOS.RemoteClient.Plugin.Map.MapViewItem, VideoOS.RemoteClient.Plugin.Map");
				xmlTextWriter.WriteAttributeString("smartClientId", smartClientId.ToString());
				xmlTextWriter.WriteStartElement("iteminfo");

				xmlTextWriter.WriteAttributeString("mapguid", GetProperty(viewItemProperties, "mapguid", Guid.Empty.ToString()));
				xmlTextWriter.WriteAttributeString("isInitialized", GetProperty(viewItemProperties, "isInitialized", "false"));
				xmlTextWriter.WriteAttributeString("isShowName", GetProperty(viewItemProperties, "isShowName", "true"));
				xmlTextWriter.WriteAttributeString("isZoomAllowed", GetProperty(viewItemProperties, "isZoomAllowed", "true"));
				xmlTextWriter.WriteAttributeString("isAutoMaximize", GetProperty(viewItemProperties, "isAutoMaximize", "false"));
				xmlTextWriter.WriteAttributeString("timeoutSeconds", GetProperty(viewItemProperties, "timeoutSeconds", "30"));
				xmlTextWriter.WriteAttributeString("iconSize", GetProperty(viewItemProperties, "iconSize", "0"));

				xmlTextWriter.WriteAttributeString("showPreview", GetProperty(viewItemProperties, "showPreview", "true"));
				xmlTextWriter.WriteAttributeString("showStatus", GetProperty(viewItemProperties, "showStatus", "true"));
				xmlTextWriter.WriteAttributeString("showStatusDetails", GetProperty(viewItemProperties, "showStatusDetails", "true"));
				foreach (string key in viewItemProperties.Keys)
				{
					xmlTextWriter.WriteAttributeString(key, GetProperty(properties, key, properties[key]));
				}

				xmlTextWriter.WriteEndElement(); //iteminfo
				xmlTextWriter.WriteStartElement("properties");
				xmlTextWriter.WriteStartElement("property");
				xmlTextWriter.WriteAttributeString("name", "mapServerId");
				xmlTextWriter.WriteAttributeString("value", GetProperty(viewItemProperties, "mapServerId", Guid.Empty.ToString()));
				xmlTextWriter.WriteEndElement(); //property
				xmlTextWriter.WriteEndElement(); //properties
				xmlTextWriter.WriteEndElement(); //viewItem
				xmlTextWriter.WriteEndDocument();
				xmlTextWriter.Flush();

				ms.Position = 0;

				var xmldocument = new XmlDocument();
				xmldocument.Load(ms);

				xmlTextWriter.Close();

				return xmldocument.DocumentElement;
			}
		}

		/// <summary>
		/// Copies one key only when it is present, so absent settings stay absent from the GIS map
		/// dictionary.
		/// </summary>
		private static void AddPropertyToGisMapProperties(string propertyString, Dictionary<string, string> properties,
			Dictionary<string, string> gisMapProperties)
		{
			string propertyValue;
			if (properties.TryGetValue(propertyString, out propertyValue))
			{
				gisMapProperties.Add(propertyString, propertyValue);
			}
		}

		/// <summary>
		/// Builds a platform view item whose iteminfo names the image-and-text type and nests an
		/// inner viewitem with a property list. Text is kept only when not blank, otherwise written
		/// empty. Sizes and background are fixed, MaintainImageAspectRatio defaults to "True",
		/// EmbedImage to "false", and EmbeddedImage and ImageFileName to empty. Keys are matched
		/// case-sensitively, and the caller's dictionary is only read.
		/// </summary>
		private static XmlNode ImageTextViewItemBuild(Guid id, Guid smartClientId, Dictionary<string, string> properties)
		{
			Dictionary<string, string> viewItemProperties = new Dictionary<string, string>();
			if (properties.ContainsKey("Text") && !string.IsNullOrWhiteSpace(properties["Text"]))
			{
				viewItemProperties.Add("Text", (properties)["Text"]);
			}
			else
			{
				viewItemProperties.Add("Text", string.Empty);
			}
			viewItemProperties.Add("DocumentWidth", "400");
			viewItemProperties.Add("WindowWidth", "400");
			viewItemProperties.Add("WindowHeight", "300");
			viewItemProperties.Add("DocumentBackground", "#FF000000");
			viewItemProperties.Add("MaintainImageAspectRatio", properties.ContainsKey("MaintainImageAspectRatio") ? (properties)["MaintainImageAspectRatio"] : "True");
			viewItemProperties.Add("EmbedImage", properties.ContainsKey("EmbedImage") ? (properties)["EmbedImage"] : "false");
			viewItemProperties.Add("EmbeddedImage", properties.ContainsKey("EmbeddedImage") ? (properties)["EmbeddedImage"] : string.Empty);
			viewItemProperties.Add("ImageFileName", properties.ContainsKey("ImageFileName") ? (properties)["ImageFileName"] : string.Empty);

			// Invariant culture keeps the value "True" regardless of the current culture.
			viewItemProperties.Add("Initialized", true.ToString(System.Globalization.CultureInfo.InvariantCulture));

			using (MemoryStream ms = new MemoryStream())
			{
				XmlTextWriter xmlTextWriter = new XmlTextWriter(ms, Encoding.UTF8);
				xmlTextWriter.WriteStartDocument(true);
				xmlTextWriter.WriteStartElement("viewitem");
				xmlTextWriter.WriteAttributeString("id", id.ToString());
				xmlTextWriter.WriteAttributeString("displayname", "Image and Text");
				xmlTextWriter.WriteAttributeString("shortcut", "");
				xmlTextWriter.WriteAttributeString("type", "VideoOS.RemoteClient.Application.DRARIVEL.PlatformViewItem, VideoOS.RemoteClient.Application");
				xmlTextWriter.WriteAttributeString("smartClientId", smartClientId.ToString());
				xmlTextWriter.WriteStartElement("iteminfo");
				xmlTextWriter.WriteAttributeString("id", ViewAndLayoutItem.ImageTextBuiltInId.ToString());
				xmlTextWriter.WriteAttributeString("displayname", "Image and Text");
				xmlTextWriter.WriteAttributeString("type", "VideoOS.RemoteClient.Application.DRARIVEL.PlatformViewItem, VideoOS.RemoteClient.Application");

				xmlTextWriter.WriteStartElement("viewitem");
				xmlTextWriter.WriteAttributeString("id", Guid.Empty.ToString());
				xmlTextWriter.WriteAttributeString("type", "ImageTextViewItem.Client.ImageTextViewItemManager, VideoOS.ImageTextViewItem.Plugin");
				xmlTextWriter.WriteStartElement("properties");

				foreach (KeyValuePair<string, string> property in viewItemProperties)
				{
					xmlTextWriter.WriteStartElement("property");
					xmlTextWriter.WriteAttributeString("name", property.Key);
					xmlTextWriter.WriteAttributeString("value", property.Value);
					xmlTextWriter.WriteEndElement(); //property
				}

				xmlTextWriter.WriteEndElement(); //properties
				xmlTextWriter.WriteEndElement(); //viewitem

				xmlTextWriter.WriteEndElement(); //iteminfo

				xmlTextWriter.WriteStartElement("properties");
				xmlTextWriter.WriteEndElement(); //properties
				xmlTextWriter.WriteEndElement(); //viewItem
				xmlTextWriter.WriteEndDocument();
				xmlTextWriter.Flush();

				ms.Position = 0;

				var xmldocument = new XmlDocument();
				xmldocument.Load(ms);

				xmlTextWriter.Close();

				return xmldocument.DocumentElement;
			}
		}
		/// <summary>
		/// Same shape as the map builder. siteId and path default to empty, showSiteTree and
		/// refreshOnTokenChange to "false", and showNavigationBar to "true". Leftover keys of the
		/// copy become extra iteminfo attributes and are removed from the caller's dictionary.
		/// </summary>
		private static XmlNode ReportingViewItemBuild(Guid id, Guid smartClientId, Dictionary<string, string> properties)
		{
			Dictionary<string, string> viewItemProperties = new Dictionary<string, string>();
			foreach (string key in properties.Keys)
			{
				viewItemProperties.Add(key, properties[key]);
			}
			
			using (MemoryStream ms = new MemoryStream())
			{
				XmlTextWriter xmlTextWriter = new XmlTextWriter(ms, Encoding.UTF8);
				xmlTextWriter.WriteStartDocument(true);
				xmlTextWriter.WriteStartElement("viewitem");
				xmlTextWriter.WriteAttributeString("id", id.ToString());
				xmlTextWriter.WriteAttributeString("displayname", "System monitor view item");
				xmlTextWriter.WriteAttributeString("shortcut", "");
				xmlTextWriter.WriteAttributeString("type", "VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType.ReportingViewItem, VideoOS.RemoteClient.Application");
				xmlTextWriter.WriteAttributeString("smartClientId", smartClientId.ToString());
				xmlTextWriter.WriteStartElement("iteminfo");

				xmlTextWriter.WriteAttributeString("siteId", GetProperty(viewItemProperties, "siteId", string.Empty));
				xmlTextWriter.WriteAttributeString("path", GetProperty(viewItemProperties, "path", string.Empty));
				xmlTextWriter.WriteAttributeString("showSiteTree", GetProperty(viewItemProperties, "showSiteTree", "false"));
				xmlTextWriter.WriteAttributeString("showNavigationBar", GetProperty(viewItemProperties, "showNavigationBar", "true"));
				// Always written as "true"; a caller's value for this key is consumed and not
				// written again by the loop.
				GetProperty(viewItemProperties, "enforceoldreportview", "true");
				xmlTextWriter.WriteAttributeString("enforceoldreportview", "true");
				xmlTextWriter.WriteAttributeString("refreshOnTokenChange", GetProperty(viewItemProperties, "refreshOnTokenChange", "false"));

				foreach (string key in viewItemProperties.Keys)
				{
					xmlTextWriter.WriteAttributeString(key, GetProperty(properties, key, properties[key]));
				}

				xmlTextWriter.WriteEndElement(); //iteminfo
				xmlTextWriter.WriteStartElement("properties");
				xmlTextWriter.WriteEndElement(); //properties
				xmlTextWriter.WriteEndElement(); //viewItem
				xmlTextWriter.WriteEndDocument();
				xmlTextWriter.Flush();

				ms.Position = 0;

				var xmldocument = new XmlDocument();
				xmldocument.Load(ms);

				xmlTextWriter.Close();

				return xmldocument.DocumentElement;
			}
		}
		/// <summary>
		/// Returns the value and removes the key from that dictionary, or returns defaultValue and
		/// leaves the dictionary unchanged when the key is absent. The removal keeps the builders'
		/// leftover-key loops from writing a named setting twice.
		/// </summary>
		private static string GetProperty(Dictionary<string, string> properties, string id, string defaultValue)
		{
			if (properties.ContainsKey(id))
			{
				string value = properties[id];
				properties.Remove(id);
				return value;
			}
			return defaultValue;
		}
	}
}
