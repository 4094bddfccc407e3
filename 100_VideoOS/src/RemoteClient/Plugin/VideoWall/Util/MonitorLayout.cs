using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Services.ControlPanel;
using VideoOS.RemoteClient.Application.Util;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Plugin.VideoWall.UIElements;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using Camera = VideoOS.Shared.ServerAPI.Camera;
using Color = System.Drawing.Color;

namespace VideoOS.RemoteClient.Plugin.VideoWall.Util
{
    /// <summary>
    /// Holds one view layout's cells as fractions of the monitor, so they can be drawn at any
    /// monitor size.
    /// </summary>
    internal class MonitorLayout
    {
        private Rect[] _sizeOfCellsInPecent;
        private int _numbOfCells;
        private Guid _viewID;

        internal Rect[] SizeOfCellsInPecent
        {
            get { return _sizeOfCellsInPecent; }
        }

        internal int NumbOfCells
        {
            get { return _numbOfCells; }
        }

        internal Guid ViewID
        {
            get { return _viewID; }
        }

        #region Constructor

        /// <summary>
        /// Constructor of this object
        /// </summary>
        /// <param name="sizes"> The size of the cell as a percent.  x,y is the left side; height, width are the bottom percent.  </param>
        /// <param name="viewID"> Guid of the view </param>
        internal MonitorLayout(Rectangle[] sizes, Guid viewID)
        {
            // With null sizes the count stays 0, the cell array stays null and the view ID stays
            // empty, so callers must handle a null SizeOfCellsInPecent.
            if (sizes != null)
            {
                _numbOfCells = sizes.Length;
                //Sets the size of each cell in the in the form of percent
                SetSizeOfCells(sizes);

                _viewID = viewID;
            }
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Sets up the size of the cells inside the monitor
        /// </summary>
        /// <param name="size"> A rectangle consisting of the left side (X and Y) and the size of the rectangle carved out </param>
        private void SetSizeOfCells(Rectangle[] size)
        {
            _sizeOfCellsInPecent = new Rect[size.Length];
            for (int i = 0; i < size.Length; i++)
            {
                var sizeCell = size[i];
                // Layout coordinates use a 0 to 1000 grid, so dividing by 1000 gives a fraction;
                // for example X 500 and Width 250 become 0.5 and 0.25, i.e. a cell starting
                // halfway across and a quarter wide.
                _sizeOfCellsInPecent[i] = new Rect(sizeCell.X / 1000d, sizeCell.Y / 1000d, sizeCell.Width / 1000d, sizeCell.Height / 1000d);
            }      
        }

        #endregion Private Methods
    }
}
