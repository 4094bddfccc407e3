using System;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.VideoWall.Util
{
    /// <summary>
    /// Helper class to handling the combobox of VideoWalls and Presets.
    /// Will attempt to keep track of the currently selected Wall and Preset.
    /// </summary>
    internal class ComboBoxHandling
    {
        #region Private Properties

        /// <summary>
        /// ComboBox for the video walls that are available
        /// </summary>
        private readonly ComboBox _comboBoxSmartWalls;

        /// <summary>
        /// ComboBox for the presets that contained in a vide wall
        /// </summary>
        private readonly ComboBox _comboBoxPresets;

        /// <summary>
        /// hold the workroom object used to fetch video wall manager
        /// </summary>
        [NotNull]
        private readonly IWorkroom _workroom;

        private readonly VideoWallManager _vwManager;

        /// <summary>
        /// Holds the current wall
        /// </summary>
        private Guid _currentWall = Guid.Empty;

        /// <summary>
        /// Holds the current preset
        /// </summary>
        private Guid _currentPreset = Guid.Empty;
        #endregion Private Properties

        #region Internal Properties

        /// <summary>
        /// Gets or sets the current wall.
        /// </summary>
        /// <value>
        /// The current wall.
        /// </value>
        internal Guid CurrentWall
        {
            get { return _currentWall; }
            set
            {
                _currentWall = value;
            }
        }

        /// <summary>
        /// Gets the current preset.
        /// </summary>
        /// <value>
        /// The current preset.
        /// </value>
        internal Guid CurrentPreset => _currentPreset;

        /// <summary>
        /// Enables the presets dropdown.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable presets]; otherwise, <c>false</c>.
        /// </value>
        internal bool EnablePresets
        {
            set
            {
                if (value)
                {
                    // The preset drop-down is turned on only when there is something to pick; an
                    // empty list keeps it off even when asked to enable.
                    if (_comboBoxPresets.Items.Count > 0)
                    {
                        _comboBoxPresets.IsEnabled = true;
                    }
                    else
                    {
                        _comboBoxPresets.IsEnabled = false;
                    }
                }
                else
                {
                    _comboBoxPresets.IsEnabled = false;
                }
            }
        }
        #endregion Internal Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxHandling" /> class.
        /// </summary>
        /// <param name="workroom">The workroom.</param>
        /// <param name="comboBoxVideoWalls">The combo box video walls.</param>
        /// <param name="comboBoxPresets">The combo box presets.</param>
        internal ComboBoxHandling([NotNull] IWorkroom workroom, ComboBox comboBoxVideoWalls, ComboBox comboBoxPresets)
        {
            workroom.NullCheck();

            _workroom = workroom;
            _vwManager = _workroom.WindowManager.ControllerManager.ApplicationController.VideoWallManager;

            _comboBoxSmartWalls = comboBoxVideoWalls;
            _comboBoxPresets = comboBoxPresets;
        }
        #endregion Constructors

        #region Function functions

        /// <summary>
        /// Fills the video walls.
        /// </summary>
        /// <param name="updateOrDeleteFill">if set to <c>true</c> [update or delete fill].</param>
        internal void FillVideoWalls(bool updateOrDeleteFill)
        {
            // Clears already existing items

            if (_comboBoxSmartWalls != null && _vwManager != null)
            {
                // fetches a list of the video walls
                var videoWalls = _vwManager.GetVideoWalls();

                if (videoWalls != null)
                {
                    // Sets the video wall combo box to contain the items, it also clears the content already contained.
                    _comboBoxSmartWalls.ItemsSource = null;
                    _comboBoxSmartWalls.ItemsSource = videoWalls;

                    if (_comboBoxSmartWalls.Items.Count > 0)
                    {
                        // Enable the dropdown if there after building is at least one video wall
                        if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.WallView)
                        {
                            _comboBoxSmartWalls.IsEnabled = true;
                        }

                        // A refresh after an update or delete keeps the current selection; only
                        // the first fill selects the first wall.
                        if (!updateOrDeleteFill)
                        {
                            // select the first index
                            _comboBoxSmartWalls.SelectedIndex = 0;

                            // set the selectedVideoWallId property to the first choice
                            if (_comboBoxSmartWalls.Items[0] is VideoOS.RemoteClient.Data.VideoWall.VideoWall item)
                            {
                                _currentWall = item.Id;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the presets.
        /// </summary>
        internal void FillPresets()
        {
            // fills the comboBoxPresets presets according to what it has in the manager database
            if (_vwManager != null && _comboBoxSmartWalls != null)
            {
                // Sets the preset combo box to contain the fetched presets after setting it to have no elements.
                _comboBoxPresets.ItemsSource = null;
                // Presets are those of _currentWall; with Guid.Empty this depends on what
                // GetPresets returns for an empty id.
                _comboBoxPresets.ItemsSource = _vwManager.GetPresets(_currentWall);

                // if the active window state is wall view mode disable because there are no presets in wall view mode
                if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.WallView)
                {
                    EnablePresets = false;
                }
                else // if it is a standard view state set the visibility
                {
                    EnablePresets = true;
                }
            }
        }

        /// <summary>
        /// Changes the currently selected wall to the one with the chosen guid.
        /// </summary>
        /// <param name="newWall">The new wall.</param>
        /// <returns>
        /// <c>true</c> if [the new wall was found]; otherwise, <c>false</c>.
        /// </returns>
        internal bool ChangeSelectedWall(Guid newWall)
        {
            if (_comboBoxSmartWalls != null && _comboBoxSmartWalls.Items != null)
            {
                // The foreach casts each item to VideoWall and throws if the items are of any
                // other type.
                foreach (VideoOS.RemoteClient.Data.VideoWall.VideoWall item in _comboBoxSmartWalls.Items)
                {
                    if (item.Id == newWall)
                    {
                        _comboBoxSmartWalls.SelectedItem = item;
                        _currentWall = newWall;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Does the wall exist.
        /// </summary>
        /// <param name="wallId">The wall identifier.</param>
        /// <returns></returns>
        internal bool DoesWallExist(Guid wallId)
        {
            bool wallFound = false;
            if (_comboBoxSmartWalls != null && _comboBoxSmartWalls.Items != null)
            {
                foreach (VideoOS.RemoteClient.Data.VideoWall.VideoWall item in _comboBoxSmartWalls.Items)
                {
                    if (item.Id == wallId)
                    {
                        wallFound = true;
                        break;
                    }
                }
            }

            return wallFound;
        }

        /// <summary>
        /// Selects the first wall without updating _currentWall; the caller or the selection
        /// handler must keep the two in step.
        /// </summary>
        internal bool SelectFirstWall()
        {
            if (_comboBoxSmartWalls != null &&
                _comboBoxSmartWalls.Items != null &&
                _comboBoxSmartWalls.Items.Count > 0)
            {
                _comboBoxSmartWalls.SelectedIndex = 0;
                return true;
            }
            return false;
        }

        #endregion Other functions
    }
}
