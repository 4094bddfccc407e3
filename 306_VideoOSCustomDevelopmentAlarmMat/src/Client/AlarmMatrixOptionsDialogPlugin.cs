/*
 * Provides an options tab for alarm matrix settings and writes the user's choices back as stored
 * properties. The constructor creates a SettingsObject, Init loads stored properties and
 * initializes it, and GenerateUserControl hands that same object to the editing control.
 * SaveChanges reads every value back from the control, writes each one as a string under its key,
 * saves the properties, and then copies the values into the shared settings object.
 * GenerateUserControl must run before SaveChanges, because SaveChanges reads through the control
 * reference it sets.
 */
using System;

using VideoOS.Platform;
using VideoOS.Platform.Client;

using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.CustomDevelopment.AlarmMatrix.Common.Client;
using VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Properties;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    /// <summary>
    /// Options Dialog. This Dialog will be called by the Management Client as a new tab in the smart client options
    /// </summary>
    public class AlarmMatrixOptionsDialogPlugin : OptionsDialogPlugin
    {
        /// <summary>
        /// Passed as the source name to every Logger.LogException call in this class.
        /// </summary>
        internal static String _classname = "AlarmMatrixOptionsDialogPlugin";

        /// <summary>
        /// Keys under which SaveChanges stores each setting as a string. Alarm definitions use
        /// PropertyAlarmDefinition plus a zero-based index, for example AlarmDefinition0 and
        /// AlarmDefinition1.
        /// </summary>
        public static String PropertyPreAlarmBuffer = "PreAlarmBuffer";
        public static String PropertyLoopInterval = "LoopInterval";
        public static String PropertyLiveVideoFeeds = "LiveVideoFeeds";
        public static String PropertyPlaybackVideoFeeds = "PlaybackVideoFeeds";
        public static String PropertySubscribeToAllAlarmDefinitions = "SubscribeToAllAlarmDefinitions";
        public static String PropertyAlarmDefinitionsCount = "AlarmDefinitionsCount";
        public static String PropertyAlarmDefinition = "AlarmDefinition";
        public static String PropertyWavFilePath = "WavFilePath";
        public static String PropertySmartWallOrFloatingWindowEnabled = "SmartWallOrFloatingWindowEnabled";
        public static String PropertyFloatingWindowViewItem = "FloatingWindowViewItem";
        public static String PropertyFloatingWindowXPos = "FloatingWindowXPos";
        public static String PropertyFloatingWindowYPos = "FloatingWindowYPos";
        public static String PropertyFloatingWindowWidth = "FloatingWindowWidth";
        public static String PropertyFloatingWindowHeight = "FloatingWindowHeight";
        public static String PropertyFloatingWindowScreenIndex = "FloatingWindowScreenIndex";
        public static String PropertySmartWallMonitorFQID = "SmartWallMonitorFQID";
        public static String PropertySmartWallItemConfiguration = "SmartWallItemConfiguration";
        public static String PropertyBorderWidth = "BorderWidth";
        public static String PropertyBorderPrimaryColor = "BorderPrimaryColor";
        /// <summary>
        /// The stored key is "FlashEnabled", not the field's own name, so anything reading this
        /// setting must use this constant.
        /// </summary>
        public static String PropertyBorderFlash = "FlashEnabled";
        public static String PropertyBorderAlternatingColor = "BorderAlternatingColor";
        public static String PropertyLiveOverlayEnabled = "LiveOverlayEnabled";
        public static String PropertyLiveOverlayFontSize = "LiveOverlayFontSize";

        /// <summary>
        /// Created once in the constructor and shared with the user control. SaveChanges refreshes
        /// it only after the properties are saved.
        /// </summary>
        private SettingsObject _settingsObject = null;
        /// <summary>
        /// Null until GenerateUserControl runs. Each call replaces it, so SaveChanges reads from
        /// the most recently generated control.
        /// </summary>
        private AlarmMatrixOptionsDialogUserControl _userControl = null;

        /// <summary>
        /// Starts empty and is set only when a save fails. No later successful save resets it, so
        /// it keeps the text of the last failure.
        /// </summary>
        private string _lastSaveError = "";

        /// <summary>
        /// Initialize the AlarmMatrixOptionsDialogPlugin with its settings. AlarmMatrixOptionsDialogPlugin and AlarmMatrixViewItemPlugin share the settings
        /// </summary>
        public AlarmMatrixOptionsDialogPlugin()
        {
            _settingsObject = new SettingsObject();
        }

        /// <summary>
        /// Return the Guid representing this Options Dialog.
        /// </summary>
        public override System.Guid Id
        {
            get
            {
                // A fixed Guid from the shared Constants class, so the tab has the same identity
                // every time it is loaded.
                return Constants.AlarmMatrixOptiondDialog;
            }
        }

        /// <summary>
        /// Return the name of the Options Dialog. This is shown in the tab on the Options Dialog.
        /// </summary>
        public override string Name
        {
            get
            {
                return Resources.AlarmMatrixOptionsName;
            }
        }

        /// <summary>
        /// The settings like AlarmDefinitions, which is used by this Options Dialog
        /// </summary>
        public SettingsObject SettingObject
        {
            get { return _settingsObject; }
        }

        /// <summary>
        /// Return an error that occured at saving the settings. See Method SaveChanges().
        /// </summary>
        /// <returns></returns>
        public override string GetLastSaveError()
        {
            return _lastSaveError;
        }

        /// <summary>
        /// Executed by the Forms Framework when The Options Dialog is about to be displayed.
        /// </summary>
        public override void Init()
        {
            try
            {
                // Properties are loaded before the settings object is initialized. Any exception
                // is logged and swallowed, so the dialog still opens when loading fails.
                LoadProperties(/*_onlyAlarmSourcesShownInSmartClient = */true);
                _settingsObject.Initialize();
            }
            catch (Exception e)
            {
                Common.Logger.LogException(_classname, "Init", e);
            }
        }

        /// <summary>
        /// Executed by the Forms Framework when the Options Dialog is closed. Can be used to clean up resources.
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Executed by the Forms Framework at initializing this options dialog which should return an OptionsDialogUserControl that will be used in the options dialog.
        /// </summary>
        public override OptionsDialogUserControl GenerateUserControl()
        {
            // Keeps the control so SaveChanges can read the edited values from it.
            return _userControl = new AlarmMatrixOptionsDialogUserControl(_settingsObject);
        }

        /// <summary>
        /// This function is called when the user clicks the “OK” button in the options dialog. Use this to do any changes as a result of the changes made by the user in the Options Dialog.
        /// </summary>
        /// <returns>True if the save was successful.</returns>
        public override bool SaveChanges()
        {
            int count;
            // Reassigned before each write, so the catch block can name the setting that failed.
            // For example, a failure while reading BorderPrimaryColor reports "Failed to set
            // property for:BorderPrimaryColor".
            var propertyname = "Unknown";
            try
            {
                propertyname = PropertyPreAlarmBuffer;
                count = _userControl.PreAlarmBuffer;
                SetProperty(propertyname, count.ToString());

                propertyname = PropertyLoopInterval;
                count = _userControl.LoopInterval;
                SetProperty(propertyname, count.ToString());

                propertyname = PropertyLiveVideoFeeds;
                // The enum is cast to int, so the stored text is its numeric value, not its name.
                count = (int)_userControl.LiveVideoFeeds;
                SetProperty(propertyname, count.ToString());

                propertyname = PropertyPlaybackVideoFeeds;
                count = (int)_userControl.PlaybackVideoFeeds;
                SetProperty(propertyname, count.ToString());

                propertyname = PropertySubscribeToAllAlarmDefinitions;
                var subscribe = _userControl.SubscribeToAllAlarmDefinitions;
                // bool.ToString produces "True" or "False".
                SetProperty(propertyname, subscribe.ToString());

                propertyname = PropertyAlarmDefinitionsCount;
                // The count is written before the indexed entries, so a reader knows how many
                // AlarmDefinitionN keys to read.
                count = _userControl.AlarmDefinitions.Count;
                SetProperty(propertyname, count.ToString());
                for (int i = 0; i < _userControl.AlarmDefinitions.Count; i++)
                {
                    // The assignment inside the argument updates propertyname to the indexed key,
                    // so an error names the exact definition, such as AlarmDefinition3.
                    SetProperty(propertyname = PropertyAlarmDefinition + i.ToString(), _userControl.AlarmDefinitions[i].Configuration);
                }

                // A null path is stored as an empty string, never as null.
                SetProperty(propertyname = PropertyWavFilePath, _userControl.WavFilePath == null ? "" : _userControl.WavFilePath);

                propertyname = PropertySmartWallOrFloatingWindowEnabled;
                var enable = _userControl.SmartWallOrFloatingWindowEnabled;
                SetProperty(propertyname, enable.ToString());

                // The FQID is serialized to its XML form through ToXmlNode().OuterXml. The empty
                // string means no view item is selected.
                SetProperty(propertyname=PropertyFloatingWindowViewItem, _userControl.FloatingWindowViewItemFQID != null ? _userControl.FloatingWindowViewItemFQID.ToXmlNode().OuterXml : "");

                propertyname = PropertyFloatingWindowXPos;
                count = _userControl.FloatingWindowXPos;
                SetProperty(propertyname, count.ToString());
                propertyname = PropertyFloatingWindowYPos;
                count = _userControl.FloatingWindowYPos;
                SetProperty(propertyname, count.ToString());
                propertyname = PropertyFloatingWindowWidth;
                count = _userControl.FloatingWindowWidth;
                SetProperty(propertyname, count.ToString());
                propertyname = PropertyFloatingWindowHeight;
                count = _userControl.FloatingWindowHeight;
                SetProperty(propertyname, count.ToString());
                propertyname = PropertyFloatingWindowScreenIndex;
                count = _userControl.FloatingWindowScreenIndex;
                SetProperty(propertyname, count.ToString());

                // Serialized the same way as the floating window view item, with the empty string
                // meaning no monitor is selected.
                var monitor = _userControl.SmartWallMonitorFQID;
                SetProperty(propertyname = PropertySmartWallMonitorFQID, monitor != null ? monitor.ToXmlNode().OuterXml : "");

                // Each item is prefixed with a colon, so the result starts with one. Two items "a"
                // and "b" give ":a:b", and no items give "".
                string items = "";
                foreach (SmartWallViewItemSettings setting in _userControl.SmartWallViewItemConfiguration)
                {
                    items += ":" + setting.ConfigurationString;
                }
                SetProperty(propertyname = PropertySmartWallItemConfiguration, items);

                propertyname = PropertyBorderWidth;
                count = _userControl.BorderWidth;
                SetProperty(propertyname, count.ToString());

                propertyname = PropertyBorderPrimaryColor;
                // The color is stored as its signed 32-bit ARGB value. Opaque red (0xFFFF0000)
                // becomes "-65536".
                count = _userControl.BorderPrimaryColor.ToArgb();
                SetProperty(propertyname, count.ToString());

                propertyname = PropertyBorderFlash;
                var flash = _userControl.BorderFlash;
                SetProperty(propertyname, flash.ToString());

                propertyname = PropertyBorderAlternatingColor;
                count = _userControl.BorderAlternatingColor.ToArgb();
                SetProperty(propertyname, count.ToString());

                propertyname = PropertyLiveOverlayEnabled;
                var overlay = _userControl.LiveOverlayEnabled;
                SetProperty(propertyname, overlay.ToString());

                propertyname = PropertyLiveOverlayFontSize;
                count = _userControl.LiveOverlayFontSize;
                SetProperty(propertyname, count.ToString());

                // Reached only after every SetProperty call has succeeded, so an exception in any
                // earlier step skips this save.
                SaveProperties(true);

                // The shared settings object is updated only after the properties are saved, so a
                // failure anywhere above leaves it unchanged. The values are read from the control
                // again here, not from the strings written above.
                _settingsObject.UpdateAllSettings(
                                _userControl.PreAlarmBuffer,
                                _userControl.LoopInterval,
                                _userControl.LiveVideoFeeds,
                                _userControl.PlaybackVideoFeeds,
                                _userControl.SubscribeToAllAlarmDefinitions,
                                _userControl.AlarmDefinitions,
                                _userControl.WavFilePath,
                                _userControl.SmartWallOrFloatingWindowEnabled,
                                _userControl.FloatingWindowViewItemFQID,
                                _userControl.FloatingWindowXPos,
                                _userControl.FloatingWindowYPos,
                                _userControl.FloatingWindowWidth,
                                _userControl.FloatingWindowHeight,
                                _userControl.FloatingWindowScreenIndex,
                                _userControl.SmartWallMonitorFQID,
                                _userControl.SmartWallViewItemConfiguration,
                                _userControl.BorderWidth,
                                _userControl.BorderPrimaryColor,
                                _userControl.BorderFlash,
                                _userControl.BorderAlternatingColor,
                                _userControl.LiveOverlayEnabled,
                                _userControl.LiveOverlayFontSize
                                );
            }
            catch (Exception ex)
            {
                // If UpdateAllSettings or SaveProperties throws, propertyname still holds
                // LiveOverlayFontSize, so the message names that key even though the failure came
                // later.
                _lastSaveError = "Failed to set property for:" + propertyname + ". Exception message:" + ex.Message;
                Common.Logger.LogException(_classname, "SaveChanges", ex);
                // Returning false tells the caller the save failed. The caller can then read the
                // message through GetLastSaveError.
                return false;
            }

            // Reached only when every step above completed without an exception.
            return true;
        }
    }
}
