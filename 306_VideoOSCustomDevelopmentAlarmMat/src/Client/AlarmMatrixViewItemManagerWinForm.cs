using System;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Client;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.CustomDevelopment.AlarmMatrix.Common.Client;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    /// <summary>
    /// The WinForms variant of the manager, which builds WinForms view items and the settings panel
    /// over the shared base logic.
    /// </summary>
    public class AlarmMatrixViewItemManagerWinForm : AlarmMatrixViewItemManager
    {
        internal static string _className = "AlarmMatrixViewItemManagerWinForm";

        private AlarmMatrixPropertiesUserControl _propertiesUserControl;

        public AlarmMatrixViewItemManagerWinForm() : base(_className)
        {
        }

        /// <summary>
        /// This method is called when the item with this ViewItemManager is shown
        /// It is expected that a new instance is created each time
        /// Besides generating the new user control, all events to the user control should be connected
        /// The viewItem object for the selected item can be accessed from the base class which will have been initialized before this is called
        /// </summary>
        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            AlarmMatrixViewItemUserControl alarmMatrixViewItemUserControl = null;
            try
            {
                // If construction or any setup step throws, the exception is only logged, so the
                // caller may get null or a partly wired control.
                alarmMatrixViewItemUserControl = new AlarmMatrixViewItemUserControl(this);
                alarmMatrixViewItemUserControl.SetPluginSettings(_settingsObject.BorderWidth, _settingsObject.FlashEnabled, _settingsObject.BorderPrimaryColor, _settingsObject.BorderAlternatingColor);
                // Passing true here and false in PropertiesLoaded marks this call as the first
                // setup of a newly shown item, as opposed to a later refresh of an open one.
                alarmMatrixViewItemUserControl.SetViewItemProperties(ViewItemOrientation, AlarmListHeight, true);
                alarmMatrixViewItemUserControl.LoopEnded += PlaybackLoopEnded;
                alarmMatrixViewItemUserControl.AlarmCloseRequest += ViewItemAlarmCloseRequest;
                alarmMatrixViewItemUserControl.InitializeComplete += ViewItemUserControlInitializeComplete;
                alarmMatrixViewItemUserControl.Closing += ViewItemUserControlClosing;
                // Registering the control lets PropertiesLoaded push changed orientation and list
                // height to every open item, not just new ones.
                _viewItemUserControls.Add(alarmMatrixViewItemUserControl);
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "GenerateViewItemUserControl", ex);
            }
            return alarmMatrixViewItemUserControl;
        }

        public override void PropertiesLoaded()
        {
            try
            {
                // The base call runs first so that the properties read below hold the newly loaded
                // values before they are pushed out.
                base.PropertiesLoaded();
                // The properties panel exists only after GeneratePropertiesUserControl has run, so
                // it may still be null here.
                if (_propertiesUserControl != null)
                {
                    _propertiesUserControl.SetViewItemProperties(ViewItemOrientation, AlarmListHeight, ToggleAlarms, CloseAlarmActionIndex);
                }

                foreach (AlarmMatrixViewItemUserControlInterface viewItemUserControl in _viewItemUserControls)
                {
                    viewItemUserControl.SetViewItemProperties(ViewItemOrientation, AlarmListHeight, false);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "PropertiesLoaded", ex);
            }
        }

        /// <summary>
        /// This method is called when the properties window is open and this item is selected
        /// It is expected that a new instance is created each time; normally most of this is generated code
        /// The created user control object is available from the property window object
        /// If this property configuration has same events (e.g. SelectionChanged/Validated), these should be connected inside these methods
        /// </summary>
        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            try
            {
                _propertiesUserControl = new AlarmMatrixPropertiesUserControl(this, ViewItemOrientation, AlarmListHeight, ToggleAlarms, CloseAlarmActionIndex);
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "GeneratePropertiesUserControl", ex);
            }

            // On failure this returns the previous panel if one was built earlier, otherwise null.
            return _propertiesUserControl;
        }

    }
}
