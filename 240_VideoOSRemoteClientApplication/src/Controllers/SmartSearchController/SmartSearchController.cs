/*
 * Shares smart-search UI state between parts of the client and tells them about changes through
 * events. Grid visibility and the exclude-region select state are plain properties that raise an
 * event only when their value actually changes. ClearExcludeRegion and SetMotionOverlay keep no
 * state and only forward a request to subscribers. The per-camera search grid is stored as two
 * temporary properties on the CameraViewItem, "SmartSearchGridSize" and "SmartSearchGridMask".
 * Reads fall back from those to the item's own grid and then to a 32 by 32 default.
 */
using System;
using System.Drawing;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.UI.Common.WPF;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.RemoteClient.Application.Controllers.SmartSearchController
{
    /// <summary>
    /// Carries the camera view item whose temporary smart-search grid was just replaced.
    /// </summary>
    public class CurrentSmartSearchGridChangedEventArgs : EventArgs
    {
        public CurrentSmartSearchGridChangedEventArgs(CameraViewItem cameraViewItem)
        {
            CameraViewItem = cameraViewItem;
        }

        public CameraViewItem CameraViewItem { get; }
    }

    /// <summary>
    /// Carries the motion mask that subscribers should draw as an overlay.
    /// </summary>
    public class SetMotionOverlayEventArgs : EventArgs
    {
        public SetMotionOverlayEventArgs(IImageMask motionMask)
        {
            MotionMask = motionMask;
        }

        public IImageMask MotionMask { get; }
    }

    /// <summary>
    /// Raises every event synchronously on the caller's thread, through the protected virtual Fire
    /// methods that subclasses can override.
    /// </summary>
    public class SmartSearchController : ISmartSearchController
    {
        /// <summary>
        /// Default grid is 32 by 32 cells. The mask holds one character per cell, so the default is
        /// 32 * 32 = 1024 '1' characters, with every cell selected.
        /// </summary>
        public static readonly int DefaultGridWidth = 32;
        public static readonly int DefaultGridHeight = 32;
        public static readonly string DefaultGridMask = new string('1', DefaultGridWidth * DefaultGridHeight);

        /// <summary>
        /// Backing fields. Set them through ShowGrid and ExcludeRegionsSelectState so that
        /// listeners are notified.
        /// </summary>
        protected bool _showGrid;
        protected ExcludeRegionsSelectStateType _excludeRegionsSelectState = ExcludeRegionsSelectStateType.Clear;

        public event EventHandler ShowGridChangedEvent;

        /// <summary>
        /// Copies the delegate check into an explicit null test. With no subscribers nothing
        /// happens.
        /// </summary>
        protected virtual void FireShowGridChangedEvent()
        {
            if (ShowGridChangedEvent != null)
            {
                ShowGridChangedEvent(this, new EventArgs());
            }
        }

        public event EventHandler ExcludeRegionsSelectStateChangedEvent;

        protected virtual void FireExcludeRegionsSelectStateChangedEvent()
        {
            if (ExcludeRegionsSelectStateChangedEvent != null)
            {
                ExcludeRegionsSelectStateChangedEvent(this, new EventArgs());
            }
        }

        public event EventHandler ClearExcludeRegionEvent;

        protected virtual void FireClearExcludeRegionEvent()
        {
            if (ClearExcludeRegionEvent != null)
            {
                ClearExcludeRegionEvent(this, new EventArgs());
            }
        }

        public event EventHandler<SetMotionOverlayEventArgs> SetMotionOverlayEvent;

        protected virtual void FireSetMotionOverlayEvent(SetMotionOverlayEventArgs e)
        {
            if (SetMotionOverlayEvent != null)
            {
                SetMotionOverlayEvent(this, e);
            }
        }

        public event EventHandler<CurrentSmartSearchGridChangedEventArgs> CurrentSmartSearchGridChangedEvent;

        protected virtual void FireCurrentSmartSearchGridChangedEvent(CurrentSmartSearchGridChangedEventArgs e)
        {
            CurrentSmartSearchGridChangedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Assigning the current value again raises no event.
        /// </summary>
        public virtual bool ShowGrid
        {
            get => _showGrid;

            set
            {
                if (_showGrid != value)
                {
                    _showGrid = value;
                    FireShowGridChangedEvent();
                }
            }
        }

        /// <summary>
        /// Starts as Clear. Like ShowGrid, it notifies only on a real change.
        /// </summary>
        public virtual ExcludeRegionsSelectStateType ExcludeRegionsSelectState
        {
            get => _excludeRegionsSelectState;

            set
            {
                if (_excludeRegionsSelectState != value)
                {
                    _excludeRegionsSelectState = value;
                    FireExcludeRegionsSelectStateChangedEvent();
                }
            }
        }

        /// <summary>
        /// No region data lives here. Subscribers do the clearing.
        /// </summary>
        public void ClearExcludeRegion()
        {
            FireClearExcludeRegionEvent();
        }

        /// <summary>
        /// The mask is not kept. Each call raises one event with the given mask, which may be null.
        /// </summary>
        public void SetMotionOverlay(IImageMask motionMask)
        {
            FireSetMotionOverlayEvent(new SetMotionOverlayEventArgs(motionMask));
        }

        /// <summary>
        /// Compares the temporary grid with the item's own grid. It returns false if either
        /// temporary property is missing or of the wrong type. It also returns false when neither
        /// mask holds a '0', even if the sizes differ: a 16x16 all-'1' mask against a 32x32 all-'1'
        /// mask counts as unchanged. Otherwise any size or mask difference gives true.
        /// </summary>
        public bool IsSmartSearchGridChanged(CameraViewItem cameraViewItem)
        {
            if (!(cameraViewItem.GetTemporaryProperty("SmartSearchGridSize") is Size savedGridSize) ||
                !(cameraViewItem.GetTemporaryProperty("SmartSearchGridMask") is string savedGridMask))
                return (false);

            // if all bits were set, do not consider the grid being changed
            if (savedGridMask.IndexOf('0') < 0 && cameraViewItem.SmartSearchGridMask.IndexOf('0') < 0)
                return false;

            return !savedGridSize.Equals(cameraViewItem.SmartSearchGridSize) || !savedGridMask.Equals(cameraViewItem.SmartSearchGridMask);
        }
        /// <summary>
        /// Chooses in order the temporary grid (both properties present), the item's own grid, and
        /// then the default.
        /// </summary>
        public void GetCurrentSmartSearchGrid(CameraViewItem cameraViewItem, out Size gridSize, out string gridMask)
        {
            object savedGridSize = cameraViewItem.GetTemporaryProperty("SmartSearchGridSize");
            object savedGridMask = cameraViewItem.GetTemporaryProperty("SmartSearchGridMask");
            if (savedGridSize is Size && savedGridMask is String)
            {
                gridSize = (Size)savedGridSize;
                gridMask = (string)savedGridMask;
                return;
            }

            // The item's grid is used only when both width and height are positive. A 0x32 grid
            // falls through to the default, whatever its mask says.
            if (cameraViewItem.SmartSearchGridSize.Width > 0)
            {
                if (cameraViewItem.SmartSearchGridSize.Height > 0)
                {
                    gridSize = cameraViewItem.SmartSearchGridSize;
                    gridMask = cameraViewItem.SmartSearchGridMask;
                    return;
                }
            }

            // Use default grid
            gridSize = default;
            // Size is a mutable struct, so the fields are set on the default value one at a time.
            gridSize.Width = DefaultGridWidth;
            gridSize.Height = DefaultGridHeight;
            gridMask = DefaultGridMask;
        }

        /// <summary>
        /// Writes both temporary properties and raises CurrentSmartSearchGridChangedEvent. The
        /// first call on an item always fires, because nothing is stored yet. Later calls with the
        /// same size and mask return early, with no write and no event.
        /// </summary>
        public void SetCurrentSmartSearchGrid(CameraViewItem cameraViewItem, Size gridSize, string gridMask)
        {
            if (cameraViewItem.GetTemporaryProperty("SmartSearchGridSize") is Size crtGridSize &&
                cameraViewItem.GetTemporaryProperty("SmartSearchGridMask") is string crtGridMask)
            {
                if (crtGridSize.Equals(gridSize) && crtGridMask.Equals(gridMask))
                    return;   // Nothing changed
            }

            cameraViewItem.SetTemporaryProperty("SmartSearchGridSize", gridSize);
            cameraViewItem.SetTemporaryProperty("SmartSearchGridMask", gridMask);
            FireCurrentSmartSearchGridChangedEvent(new CurrentSmartSearchGridChangedEventArgs(cameraViewItem));
        }
    }
}
