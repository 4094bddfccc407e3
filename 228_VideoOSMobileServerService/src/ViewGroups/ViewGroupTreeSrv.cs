/*
 * Builds ViewGroupTree hierarchies from a view-layout XML element or from a platform Item list,
 * and prunes finished trees with predicate helpers. The XML path recurses through groups and
 * views, turning camera, PlatformViewItem and carousel view items into nodes whose names and
 * capabilities come from a caller-supplied lookup delegate. The item-list path puts folders first,
 * turns items of the requested kind into leaves, and stops descending below items whose server
 * reports offline. A failing entry is logged and skipped without aborting the load. The public
 * Load methods clear existing children first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.ViewGroupItem;
using VideoOS.Mobile.Server.Service.ApiGateway;
using VideoOS.Mobile.Server.Service.MetaChannel;
using VideoOS.Platform;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Mobile.Server.Service.ViewGroups
{
	public static class ViewGroupTreeSrv
	{
		#region Classes

		public delegate Item ItemDelegate(Guid itemID, ViewItemType type);

		/// <summary>
		/// Returns null when either the element or the attribute is missing, so callers test one
		/// value.
		/// </summary>
		private static string ReadAttribute(string attrName, XElement elem)
		{
			if (elem == null || elem.Attribute(attrName) == null)
				return null;
			return elem.Attribute(attrName).Value;
		}

		/// <summary>
		/// Appends to tree without clearing it, and handles all groups first, then views, then view
		/// items, whatever their order in the document.
		/// </summary>
		public static void InternalLoadFromXML(this ViewGroupTree tree, XElement elem, ItemDelegate itemProvider,
			bool includeGpsInfo, DescriptionCache descriptionCache)
		{
			if (elem == null)
				return;

			var groupsElem = elem.Element("groups");
			if (groupsElem != null)
			{
				var groupTags = groupsElem.Elements("group").Select(groupTag => groupTag);

				foreach (var groupTag in groupTags)
				{
					try
					{
						var id = ReadAttribute("id", groupTag);
						// Groups with a missing or unparsable id, or with Guid.Empty, are skipped
						// without logging.
						if (string.IsNullOrWhiteSpace(id) || !Guid.TryParse(id, out var guidResult) || guidResult == Guid.Empty) continue;
						var group = new ViewGroupTree(ViewItemType.Group, ReadAttribute("displayname", groupTag),
							guidResult, Guid.Empty);
						// The new node is filled by recursion before it is attached, so tree only
						// receives complete subtrees.
						InternalLoadFromXML(group, groupTag, itemProvider, includeGpsInfo, descriptionCache);
						tree.AddSubItem(group);
					}
					catch (Exception e)
					{
						Log.Instance.LogError(e, nameof(InternalLoadFromXML));
					}
				}
			}

			var viewsElem = elem.Element("views");
			if (viewsElem != null)
			{
				var viewTags = viewsElem.Elements("view").Select(viewTag => viewTag);

				foreach (var viewTag in viewTags)
				{
					try
					{
						var id = ReadAttribute("id", viewTag);
						if (string.IsNullOrWhiteSpace(id) || !Guid.TryParse(id, out var guidResult) || guidResult == Guid.Empty) continue;
						var view = new ViewGroupTree(ViewItemType.View, ReadAttribute("displayname", viewTag), guidResult,
							Guid.Empty);
						// Views are handled like groups; their own viewitems section is read by
						// this recursive call.
						InternalLoadFromXML(view, viewTag, itemProvider, includeGpsInfo, descriptionCache);
						tree.AddSubItem(view);
					}
					catch (Exception e)
					{
						Log.Instance.LogError(e, nameof(InternalLoadFromXML));
					}
				}
			}

			var viewItemsElem = elem.Element("viewitems");
			if (viewItemsElem != null)
			{
				var viewItemTags = viewItemsElem.Elements("viewitem").Select(viewItemTag => viewItemTag);
				foreach (var viewItemTag in viewItemTags)
				{
					try
					{
						if (viewItemTag == null)
							continue;
						var attrType = ReadAttribute("type", viewItemTag);
						var iteminfoElem = viewItemTag.Element("iteminfo");
						// The type is matched by substring, and iteminfo is required because the
						// camera id is searched for inside it.
						if (iteminfoElem != null && attrType != null && attrType.Contains("PlatformViewItem"))
						{
							try
							{
								// DRARIVEL (custom external) viewitem: has <iteminfo><viewitem ...> ... </viewitem></iteminfo>
								var caption = ReadAttribute("displayname", viewItemTag); // fallback
								var itemIdStr = ReadAttribute("id", viewItemTag);

								// The resulting node takes the view item's id as its id and the
								// camera found in the plugin configuration as its camera id.
								if (!string.IsNullOrWhiteSpace(itemIdStr) && Guid.TryParse(itemIdStr, out var itemId) && !itemId.Equals(Guid.Empty))
								{
									// Find an underlying camera in the frame definition properties
									var foundCameraId = FindFirstDRARIVELItemCameraId(viewItemTag);
									// Without a camera id in the configuration, the entry adds
									// nothing.
									if (!foundCameraId.Equals(Guid.Empty))
									{
										// Capabilities of related camera (do not use capablilities from frame definition)
										var itemInfoCapabilities = new Dictionary<string, string>();
										// If the lookup yields null, the node is still added, with
										// the XML displayname and empty capabilities.
										var item = itemProvider?.Invoke(foundCameraId, ViewItemType.Camera);
										if (item != null)
										{
											itemInfoCapabilities.AddCapabilities(item, includeGpsInfo);
											itemInfoCapabilities.AddDescription(item, descriptionCache);

											// Use camera name if available
											if (!string.IsNullOrWhiteSpace(item.Name))
												caption = item.Name;
										}

										// Add as camera item with FQID of the original DRARIVEL device with the resolved camera capabilities
										tree.AddSubItem(
											new ViewGroupTree(ViewItemType.Camera, caption, itemId, foundCameraId, 0, itemInfoCapabilities));
									}
								}
							}
							catch (Exception e)
							{
								Log.Instance.LogError(e, nameof(InternalLoadFromXML));
							}
						}
						// This is not chained to the branch above, so the same tag is also tested
						// for the camera and carousel types.
						if (attrType != null && attrType.Contains("CameraViewItem"))
						{
							try
							{
								var caption = ReadAttribute("displayname", viewItemTag);   // fallback value
								var instanceId = Guid.Empty;
								var itemIdStr = ReadAttribute("id", viewItemTag);
								// Needs a non-empty instance id and an iteminfo element, whose
								// cameraid attribute names the camera.
								if (!string.IsNullOrWhiteSpace(itemIdStr) && Guid.TryParse(itemIdStr, out instanceId)
																		  && !instanceId.Equals(Guid.Empty) && iteminfoElem != null)
								{
									var cameraIdStr = ReadAttribute("cameraid", iteminfoElem);
									if (!string.IsNullOrWhiteSpace(cameraIdStr))
									{
										var cameraId = Guid.Empty;
										Dictionary<string, string> itemInfoCapabilities = new Dictionary<string, string>();
										// Short-circuit: with no itemProvider, cameraid is never
										// parsed, cameraId stays Guid.Empty, and the check below
										// drops the entry even when cameraid is valid.
										if (itemProvider != null && Guid.TryParse(cameraIdStr, out cameraId))
										{
											var item = itemProvider(cameraId, ViewItemType.Camera);
											if (item != null)
											{
												itemInfoCapabilities.AddCapabilities(item, includeGpsInfo);
												itemInfoCapabilities.AddDescription(item, descriptionCache);
												if (!string.IsNullOrWhiteSpace(item.Name))
													caption = item.Name;
											}
										}

										// A parsed camera whose lookup returned null is still
										// added, with the displayname caption and no capabilities.
										if (!cameraId.Equals(Guid.Empty))
											tree.AddSubItem(new ViewGroupTree(ViewItemType.Camera, caption, instanceId,
												cameraId, 0, itemInfoCapabilities));
									}
								}
							}
							catch (Exception e)
							{
								Log.Instance.LogError(e, nameof(InternalLoadFromXML));
							}
						}
						else if (attrType != null && attrType.Contains("CarrouselViewItem"))
						{
							try
							{
								var itemIdStr = ReadAttribute("id", viewItemTag);
								// continue leaves the inner try and moves on to the next viewitem
								// tag.
								if (string.IsNullOrWhiteSpace(itemIdStr) || !Guid.TryParse(itemIdStr, out var guidResult) || guidResult == Guid.Empty) continue;
								Debug.Assert(iteminfoElem != null, nameof(iteminfoElem) + " != null");

								// ReadAttribute accepts a null iteminfo and int.TryParse fails on
								// null, so a carousel without iteminfo or without an integer
								// interval is skipped in release builds.
								var intervalStr = ReadAttribute("interval", iteminfoElem);
								var isInt = int.TryParse(intervalStr, out var interval);
								if (!isInt)
									continue;

								string caption = null;
								// The grandparent is the element enclosing viewitems, normally the
								// view, so the carousel takes the view's displayname.
								if (viewItemTag.Parent != null && viewItemTag.Parent.Parent != null)
									caption = ReadAttribute("displayname", viewItemTag.Parent.Parent);

								var caraouselItem =
									new ViewGroupTree(ViewItemType.Carousel, caption, guidResult, Guid.Empty, interval);
								var carrouselItemTags = iteminfoElem.Elements("carousel-item");

								foreach (var carrouselItemTag in carrouselItemTags)
								{
									string deviceName = "";
									// Stays 0 when show-time is blank; TryParse also writes 0 when
									// the text is not an integer.
									int carouselInterval = 0;
									var deviceIdTag = carrouselItemTag.Element("device-id");
									var showTimeTag = carrouselItemTag.Element("show-time");

									// Entries lacking device-id or show-time, or whose device-id
									// is not a Guid, are skipped.
									if (deviceIdTag != null && showTimeTag != null)
									{
										var guidStr = deviceIdTag.Value;
										if (string.IsNullOrWhiteSpace(guidStr) || !Guid.TryParse(guidStr, out var cameraId))
											continue;

										var showTimeStr = showTimeTag.Value;
										if (!string.IsNullOrWhiteSpace(showTimeStr))
											int.TryParse(showTimeStr, out carouselInterval);

										// process the caraousel item
										if (itemProvider != null)
										{
											var cameraItem = itemProvider.Invoke(cameraId, ViewItemType.Camera);
											deviceName = cameraItem?.Name;
										}

										// Cameras the lookup can't resolve, or that have no name,
										// are left out, so without itemProvider the carousel has
										// no children.
										if (!string.IsNullOrWhiteSpace(deviceName))
										{
											// Carousel cameras get default(Guid) as node id, the
											// device id as camera id, and their own show time.
											var item = new ViewGroupTree(ViewItemType.Camera, deviceName, default(Guid),
												cameraId, carouselInterval);
											caraouselItem.AddSubItem(item);
										}
									}
								}
								// The carousel is attached even when no camera was added to it.
								tree.AddSubItem(caraouselItem);
							}
							catch (Exception e)
							{
								Log.Instance.LogError(e, nameof(InternalLoadFromXML));
							}
						}
					}
					catch (Exception e)
					{
						Log.Instance.LogError(e, nameof(InternalLoadFromXML));
					}
				}
			}
		}

		/// <summary>
		/// Search the item properties for a camera (DRARIVEL can add extra infomation in the item properties)
		/// </summary>
		/// <param name="viewItem">The XML tag for a viewitem</param>
		/// <returns>Guid.Empty or a found camera id</returns>
		private static Guid FindFirstDRARIVELItemCameraId(XElement viewItem)
		{
			// Defined in the IDCP API List
			string[] cameraKeywordList = { "camera", "Camera", "cameraid", "CameraId", "CameraID" };

			// DRARIVEL (custom external) viewitem: has <iteminfo><viewitem ...> ... </viewitem></iteminfo>
			var iteminfoElem = viewItem.Element("iteminfo");
			// Walks every viewitem under iteminfo and every property inside it, looking only at
			// properties named Configuration in any case that have a non-blank value.
			if (iteminfoElem != null)
			{
				// state of DRARIVEL item (state is defining what plugin defines for saved DRARIVEL items)
				foreach (var drarivelItem in iteminfoElem.Elements("viewitem"))
				{
					var propertiesElem = drarivelItem.Element("properties");
					if (propertiesElem != null)
					{
						foreach (var prop in propertiesElem.Elements("property"))
						{
							var nameAttr = ReadAttribute("name", prop);
							var valueAttr = ReadAttribute("value", prop);
							if (!string.IsNullOrWhiteSpace(nameAttr) && !string.IsNullOrWhiteSpace(valueAttr) &&
								nameAttr.Equals("Configuration", StringComparison.OrdinalIgnoreCase))
							{
								// Parse inner XML (escaped string)
								try
								{
									// The property value is itself an XML document; a parse
									// failure is logged and the search moves on to the next
									// property.
									var innerDoc = XDocument.Parse(valueAttr);

									// Check possible keyword for a camera
									foreach (var keyword in cameraKeywordList)
									{
										// Only the root element's attributes are checked, in
										// keyword-list order, and the first one that parses as a
										// Guid is returned.
										var attr = ReadAttribute(keyword, innerDoc.Root);
										if (!string.IsNullOrWhiteSpace(attr) && Guid.TryParse(attr, out var result))
											return result;
									}
								}
								catch (Exception e)
								{
									Log.Instance.LogError(e, nameof(FindFirstDRARIVELItemCameraId));
								}
							}
						}
					}
				}
			}

			// Reached when nothing matched, including when iteminfo is missing.
			return Guid.Empty;
		}


		public delegate Item ItemProvider(Guid id, ViewItemType type);

		/// <summary>
		/// Appends one node per item; items of itemKind become leaves and all others become Group
		/// nodes that may be expanded.
		/// </summary>
		public static void InternalLoadFromItemList(this ViewGroupTree tree, List<Item> items, ViewItemType itemKind, bool includeGpsInfo, DescriptionCache descriptionCache, OnCameraItem onRequiredItem = null, bool isParentOnline = true)
		{
			if (items == null)
				return;

			// Folders get key 0 and everything else key 1; OrderBy is stable, so the list order is
			// kept within each bucket.
			foreach (var item in items.OrderBy(el => el.FQID.Kind != Kind.Folder ? 1 : 0))
			{
				var itemType = ViewItemType.Group;
				var caption = CharactersSanitizer.SanitizedCustom(item.Name, "<>'", '_');
				var id = item.FQID.ObjectId;
				var itemId = Guid.Empty;
				var itemInfoCapabilities = new Dictionary<string, string>();

				// An item matches when its Kind equals the kind mapped for itemKind and its
				// ObjectId is not that same kind value.
				if (item.FQID.Kind == ViewGroupDataHelper.ViewItemTypeToKind[itemKind] &&
					!item.FQID.ObjectId.Equals(ViewGroupDataHelper.ViewItemTypeToKind[itemKind]))
				{
					itemType = itemKind;
					// Only camera matches carry their object id as camera id; other kinds get
					// Guid.Empty.
					itemId = itemKind == ViewItemType.Camera ? item.FQID.ObjectId : Guid.Empty;
					itemInfoCapabilities.AddCapabilities(item, includeGpsInfo);
					itemInfoCapabilities.AddDescription(item, descriptionCache);
					// The callback fires for each matching item, in traversal order.
					onRequiredItem?.Invoke(item);
				}

				// A non-matching item becomes a Group node with empty capabilities, keyed by its
				// object id.
				var child = new ViewGroupTree(itemType, caption, id, itemId, 0, itemInfoCapabilities );

				// Example: an online folder holds item X on an offline server. X is added and
				// recursed into with isParentOnline false, so X's direct children are added but
				// none of their children.
				var thisNodeOnline = isParentOnline && ServerOfflineCache.IsServerOnline(item.FQID.ServerId.Uri);
				// Matching items are never expanded; other items expand only when every ancestor
				// was online.
				if (isParentOnline && itemType != itemKind)
				{
					InternalLoadFromItemList(child, item.GetChildrenSorted(), itemKind, includeGpsInfo, descriptionCache,
						onRequiredItem, thisNodeOnline);
				}

				tree.AddSubItem(child);
			}
		}

		/// <summary>
		/// Replaces any existing children. Without an item provider no camera or DRARIVEL item is
		/// resolved, so those entries are dropped.
		/// </summary>
		public static void LoadFromXML(this ViewGroupTree tree, XElement elem, bool includeGpsInfo, DescriptionCache descriptionCache,
			ItemDelegate itemProvider = null)
		{
			// Clearing first makes repeated loads replace the children instead of adding to them.
			tree.ClearSubItems();
			InternalLoadFromXML(tree, elem, itemProvider, includeGpsInfo, descriptionCache);
		}

		public delegate void OnCameraItem(Item camera);

		public static void LoadFromItemList(this ViewGroupTree tree, List<Item> items, bool includeGpsInfo, DescriptionCache descriptionCache, OnCameraItem onRequiredItem = null, ViewItemType itemType = ViewItemType.Camera)
		{
			tree.ClearSubItems();
			// isParentOnline starts true, so each top-level item's own server check decides
			// whether its grandchildren load.
			InternalLoadFromItemList(tree, items, itemType, includeGpsInfo, descriptionCache, onRequiredItem);
		}

		#endregion Classes

		/// <summary>
		/// This method is not accurate!
		/// </summary>
		/// <param name="tree"></param>
		/// <param name="itemProvider"></param>
		/// <returns></returns>
		public static ViewGroupTree RemoveUnauthorizedCameras(this ViewGroupTree tree, ItemProvider itemProvider)
		{
			return tree.RemoveItems(node => CheckCameraAuthorization(node, itemProvider));
		}

		public static ViewGroupTree RemoveEmptyFoldersAndViews(this ViewGroupTree tree)
		{
			return tree.RemoveItems(CheckEmptyFolderAndView);
		}

		public static bool CheckCameraAuthorization(IViewGroupItem node, ItemProvider itemProvider)
		{
			// Only camera nodes are looked up, by CameraId; a null result returns true, and every
			// other node type returns false.
			if (node.ItemType == ViewItemType.Camera && itemProvider(node.CameraId, node.ItemType) == null)
				return true;
			return false;
		}

		public static bool CheckEmptyFolderAndView(IViewGroupItem node)
		{
			if (node.ItemType == ViewItemType.Group || node.ItemType == ViewItemType.View)
			{
				// Only groups and views that implement IViewGroupTree and have no members return
				// true.
				if (node is IViewGroupTree subgroup && subgroup.GetMembersList().Count == 0)
					return true;
			}
			return false;
		}
	}
}
