/*
 * This part of the map control sends element updates and deletions to the server through the
 * shared comm thread, and gives each call a request number. Before a request starts, every element
 * it affects is stored in _waitingElements under that number, and changed controls are dimmed and
 * given the refresh cursor. It finds related elements by following RelationID links up to a root
 * or down to descendants. It also removes resize-dot thumb controls, and it shows, hides and
 * queries the floating tool windows. Most show and hide calls are queued on the dispatcher and
 * checked again when they run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Properties;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.RemoteClient.Plugin.Map.Windows.MapTree;
using VideoOS.RemoteClient.Plugin.Map.Windows.MapTree.NodeImplementation;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

namespace VideoOS.RemoteClient.Plugin.Map;

internal partial class MapUserControl : UserControl
{
	/// <summary>
	/// Dims the element's control first. It then reads a request number and stores the element and
	/// any waiting elements under that number before the update begins. The update itself sends
	/// only elementToUpdate; the waiting elements are only recorded.
	/// </summary>
	internal void UpdateObjectOnServer(VisualElement elementToUpdate, bool isShutdownUpdate, List<VisualElement> waitingElements = null)
	{
		UpdateObjectCursor(elementToUpdate);
		int requestNumber = _commThread.RequestNumber;
		List<VisualElement> list = new List<VisualElement> { elementToUpdate };
		if (waitingElements != null)
		{
			list.AddRange(waitingElements);
		}
		// Distinct keeps the first occurrence in order, so element A with waiting elements [B, A]
		// is stored as [A, B].
		_waitingElements.Add(requestNumber, list.Distinct().ToArray());
		_commThread.BeginUpdateObject(requestNumber, elementToUpdate, isShutdownUpdate);
	}

	/// <summary>
	/// Works like the single-element version, but for a batch. All elements are dimmed and
	/// registered under one request number before anything is sent.
	/// </summary>
	internal void UpdateObjectsOnServer(List<VisualElement> elementsToUpdate, bool isShutdownUpdate, Guid serverID, List<VisualElement> waitingElements = null)
	{
		foreach (VisualElement item in elementsToUpdate)
		{
			UpdateObjectCursor(item);
		}
		int requestNumber = _commThread.RequestNumber;
		List<VisualElement> list = new List<VisualElement>(elementsToUpdate);
		if (waitingElements != null)
		{
			list.AddRange(waitingElements);
		}
		_waitingElements.Add(requestNumber, list.Distinct().ToArray());
		// An empty serverID, or the current thread's own server, uses the shared comm thread. Any
		// other server gets a temporary comm thread; ShutDown is called right after the update
		// begins on it.
		if (serverID != Guid.Empty && serverID != _commThread.ServerID)
		{
			CommThread commThread = _commController.CreateCommThread("AlternateUpdateCommThread", serverID);
			commThread.BeginUpdateObjects(requestNumber, elementsToUpdate.ToArray(), isShutdownUpdate);
			commThread.ShutDown();
		}
		else
		{
			_commThread.BeginUpdateObjects(requestNumber, elementsToUpdate.ToArray(), isShutdownUpdate);
		}
	}

	/// <summary>
	/// Only acts when a selection list exists and the control is not null. The control is
	/// deselected and returned to the standard z-order. If the control's Tag holds an element, that
	/// element is sent to the server again.
	/// </summary>
	internal void UndoAndUpdateObject(MapContentControl control)
	{
		if (SelectedControls != null && control != null)
		{
			Selector.SetIsSelected(control, isSelected: false);
			Panel.SetZIndex(control, StandardControlZindex);
			SelectedControls.Remove(control);
			if (control.Tag is VisualElement elementToUpdate)
			{
				UpdateObjectOnServer(elementToUpdate, isShutdownUpdate: false);
			}
		}
	}

	/// <summary>
	/// Climbs to the root of ve's relation chain, then collects the root and all its descendants,
	/// and leaves ve out. For root R with child C and grandchild G, calling it with C gives [R, G].
	/// Calling it with R gives only R's descendants.
	/// </summary>
	internal List<VisualElement> GetRelatedVEsToBeUpdated(VisualElement ve)
	{
		List<VisualElement> list = new List<VisualElement>();
		VisualElement rootVE = GetRootVE(ve);
		list.Add(rootVE);
		list.AddRange(GetAllChildren(rootVE));
		list.Remove(ve);
		return list;
	}

	/// <summary>
	/// Scans every control on the map for elements whose RelationID matches the parent's ID, then
	/// recurses into each match. The result is in depth-first order: a child is followed by its own
	/// descendants before its next sibling.
	/// </summary>
	private List<VisualElement> GetAllChildren(VisualElement parentVe)
	{
		List<VisualElement> list = new List<VisualElement>();
		foreach (MapContentControl value in _controlsOnTheMap.Values)
		{
			VisualElement visualElement = value.Tag as VisualElement;
			if (visualElement?.RelationID?.ID == parentVe?.ID?.ID)
			{
				list.Add(visualElement);
				list.AddRange(GetAllChildren(visualElement));
			}
		}
		return list;
	}

	/// <summary>
	/// Follows RelationID upward while the parent ID is not blank and that parent is on the map. It
	/// stops at the first element whose parent is missing, so an element with no parent returns
	/// itself.
	/// </summary>
	private VisualElement GetRootVE(VisualElement ve)
	{
		if (ve?.RelationID?.ID is string text && !string.IsNullOrWhiteSpace(text) && _controlsOnTheMap.ContainsKey(text))
		{
			if (_controlsOnTheMap[text].Tag is VisualElement ve2)
			{
				return GetRootVE(ve2);
			}
			// The parent's control exists, but its Tag is not an element, so the current element
			// is treated as the root.
			return ve;
		}
		return ve;
	}

	/// <summary>
	/// Elements with no ID, or whose ID has no control on the map, are ignored. Otherwise the
	/// control is marked as updating: half opacity and the animated refresh cursor.
	/// </summary>
	internal void UpdateObjectCursor(VisualElement elementToUpdate)
	{
		if (elementToUpdate == null || elementToUpdate.ID == null || string.IsNullOrEmpty(elementToUpdate.ID.ID) || !_controlsOnTheMap.ContainsKey(elementToUpdate.ID.ID))
		{
			return;
		}
		MapContentControl mapContentControl = _controlsOnTheMap[elementToUpdate.ID.ID];
		mapContentControl.Opacity = 0.5;
		mapContentControl.IsUpdating = true;
		mapContentControl.Cursor = Constants.LoadCursor("Map refresh.ani");
		string text = elementToUpdate.ID.Type.ToString();
		// Hotzones and PTZ presets draw as a Path inside the control, so the Path needs the cursor
		// too. A camera's separate fixed view path is looked up by the camera ID.
		if (text.Equals(Constants.objectTypeHotzone) || text.Equals(Constants.objectTypePTZPreset))
		{
			if (mapContentControl.Content is Path path)
			{
				path.Cursor = Constants.LoadCursor("Map refresh.ani");
			}
		}
		else if (text.Equals(Constants.objectTypeCamera) && _fixedCameraPaths.TryGetValue(elementToUpdate.ID.ID, out var value) && value != null)
		{
			value.Cursor = Constants.LoadCursor("Map refresh.ani");
		}
	}

	/// <summary>
	/// Acts only when the toolbox exists and the control is not in color mode. In that case it
	/// presses the toolbox's selection button. With no toolbox, the null check makes this do
	/// nothing.
	/// </summary>
	internal void CheckHotzoneDrawing()
	{
		if (_mapToolBox == null || !IsInColorMode)
		{
			_mapToolBox?.SelectionButtonClick();
		}
	}

	internal void StopHotzoneDrawing()
	{
		_hotZoneHandler?.DrawingStopped();
	}

	internal void StopVisualPartOfHotzoneDrawing()
	{
		_hotZoneHandler?.RemoveVisualPartOfHotzoneDrawing();
	}

	internal bool IsControlSelected(MapContentControl control)
	{
		if (_selectedControls != null && _selectedControls.IndexOf(control) != -1)
		{
			return true;
		}
		return false;
	}

	internal int CountOfControlsSelected()
	{
		if (_selectedControls != null)
		{
			return _selectedControls.Count;
		}
		return 0;
	}

	/// <summary>
	/// Each control is registered once, and it is taken out of the tab order.
	/// </summary>
	internal void RegisterResizeDotThumbControl(MapContentControl control)
	{
		if (!_selectedResizeDotThumbControls.Contains(control))
		{
			control.IsTabStop = false;
			_selectedResizeDotThumbControls.Add(control);
		}
	}

	/// <summary>
	/// Shuts down the thumb behind each registered dot control according to its name, removes the
	/// control's references, and removes it from the canvas. The list is cleared at the end even
	/// when the canvas is missing.
	/// </summary>
	internal void RemoveResizeDotThumbControls(bool updateViewZoneCamera)
	{
		if (_selectedResizeDotThumbControls == null)
		{
			return;
		}
		if (_canvasMap != null && _canvasMap.Children != null)
		{
			bool isEditResizeDotVz = false;
			foreach (MapContentControl selectedResizeDotThumbControl in _selectedResizeDotThumbControls)
			{
				bool flag = string.IsNullOrEmpty(selectedResizeDotThumbControl.Name);
				if (!flag)
				{
					// isEditResizeDotVz limits the camera restore to the first view-zone dot. That
					// restore sets the camera's z-index to 2, re-sends the camera to the server,
					// and deselects its fixed path at z-index 1. It runs only when
					// updateViewZoneCamera is true.
					if (!isEditResizeDotVz && updateViewZoneCamera && selectedResizeDotThumbControl.Name.Equals(Constants.ViewZoneDotName))
					{
						if (selectedResizeDotThumbControl.Tag is string cameraId && _controlsOnTheMap.TryGetValue(cameraId, out var cameraControl))
						{
							if (cameraControl != null)
							{
								Panel.SetZIndex(cameraControl, 2);
								if (cameraControl.Tag is VisualElement cameraElement)
								{
									UpdateObjectOnServer(cameraElement, isShutdownUpdate: false);
								}
							}
							if (_fixedCameraPaths.ContainsKey(cameraId))
							{
								Path cameraPath = _fixedCameraPaths[cameraId];
								if (cameraPath != null)
								{
									Selector.SetIsSelected(cameraPath, isSelected: false);
									Panel.SetZIndex(cameraPath, 1);
								}
							}
						}
						isEditResizeDotVz = true;
					}
					if (selectedResizeDotThumbControl.Name.Equals(Constants.ViewZoneDotName))
					{
						// The thumb is found through the "Mover" part of the dot's template. If
						// the template has no such part, or it is a different thumb type, no
						// shutdown happens.
						if (selectedResizeDotThumbControl.Template.FindName("Mover", selectedResizeDotThumbControl) is ViewzoneThumb viewzoneThumb)
						{
							viewzoneThumb.Shutdown();
						}
					}
					else if (selectedResizeDotThumbControl.Name.Equals(Constants.HotzoneDotName))
					{
						if (selectedResizeDotThumbControl.Template.FindName("Mover", selectedResizeDotThumbControl) is HotzoneThumb hotzoneThumb)
						{
							hotzoneThumb.Shutdown();
						}
					}
					else if (selectedResizeDotThumbControl.Name.Equals(Constants.PtzpresetDotName) && selectedResizeDotThumbControl.Template.FindName("Mover", selectedResizeDotThumbControl) is PTZPresetThumb pTZPresetThumb)
					{
						pTZPresetThumb.Shutdown();
					}
				}
				// Dot controls with no name skip the shutdown, but they are still removed here.
				RemoveAllMapContentControlReferences(selectedResizeDotThumbControl);
				_canvasMap.Children.Remove(selectedResizeDotThumbControl);
			}
		}
		_selectedResizeDotThumbControls.Clear();
	}

	/// <summary>
	/// Returns only the direct children of parentId, unlike GetAllChildren, which recurses. An
	/// empty parentId returns an empty list.
	/// </summary>
	internal List<MapContentControl> GetRelatedControls(string parentId)
	{
		List<MapContentControl> list = new List<MapContentControl>();
		if (!string.IsNullOrEmpty(parentId))
		{
			foreach (MapContentControl value in _controlsOnTheMap.Values)
			{
				if (value.Tag is VisualElement visualElement && visualElement.RelationID != null && !string.IsNullOrEmpty(visualElement.RelationID.ID) && visualElement.RelationID.ID == parentId)
				{
					list.Add(value);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Returns null when the plug-in dictionary does not exist or the ID is not in it.
	/// </summary>
	internal MapPlugInItem GetPlugInItem(string id)
	{
		MapPlugInItem value = null;
		if (_plugInItems != null)
		{
			_plugInItems.TryGetValue(id, out value);
		}
		return value;
	}

	internal void ShowToolBox()
	{
		// Queued at Normal priority on the UI thread. The disposal and EditAllowed checks run when
		// the delegate executes, not when it is queued.
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _mapToolBox != null && EditAllowed)
			{
				WindowManager.Instance.ShowWindow(_mapToolBox);
			}
		});
	}

	internal void ShowFontTool()
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _fontSelection != null && EditAllowed)
			{
				// ShowActivated is cleared before showing, so the font window opens without taking
				// keyboard focus from the map.
				_fontSelection.ShowActivated = false;
				WindowManager.Instance.ShowWindow(_fontSelection);
			}
		});
	}

	internal void ShowColorTool()
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _colorSelection != null && EditAllowed)
			{
				_colorSelection.ShowActivated = false;
				WindowManager.Instance.ShowWindow(_colorSelection);
			}
		});
	}

	internal void ShowStatusVisualizationTool()
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _statusVisualizationTool != null && EditAllowed)
			{
				_statusVisualizationTool.ShowActivated = false;
				WindowManager.Instance.ShowWindow(_statusVisualizationTool);
			}
		});
	}

	internal void ShowSelector()
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _objectSelector != null && EditAllowed)
			{
				WindowManager.Instance.ShowWindow(_objectSelector);
			}
		});
	}

	/// <summary>
	/// Unlike the other show methods, this one runs straight away, with no dispatcher, disposal or
	/// EditAllowed check.
	/// </summary>
	internal void ShowMapOverview()
	{
		if (_mapOverview != null)
		{
			WindowManager.Instance.ShowWindow(_mapOverview);
		}
	}

	/// <summary>
	/// While any map is in setup, as reported by the toolbox, the toolbox and every editing tool
	/// window stay visible. With no toolbox, isAnyMapInSetup stays false and the editing tools are
	/// hidden. The overview follows only hideMapOverview.
	/// </summary>
	internal void HideAllToolWindows(bool hideMapOverview)
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed)
			{
				bool isAnyMapInSetup = false;
				if (_mapToolBox != null)
				{
					isAnyMapInSetup = _mapToolBox.AreAnyMapsInSetup();
					if (!isAnyMapInSetup)
					{
						_mapToolBox.Hide();
					}
				}
				if (_fontSelection != null && !isAnyMapInSetup)
				{
					_fontSelection.Hide();
				}
				if (_objectSelector != null && !isAnyMapInSetup)
				{
					_objectSelector.Hide();
				}
				if (_colorSelection != null && !isAnyMapInSetup)
				{
					_colorSelection.Hide();
				}
				if (_statusVisualizationTool != null && !isAnyMapInSetup)
				{
					_statusVisualizationTool.Hide();
				}
				if (_mapOverview != null && hideMapOverview)
				{
					_mapOverview.Hide();
				}
			}
		});
	}

	internal void HideToolBox()
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _mapToolBox != null)
			{
				_mapToolBox.Hide();
			}
		});
	}

	internal void HideMapOverview()
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _mapOverview != null)
			{
				_mapOverview.Hide();
			}
		});
	}

	internal void HideFontTool()
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _fontSelection != null)
			{
				_fontSelection.Hide();
			}
		});
	}

	internal void HideColorTool()
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _colorSelection != null)
			{
				_colorSelection.Hide();
			}
		});
	}

	internal void HideStatusVisualizationTool()
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _statusVisualizationTool != null)
			{
				_statusVisualizationTool.Hide();
			}
		});
	}

	internal void HideObjectSelector()
	{
		this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
		{
			if (!_workroom.IsDisposed && _objectSelector != null)
			{
				_objectSelector.Hide();
			}
		});
	}

	/// <summary>
	/// Each Is...Shown method returns false when its window has not been created; otherwise it
	/// returns the window's IsVisible.
	/// </summary>
	internal bool IsToolBoxShown()
	{
		if (_mapToolBox != null)
		{
			return _mapToolBox.IsVisible;
		}
		return false;
	}

	internal bool IsFontToolShown()
	{
		if (_fontSelection != null)
		{
			return _fontSelection.IsVisible;
		}
		return false;
	}

	internal bool IsColorToolShown()
	{
		if (_colorSelection != null)
		{
			return _colorSelection.IsVisible;
		}
		return false;
	}

	internal bool IsStatusVisualizationToolShown()
	{
		if (_statusVisualizationTool != null)
		{
			return _statusVisualizationTool.IsVisible;
		}
		return false;
	}

	internal bool IsObjectSelectorShown()
	{
		if (_objectSelector != null)
		{
			return _objectSelector.IsVisible;
		}
		return false;
	}

	internal bool IsMapOverviewShown()
	{
		if (_mapOverview != null)
		{
			return _mapOverview.IsVisible;
		}
		return false;
	}

	internal void AllowShowMapOverview()
	{
		if (_mapOverview != null)
		{
			_mapOverview.AllowShow();
		}
	}

	/// <summary>
	/// Returns null for an element without an ID or with no control on the map.
	/// </summary>
	internal MapContentControl GetObjectOnMap(VisualElement ve)
	{
		if (ve != null && ve.ID != null && ve.ID.ID != null && _controlsOnTheMap.ContainsKey(ve.ID.ID))
		{
			return _controlsOnTheMap[ve.ID.ID];
		}
		return null;
	}

	/// <summary>
	/// If the ID is not in the dictionary, only the canvas's first child is checked. Its element is
	/// returned when its ID equals visualId; any other case returns null.
	/// </summary>
	internal VisualElement GetVisualElementOnMap(string visualId)
	{
		if (!string.IsNullOrEmpty(visualId) && _controlsOnTheMap.TryGetValue(visualId, out var value))
		{
			return value.Tag as VisualElement;
		}
		if (_canvasMap.Children.Count > 0)
		{
			MapContentControl mapContentControl = _canvasMap.Children[0] as MapContentControl;
			if (mapContentControl != null)
			{
				VisualElement visualElement = mapContentControl.Tag as VisualElement;
				if (visualElement != null && visualElement.ID != null && visualElement.ID.ID != null && visualElement.ID.ID.Equals(visualId))
				{
					return visualElement;
				}
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// Elements without an ID are ignored. The confirmation text depends on deleteSubMaps.
	/// Answering No leaves everything unchanged.
	/// </summary>
	internal void DeleteMap(VisualElement ve, bool deleteSubMaps)
	{
		if (ve == null || ve.ID == null || ve.ID.ID == null)
		{
			return;
		}
		string message;
		if (deleteSubMaps)
		{
			message = string.Format(CultureInfo.CurrentCulture, MapResources.MapContextMenuDeleteMapAndSubMapsMessage, ve.Name);
		}
		else
		{
			message = string.Format(CultureInfo.CurrentCulture, MapResources.MapContextMenuDeleteMapMessage, ve.Name);
		}
		if (WpfMessageBox.Show(this, message, MapResources.MapDeleteMapMessageTitle, WpfMessageBoxButton.YesNo) == WpfMessageBoxResult.Yes)
		{
			// On Yes, the map element is registered under the request number before the delete
			// begins. The title shows the deleted text right away, without waiting for the
			// server's reply.
			int requestNumber = _commThread.RequestNumber;
			_waitingElements.Add(requestNumber, new VisualElement[1] { ve });
			_commThread.BeginDeleteObjectAndChildObjects(requestNumber, ve.ID.ID, "", deleteSubMaps);
			_mapTitle.Text = MapResources.Map_Deleted;
		}
	}

	/// <summary>
	/// Removes the element's control from the selection before the delete is sent. The element is
	/// registered and sent even when it has no control on the map.
	/// </summary>
	internal void DeleteObjectFromMap(VisualElement ve)
	{
		if (ve == null || ve.ID == null || ve.ID.ID == null)
		{
			return;
		}
		if (_controlsOnTheMap.ContainsKey(ve.ID.ID))
		{
			MapContentControl item = _controlsOnTheMap[ve.ID.ID];
			_selectedControls.Remove(item);
		}
		int requestNumber = _commThread.RequestNumber;
		_waitingElements.Add(requestNumber, new VisualElement[1] { ve });
		_commThread.BeginDeleteObject(requestNumber, ve);
	}

	/// <summary>
	/// Null entries, or entries with no control on the map, are skipped when clearing the
	/// selection. The whole array is still registered and sent as given.
	/// </summary>
	internal void DeleteObjectsFromMap(VisualElement[] visualElements)
	{
		if (visualElements == null)
		{
			return;
		}
		foreach (VisualElement visualElement in visualElements)
		{
			if (visualElement != null && visualElement.ID != null && visualElement.ID.ID != null && _controlsOnTheMap.ContainsKey(visualElement.ID.ID))
			{
				MapContentControl item = _controlsOnTheMap[visualElement.ID.ID];
				_selectedControls.Remove(item);
			}
		}
		int requestNumber = _commThread.RequestNumber;
		_waitingElements.Add(requestNumber, visualElements);
		_commThread.BeginDeleteObjects(requestNumber, visualElements);
	}

	/// <summary>
	/// Collects only the direct children, elements whose RelationID equals visualElement's ID, and
	/// dims each of them. For example, a map element with two hotzones linked to it deletes three
	/// elements in one batch request.
	/// </summary>
	internal void DeleteObjectAndRelatedObjectsFromMap(VisualElement visualElement)
	{
		List<VisualElement> list = new List<VisualElement>();
		list.Add(visualElement);
		foreach (MapContentControl value in _controlsOnTheMap.Values)
		{
			if (value.Tag is VisualElement visualElement2 && visualElement2.RelationID != null && visualElement.ID.ID == visualElement2.RelationID.ID)
			{
				UpdateObjectCursor(visualElement2);
				list.Add(visualElement2);
			}
		}
		DeleteObjectsFromMap(list.ToArray());
	}
}
