using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.Options.resources;
using VideoOS.UI.Common.Forms;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// Handle option grid related logic
    /// </summary>
    public class OptionGridComponentModel : IOptionsDialogWPFComponent
    {
        #region Private fields
        private OptionGroup _optionGroup;
        private Controllers.ControllerManager.ControllerManager _controllerManager;
        private bool _userControlInitialized = false;
        private string _lastError;
        private int _helpId;
        private IList<SettingModelBase> _optionSettings;
        /// <summary>
        /// Replaced by the result of GetOptions on load, which may be null; every reader checks for
        /// that.
        /// </summary>
        private SortedList<int, OptionBase> _options = new SortedList<int, OptionBase>();

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionGridComponentModel" /> class.
        /// </summary>
        /// <param name="controllerManager">The controller manager</param>
        /// <param name="optionGroup">The option group</param>
        /// <param name="helpId">The help topic id, this is used to look up the corresponding help page</param>
        public OptionGridComponentModel(Controllers.ControllerManager.ControllerManager controllerManager, OptionGroup optionGroup, int helpId)
        {
            _controllerManager = controllerManager;
            _optionGroup = optionGroup;
            _helpId = helpId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionGridComponentModel" /> class.
        /// </summary>
        /// <param name="controllerManager">The controller manager</param>
        /// <param name="optionGroup">The option group</param>
        /// <param name="helpTopic">The help topic</param>
        public OptionGridComponentModel(Controllers.ControllerManager.ControllerManager controllerManager, OptionGroup optionGroup, OptionGridHelpTopic helpTopic)
            : this(controllerManager, optionGroup, (int)helpTopic)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionGridComponentModel" /> class.
        /// </summary>
        /// <param name="controllerManager">The controller manager</param>
        /// <param name="optionGroup">The option group</param>
        public OptionGridComponentModel(Controllers.ControllerManager.ControllerManager controllerManager, OptionGroup optionGroup)
            : this(controllerManager, optionGroup, OptionGridHelpTopic.None)
        {
        }
        #endregion

        #region IOptionsDialogWPFComponent
        /// <summary>
        /// Gets a value indicating if the options is enabled or not.
        /// </summary>
        public bool OptionsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the option group.
        /// </summary>
        public OptionGroup OptionsGroup
        {
            get { return _optionGroup; }
        }

        /// <summary>
        /// Gets the options icon.
        /// </summary>
        public Image OptionsIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the options tile.
        /// </summary>
        public string OptionsTitle
        {
            get { return OptionManager.GetOptionGroupDisplayTitle(_optionGroup); }
        }

        public string OptionsDescription
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Returns the correct user control.
        /// </summary>
        /// <returns></returns>
        public System.Windows.Controls.UserControl GetOptionsUserControl()
        {
            // Options are loaded only once, but a new grid control is built on each call, bound to
            // the same settings list.
            if (!_userControlInitialized)
            {
                LoadOptions();
            }

            // If there are twoTitles in display title, use the grid of two title columns
            if (ShowExtendedGrid)
            {
                return new OptionGridComponentTwoTitles(this);
            }
            else
            {
                return new OptionGridComponentOneTitle(this);
            }
        }

        /// <summary>
        /// Saves the changes to options.
        /// </summary>
        /// <returns>True if option changes was saved successfully.</returns>
        public bool SaveOptionsChanges()
        {
            bool success = true;
            _lastError = string.Empty;

            // A page never opened has nothing to save and reports success.
            if (!_userControlInitialized)
            {
                return success;
            }

            // Saves every option in the group, including options hidden in the dialog.
            if (_options != null && !_controllerManager.ApplicationController.OptionManager.Save(_options.Values))
            {
                success = false;
                _lastError = Strings.OptionGridComponentSaveError;
            }

            return success;
        }

        /// <summary>
        /// Closes the option user control.
        /// </summary>
        public void CloseOptionsUserControl()
        {

        }

        public bool ShowHelp()
        {
            OnlineHelp.ShowHelp(_helpId, LanguageControl.SelectedLanguage.Name);
            return true;
        }

        public bool ManageOptionsSaveError(out string lastOptionsSaveError)
        {
            // Returns false even when an error text is set; the caller reads the message through
            // the out parameter.
            lastOptionsSaveError = _lastError;
            return false;
        }
        #endregion

        /// <summary>
        /// A collection of the grid setting's data properties.
        /// </summary>
        public IList<SettingModelBase> OptionSettings
        {
            get { return _optionSettings; }
        }

        /// <summary>
        /// Gets a value indicating wether to show two title columns.
        /// </summary>
        public bool ShowExtendedGrid
        {
            // Only the first visible option decides this; the grid assumes all visible options
            // have the same number of titles.
            get
            {
                // Get the first option data, if it has two title string then show two
                if (_options != null && _options.Count > 0)
                {
                    OptionBase option = null;
                    foreach (OptionBase optionBase in _options.Values)
                    {
                        if (!optionBase.HideInOptionsDialog)
                        {
                            option = optionBase;
                            break;
                        }
                    }

                    // If every option is hidden, or there are none, the one-title grid is used.
                    if (option != null)
                    {
                        // A null DisplayTitle on that option throws here, unlike the null check in
                        // the SettingModelBase constructor.
                        return (option.DisplayTitle.Length > 1);
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets wheather to show the "Follow Server" column
        /// </summary>
        public Visibility FollowServerVisibility
        {
            get
            {
                // Asks the server configuration on every read; grids read it once in their
                // constructors to drop the column.
                if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().ClientProfile)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Loads needed option elements (options, values, commands) for the option group.
        /// </summary>
        private void LoadOptions()
        {
            _optionSettings = new List<SettingModelBase>();

            // Get option elements
            _options = _controllerManager.ApplicationController.OptionManager.GetOptions(_optionGroup);

            // Fill in the _optionSettings, which will be used for data binding
            if (_options != null && _options.Count > 0)
            {
                // Options whose type is not one of the four handled here get no row and are left
                // out without notice.
                foreach (OptionBase optionBase in _options.Values)
                {
                    if (!optionBase.HideInOptionsDialog)
                    {
                        // For each optionBase, create a specific type of settingModel
                        // SettingModelEnum
                        EnumOption enumOption = optionBase as EnumOption;
                        if (enumOption != null)
                        {
                            OptionSettings.Add(new SettingModelEnum(enumOption));
                            continue;
                        }

                        // SettingModelInteger
                        IntegerOption integerOption = optionBase as IntegerOption;
                        if (integerOption != null)
                        {
                            OptionSettings.Add(new SettingModelInteger(integerOption));
                            continue;
                        }

                        // SettingModelString
                        StringOption stringOption = optionBase as StringOption;
                        if (stringOption != null)
                        {
                            OptionSettings.Add(new SettingModelString(stringOption));
                            continue;
                        }

                        // SettingModelTimeZone
                        CustomTimeZoneOption timeOption = optionBase as CustomTimeZoneOption;
                        if (timeOption != null)
                        {
                            OptionSettings.Add(new SettingModelTimeZone(timeOption));
                        }
                    }
                }
            }

            // Set even when no options were returned, so later saves go ahead with whatever
            // _options holds.
            _userControlInitialized = true;
        }
    }
}
