/*
 * Fills the layout slots of a View from a list of view control items. For each item it first looks
 * in an optional earlier view for a view item with the same combined identifier and reuses it.
 * Otherwise it dispatches on the item's runtime type to a builder for data (XML), camera, map, GIS
 * map or custom items, and the result lands in the slot given by IndexInViewLayout. Every builder
 * takes its identifier from CombinedViewControlItemIdentifier, which is what makes the reuse
 * lookup match. Items of any other type are skipped and their slot is left as it was.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
	public class ViewConfiguration
	{
        /// <summary>
        /// Derived from this type, so combined identifiers stay the same across restarts.
        /// </summary>
        private static readonly Guid _viewControlNamespaceGuid = typeof(ViewConfiguration).GUID;

		/// <summary>
		/// existingView may be null, and then every item is built fresh. Slots are filled in list
		/// order, so if two control items share an IndexInViewLayout the later one wins. Data and
		/// custom items write their slot inside their helpers; camera, map and GIS map items are
		/// built here and placed with ReplaceAt.
		/// </summary>
		public static void InsertViewControlItemsIntoView(List<ViewControlItem> viewControlItems, View view,View existingView)
		{
			foreach (var viewControlItem in viewControlItems)
			{
                // When executing showLiveWindow after startup.
                // See if view item(not control item) has already been created with the same identifier.
                // In this case we need to reuse the existing item
				ViewItemBase viewItem;
				if (existingView != null && ViewControlItemExistInView(viewControlItem,existingView,out viewItem))
				{
					view.ViewItems.ReplaceAt(viewControlItem.IndexInViewLayout, viewItem);
				}
				else
				{
					var dataViewControlItem = viewControlItem as DataViewControlItem;
					if (dataViewControlItem != null)
					{
						InsertDataViewControlItemIntoView(dataViewControlItem, view);
					}
					else
					{
						var cameraViewControlItem = viewControlItem as CameraViewControlItem;
						if (cameraViewControlItem != null)
						{
							viewItem = CreateCameraViewItem(cameraViewControlItem);
							view.ViewItems.ReplaceAt(viewControlItem.IndexInViewLayout, viewItem);
						}
						else
						{
							var mapViewControlItem = viewControlItem as MapViewControlItem;
							if (mapViewControlItem != null)
							{
								viewItem = CreateMapViewItem(mapViewControlItem);
								view.ViewItems.ReplaceAt(viewControlItem.IndexInViewLayout, viewItem);
							}
							else
							{
								var gisMapViewControlItem = viewControlItem as GisMapViewControlItem;
								if (gisMapViewControlItem != null)
								{
									viewItem = CreateGisMapViewItem(gisMapViewControlItem);
									view.ViewItems.ReplaceAt(viewControlItem.IndexInViewLayout, viewItem);
								}
								else
								{
									var customViewControlItem = viewControlItem as CustomViewControlItem;
									if (customViewControlItem != null)
									{
										InsertCustomViewControlItemIntoView(customViewControlItem, view);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Linear scan that returns the first view item whose UniqueIdentifier equals the control
		/// item's combined identifier. With no match, viewItem is null and the result is false.
		/// </summary>
		private static bool ViewControlItemExistInView(ViewControlItem viewControlItem,View view,out ViewItemBase viewItem)
		{
			viewItem = null;
			foreach (ViewItemBase item in view.ViewItems)
			{
				if (item.UniqueIdentifier == CombinedViewControlItemIdentifier(viewControlItem))
				{
					viewItem = item;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Data holds serialized view item XML, and its first child node is taken as the view item
		/// node. A PlatformViewItem is built only when that node's iteminfo child has an id naming
		/// a type served by a loaded platform plugin. In every other case, including a missing
		/// iteminfo or id, ViewItemBase.GenerateViewItem builds the item from the same node. A
		/// malformed Data string or id makes LoadXml or the Guid constructor throw.
		/// </summary>
		private static void InsertDataViewControlItemIntoView(DataViewControlItem dataViewControlItem, View view)
		{
			ViewItemBase viewItem = null;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(dataViewControlItem.Data);

			XmlNode viewItemNode = xmlDoc.FirstChild;

			XmlNode iteminfoNode = viewItemNode.SelectSingleNode("iteminfo");
			if (iteminfoNode != null && iteminfoNode.Attributes["id"] != null)
			{
				Guid id = new Guid(iteminfoNode.Attributes["id"].Value);
				if (ViewItemConfiguration.IsPlatformViewItemType(id))
				{
					viewItem = new PlatformViewItem(CombinedViewControlItemIdentifier(dataViewControlItem), id, viewItemNode);
					view.ViewItems[dataViewControlItem.IndexInViewLayout] = viewItem;
					((PlatformViewItem)viewItem).Initialize();
				}
			}

			if (viewItem == null)
			{
                viewItem = ViewItemBase.GenerateViewItem(CombinedViewControlItemIdentifier(dataViewControlItem), viewItemNode);
				view.ViewItems[dataViewControlItem.IndexInViewLayout] = viewItem;
			}
		}

		/// <summary>
		/// Chooses the builder by ViewItemTypeId. Built-in types go through CreateBuiltInViewItem.
		/// Types served by a loaded platform plugin become a PlatformViewItem that receives each
		/// Properties entry before Initialize. Anything else becomes an EmptyViewItem.
		/// </summary>
		private static void InsertCustomViewControlItemIntoView(CustomViewControlItem customViewControlItem, View view)
		{
			ViewItemBase viewItem;

			if (ViewItemConfiguration.IsBuiltInViewItemType(customViewControlItem.ViewItemTypeId))
			{
				// CreateBuiltInViewItem reads and removes a uniqueIdentifier entry from
				// Properties, so the caller's dictionary is changed. When that entry is absent,
				// the item gets a fresh random identifier instead of the combined one.
				viewItem = ViewItemConfiguration.CreateBuiltInViewItem(customViewControlItem.ViewItemTypeId, customViewControlItem.Properties);
				view.ViewItems[customViewControlItem.IndexInViewLayout] = viewItem;
			}
			else if (ViewItemConfiguration.IsPlatformViewItemType(customViewControlItem.ViewItemTypeId))
			{
				int indexInViewItems = customViewControlItem.IndexInViewLayout;
				Dictionary<string, string> properties = customViewControlItem.Properties;

				// Only this branch checks the index, and it rejects only an index greater than the
				// item count.
				if (indexInViewItems > view.ViewItems.Count)
				{
					throw new Exception("Index > Layout Table");
				}
					

				PlatformViewItem platformViewItem = new PlatformViewItem(CombinedViewControlItemIdentifier(customViewControlItem), customViewControlItem.ViewItemTypeId);
				view.ViewItems[indexInViewItems] = platformViewItem;

				if (properties != null)
				{
					foreach (string name in properties.Keys)
					{
						platformViewItem.SetProperty(name, properties[name]);
					}
				}

				platformViewItem.Initialize();
			}
			else
			{
                // Custom item not accounted for
                // Generate Empty view Item
				viewItem = new EmptyViewItem();
				view.ViewItems[customViewControlItem.IndexInViewLayout] = viewItem;
			}
		}

		/// <summary>
		/// Packs the map settings into a property dictionary, including the combined identifier as
		/// a string under uniqueIdentifier, which CreateBuiltInViewItem parses back as the item's
		/// identifier. Numbers use a new NumberFormatInfo, which is culture-independent, so a
		/// timeout of 30 is written "30" under any culture. Booleans come out as "True" or "False".
		/// </summary>
		private static ViewItemBase CreateMapViewItem(MapViewControlItem mapViewControlItem)
		{
			ViewItemBase viewItem = ViewItemConfiguration.CreateBuiltInViewItem(mapViewControlItem.ViewItemTypeId, new Dictionary<string, string>
			{
				{"uniqueIdentifier", CombinedViewControlItemIdentifier(mapViewControlItem).ToString()},
				{"alarmAutoChange", mapViewControlItem.AlarmAutoChange.ToString()},
				{"mapguid", mapViewControlItem.MapId.ToString()},
				{"isInitialized", mapViewControlItem.IsInitialized.ToString()},
				{"isAutoMaximize", mapViewControlItem.IsAutoMaximize.ToString()},
				{"timeoutSeconds", mapViewControlItem.TimeoutSeconds.ToString(new System.Globalization.NumberFormatInfo())},
				{"iconSize", mapViewControlItem.IconSize.ToString(new System.Globalization.NumberFormatInfo())},
				{"showPreview", mapViewControlItem.ShowPreview.ToString()},
				{"showStatus", mapViewControlItem.ShowStatus.ToString()},
				{"showStatusDetails", mapViewControlItem.ShowStatusDetails.ToString()}
			});

			return viewItem;
		}

		private static ViewItemBase CreateGisMapViewItem(GisMapViewControlItem mapViewControlItem)
		{
			// Same pattern as maps, but alarmAutoChange is fixed to "true" and no map id or
			// timeout is passed. The four visibility flags use the key names that
			// CreateBuiltInViewItem forwards to the GIS map builder.
			ViewItemBase viewItem = ViewItemConfiguration.CreateBuiltInViewItem(mapViewControlItem.ViewItemTypeId, new Dictionary<string, string>
			{
				{"uniqueIdentifier", CombinedViewControlItemIdentifier(mapViewControlItem).ToString()},
				{"isInitialized", mapViewControlItem.IsInitialized.ToString()},
				{"isAutoMaximize", mapViewControlItem.IsAutoMaximize.ToString()},
				{"alarmAutoChange", "true"},
				{"iconSize", mapViewControlItem.IconSize.ToString(new System.Globalization.NumberFormatInfo())},
				{"showPreview", mapViewControlItem.ShowPreview.ToString()},
				{"showStatus", mapViewControlItem.ShowStatus.ToString()},
				{"showStatusDetails", mapViewControlItem.ShowStatusDetails.ToString()},
				{"IsLocationSelectorVisible", mapViewControlItem.IsLocationSelectorVisible.ToString()},
				{"IsBackButtonVisible", mapViewControlItem.IsBackButtonVisible.ToString()},
				{"IsHomeButtonVisible", mapViewControlItem.IsHomeButtonVisible.ToString()},
				{"IsReCenterButtonVisible", mapViewControlItem.IsReCenterButtonVisible.ToString()},
			});
			return viewItem;
		}

		/// <summary>
		/// Points both the current and default camera at CameraId.ObjectId and clears both stream
		/// ids to Guid.Empty. The server configuration is consulted only for the display name,
		/// which is empty when no camera is found.
		/// </summary>
		private static CameraViewItem CreateCameraViewItem(CameraViewControlItem cameraViewControlItem)
		{
			Shared.ServerAPI.Camera camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewControlItem.CameraId.ObjectId);

			var viewItem = (CameraViewItem)Data.ContentTypes.ContentTypesManager.CameraContentType.GenerateViewItem(CombinedViewControlItemIdentifier(cameraViewControlItem));
			viewItem.CameraId = cameraViewControlItem.CameraId.ObjectId;
			viewItem.DefaultCameraId = cameraViewControlItem.CameraId.ObjectId;
			viewItem.LiveStreamId = Guid.Empty;
			viewItem.DefaultLiveStreamId = Guid.Empty;

			viewItem.LastKnownDefaultCameraDisplayName = camera?.Name ?? string.Empty;
			return viewItem;
		}


		/// <summary>
		/// Combines this type's namespace GUID with the control item's UniqueIdentifier and
		/// ViewItemTypeId. The same pair yields the same identifier on every call, while the same
		/// UniqueIdentifier under another type yields a different one.
		/// </summary>
		private static Guid CombinedViewControlItemIdentifier(ViewControlItem viewControlItem)
		{
			return VideoOS.Platform.Util.GuidUtil.Create(_viewControlNamespaceGuid,
			new List<Guid> { viewControlItem.UniqueIdentifier, viewControlItem.ViewItemTypeId });
		}
	}
}
