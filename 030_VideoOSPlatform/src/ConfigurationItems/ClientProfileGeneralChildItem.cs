#define CODE_ANALYSIS

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    ///  Gets dynamically populated.
    ///  
    ///  
    /// To obtain access to one or more child items of type ClientProfileGeneralChildItem, you can use the Child or Children properties of the 
    /// ParentItem/IConfigurationItem object. 
    /// To create new child items, you can use the ChildItem parameter in the AddItemToFolderAsync method, if the ChildItem parameter value is included in the 
    /// CanAdd property of ParentItem/IConfigurationItem. You can also create new child items by using the ChildItem paramet er in the AddEntityAsync method, if the 
    /// ChildItem parameter value is included in the CanAdd property of ParentItem/IConfigurationItem.
    ///
    /// The ClientProfileGeneralChildItem contains the following information
    /// <list type="table">
    /// <listheader >
    /// <term>Property name</term><description>Description</description>
    /// </listheader>
    /// <item>
    /// <term>GeneralTimeInTitlebar (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Selects how to display the current time in the title bar of MeltaLio Smart Client.</description>
    /// </item>
    /// <item>
    /// <term>GeneralTimeInTitlebarLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralTimeInTitlebar setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>GeneralTitleBar (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets the appearance of the MeltaLio Smart Client title bar (the bar at the top of MeltaLio Smart Client). Select one of the two options: Full: Shows the full title bar. Minimal: Shows a minimal title bar only. Note: The title bar is still needed to drag around the MeltaLio Smart Client window and to close the application.</description>
    /// </item>
    /// <item>
    /// <term>GeneralTitleBarLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralTitleBar setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>GeneralHtmlViewItemScripting (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Select the Enabled option to use scripting in HTML view items. If HTML content tries to use scripts, the script will be rejected.</description>
    /// </item>
    /// <item>
    /// <term>GeneralEmptySpaces (bool) (RW)</term>
    /// <description>Gets and sets if empty spaces in views should be displayed in live mode.</description>
    /// </item>
    /// <item>
    /// <term>GeneralEmptySpacesLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralEmptySpaces setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>ViewsCustomLogoInEmptySpaces (string) (RW)</term>
    /// <description>Gets and sets the path to the custom logo that is displayed in empty spaces in views in live mode. The logo will also be displayed when cameras are unavailable.  Custom logos need to be in an SVG file. A license is required.</description>
    /// </item>
    /// <item>
    /// <term>GeneralCameraErrors (bool) (RW)</term>
    /// <description>Gets and sets if error messages should be displayed on top of live and playback images.</description>
    /// </item>
    /// <item>
    /// <term>GeneralCameraErrorsLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralCameraErrors setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>GeneralServerErrors (Enumerated list as string) (RW)</term>
    /// <description>Gets and sets if error messages should be displayed on top of the entire view whenever a Management Server, Recording Server, Mobile Server, or Event Server is offline.</description>
    /// </item>
    /// <item>
    /// <term>GeneralServerErrorsLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralServerErrors setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>GeneralCameraStoppedMessage (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets if the message "Not recording in any profile" should be displayed on top of video when this situation occurs.</description>
    /// </item>
    /// <item>
    /// <term>GeneralCameraStoppedMessageLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralCameraStoppedMessage setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>GeneralViewGridSpacer (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets if grid spacers should be displayed between and around the cameras in views in live mode.</description>
    /// </item>
    /// <item>
    /// <term>GeneralViewGridSpacerLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralViewGridSpacer setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>GeneralApplicationMaximization (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets user settings for application resizing - as a floating window, as a full-screen window, a maximized window in the primary monitor with device taskbars visible, or a maximized window in the primary monitor with device taskbars hidden.</description>
    /// </item>
    /// <item>
    /// <term>GeneralApplicationMaximizationLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralApplicationMaximization setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationInactivityTimeout (int) (RW)</term>
    /// <description>The time until an inactive MeltaLio Smart Client locks itself. Use only whole numbers in the range from 0 to 99999. Zero (0) means infinite.The system uses the value when: Users must sign in again. The screen is reactivated.</description>
    /// </item>
    /// <item>
    /// <term>GeneralDefaultImageQuality (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets the image quality of all cameras in both live and playback mode. Actual image quality depends on the settings in the Recording Server.  Low preserves 320 pixels in width, medium preserves 800 pixels in width, high shows the original frame size and the video is displayed at up to 5 Megapixel per second, while full shows the original frame size and the original video decoded frame rate is preserved without increasing the Megapixel rate.</description>
    /// </item>
    /// <item>
    /// <term>GeneralDefaultImageQualityLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralDefaultImageQuality setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>GeneralDefaultFrameRate (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets the frame rate of all cameras in both live and playback mode. Actual frame rate depends on the settings in the Recording Server.</description>
    /// </item>
    /// <item>
    /// <term>GeneralDefaultFrameRateLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralDefaultFrameRate setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>GeneralDefaultVideoBuffer (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets whether to use secondary decoding threads for streams.</description>
    /// </item>
    /// <item>
    /// <term>GeneralDefaultVideoBufferLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralDefaultVideoBuffer setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationMinimizeButton (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Select Available to have a minimize button in the upper-right corner of the user interface. Select Not Available to not have a minimize button in the user interface.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationMaximizeButton (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Select Available to have a maximize button in the upper-right corner of the user interface. Select Not Available to not have a maximize button in the user interface.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationLogoutButton (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Select Available to include the Sign Out option in the login menu in the upper-right corner of user interface. Select Not Available to not include the Sign Out option in the login menu.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationExitButton (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Select Available to include the Close option in the login menu in the upper-right corner of the user interface. Select Not Available to not include the Close option in the login menu.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationOptionsDialogButton (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Select Available to include the Options option in the login menu in the upper-right corner of the user interface. Select Not Available to not include the Options option in the login menu.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationKeyboardSetup (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Select Available to include the Keyboard option in the first tab of the settings dialog box. Select Not Available to not include the Keyboard option in the first tab.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationJoystickSetup (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Select Available to include the Joystick option in the first tab of the settings dialog box. Select Not Available to not include the Joystick option in the first tab.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationRememberPassword (bool) (RW)</term>
    /// <description>Gets and sets if the user interface should be available with the option to save the password.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationAutoLogin (bool) (RW)</term>
    /// <description>Gets and sets if the user interface should be available with the option to log in automatically.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationStartMode (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets the appearance of MeltaLio Smart Client when users log in - in full-screen mode or as a floating or maximized window (not full-screen).</description>
    /// </item>
    /// <item>
    /// <term>ApplicationStartModeLocked (bool) (RW)</term>
    /// <description>Gets and sets if the ApplicationStartMode setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationStartView (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets the user interface setting for whether the live or playback mode should start when MeltaLio Smart Client opens - and whether the server should display the current time or the time in the MeltaLio Smart Client time zone.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationStartViewLocked (bool) (RW)</term>
    /// <description>Gets and sets if the ApplicationStartView setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationNewSCVersionWindow (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Select Show to have a window displayed automatically when you open the MeltaLio Smart Client and a new version is available. Select Hide to not have the window displayed automatically.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationNewSCVersionText (string) (RW)</term>
    /// <description>Gets and sets the title of a window that is displayed automatically when you open the MeltaLio Smart Client and a new version is available.</description>
    /// </item>
    /// <item>
    /// <term>GeneralDefaultPtzPointAndClickMode (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets the user interface setting for how PTZ cameras should behave when users click on the image.</description>
    /// </item>
    /// <item>
    /// <term>GeneralDefaultPtzPointAndClickModeLocked (bool) (RW)</term>
    /// <description>Gets and sets if the GeneralDefaultPtzPointAndClickMode setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>SystemMonitorTab (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets whether the History tab should be displayed to the user.</description>
    /// </item>
    /// <item>
    /// <term>CentralizedSearchTab (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets whether the Centralized search tab should be displayed to the user.</description>
    /// </item>
    /// <item>
    /// <term>CentralizedSearchMaxDeviceCount (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Set the maximum number of devices to include in the Motion detection search. Default is 5 cameras.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationHideMousePointerTimeout (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets the setting for whether automatic hiding of the mouse pointer should be available. If you hide the mouse pointer, you can still use it by moving the mouse.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationHideMousePointerTimeoutLocked (bool) (RW)</term>
    /// <description>Gets and sets if the ApplicationHideMousePointerTimeout setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>AlarmManagerTab (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets whether the Alarm manager tab should be displayed to the user.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationSnapshotAvailability (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets availability of the Snapshot button on the MeltaLio Smart Client toolbar.  A snapshot is an instant still image from a single camera.  Snapshots can be used, among other things, for incorporating into incident reports.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationSnapshotAvailabilityLocked (bool) (RW)</term>
    /// <description>Gets and sets if the ApplicationSnapshotAvailability setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationSnapshotPath (string) (RW)</term>
    /// <description>Gets and sets the file path of where to save snapshots.  By default, the Snapshots folder is created as a subfolder of the current user&apos;s My Pictures folder.  If so, the majority of users are able to save snapshots in the folder.  If you want to store snapshots in a different folder, you can do that by specifying the path to that folder in the field. Note that if the user does not have permissions to save in the specified folder, the snapshot will not be saved.  Snapshots are encrypted so that they cannot be edited or manipulated before external distribution. If you need to make minor changes to the snapshot before giving it out as evidence, you can export the snapshot as evidence material instead.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationSnapshotPathLocked (bool) (RW)</term>
    /// <description>Gets and sets if the ApplicationSnapshotPath setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationEvidenceLock (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets availability of the evidence lock, which allows users to select video to protect and reserve from deletion on the server, both in live mode and in playback mode.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationLiftPrivacyMaskTimeout (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets how long the privacy mask should remain lifted before it reactivates. Settings are per time period in one-minute intervals up to, and including, 60 minutes.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationOnlineHelp (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets if the MeltaLio Smart Client online help should be available. The online help provides access to user-level help, targeted at all Smart Client users.  You can also make other help options available, such as administrator-level help and the MeltaLio video tutorial, depending on how your organization wants to support users.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationOnlineHelpLocked (bool) (RW)</term>
    /// <description>Gets and sets if the ApplicationOnlineHelp setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationVideoTutorials (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets if videos with tutorials should be available. A computer with Internet access is necessary. Video tutorials give step-by-step help to common MeltaLio Smart Client tasks.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationVideoTutorialsLocked (bool) (RW)</term>
    /// <description>Gets and sets if the ApplicationVideoTutorials setting can be changed through user settings.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationTransactTab (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets whether the Transact tab should be displayed to the user.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationSimpleMode (Enumerated list as string List&lt;string&gt;.) (RW)</term>
    /// <description>Gets and sets the user interface setting for whether MeltaLio Smart Client is displayed in simple mode.</description>
    /// </item>
    /// <item>
    /// <term>ApplicationSimpleModeLocked (bool) (RW)</term>
    /// <description>Gets and sets if the ApplicationSimpleMode setting can be changed through user settings.</description>
    /// </item>
    /// </list>
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ClientProfileGeneralChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Internal constructor that wraps an item already fetched from the configuration service,
        /// so no path or FQID lookup happens here; the base class keeps the item and the parent
        /// wrapper that the properties below read from and write to.
        /// </summary>
        internal ClientProfileGeneralChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem clientProfileGeneralChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper)
        : base(serverId, clientProfileGeneralChildItem, parentWrapper)
        {
        }

        /// <summary>
        /// Expert use only: Constructor that can take a path without FQID and returns a ClientProfileGeneralChildItem ItemNode object to work with from the caller.
        /// </summary>
        /// <exception cref="ArgumentDRARIVELException">If path is not found on serverId an exception is thrown.</exception>
        public ClientProfileGeneralChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Expert use only: Constructor that takes an FQID object to work with from the caller.
        /// </summary>
        /// <exception cref="ArgumentDRARIVELException">If path is not found on serverId an exception is thrown.</exception>
        public ClientProfileGeneralChildItem(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// GeneralTimeInTitlebar (Enumerated list as string List&lt;string&gt;.) 
        /// Selects how to display the current time in the title bar of MeltaLio Smart Client.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralTimeInTitlebarValues
        {
            // Each call asks the wrapper again instead of caching the result. The dictionary maps
            // the allowed values of GeneralTimeInTitlebar, and the setter below does not check
            // against it.
            get { return Wrapper.GetEnumValues("GeneralTimeInTitlebar"); }
        }

        /// <summary>
        /// GeneralTimeInTitlebar (Enumerated list as string List&lt;string&gt;.)
        /// Selects how to display the current time in the title bar of MeltaLio Smart Client.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralTimeInTitlebar').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralTimeInTitlebar
        {
            // Returns the stored text unchanged. Nothing here converts or validates it against
            // GeneralTimeInTitlebarValues.
            get { return Wrapper.GetPropertyValue("GeneralTimeInTitlebar"); }
            set
            {
                // The value goes to the wrapper as given, including null or a string that is not
                // in GeneralTimeInTitlebarValues; any rejection happens outside this class.
                Wrapper.SetPropertyValue("GeneralTimeInTitlebar", value);
                // The item is marked dirty even if the value did not change, so setting a property
                // always queues the item for saving.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralTimeInTitlebarLocked (bool)
        /// Gets and sets if the GeneralTimeInTitlebar setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralTimeInTitlebarLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralTimeInTitlebarLocked
        {
            get
            {
                // The key string must match the server-side property name exactly, because the
                // wrapper looks values up by this name. Renaming the C# property is safe, but
                // changing this literal is not.
                var valueStr = Wrapper.GetPropertyValue("GeneralTimeInTitlebarLocked");
                bool value;
                // bool.TryParse trims white space and ignores letter case, so "true", " True " and
                // "TRUE" all parse; null, an empty string or any other text fails.
                if (bool.TryParse(valueStr, out value))
                    return value;
                // A missing, null or unparsable value reads as false, so a caller cannot tell an
                // unset or unsupported property from one that is stored as false. Check
                // IsPropertySupported first when the difference matters.
                return false;
            }
            set
            {
                // bool.ToString() always writes "True" or "False" whatever the current culture,
                // and bool.TryParse in the getter accepts these in any letter case, so a value
                // written here reads back the same.
                Wrapper.SetPropertyValue("GeneralTimeInTitlebarLocked", value.ToString());
                // The dirty flag is set only after SetPropertyValue returns, so if that call
                // throws the item is not marked as pending. It is also set when the new value
                // equals the old one, so assigning a value always marks the item for saving.
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralTitleBar (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets the appearance of the MeltaLio Smart Client title bar (the bar at the top of MeltaLio Smart Client). Select one of the two options: Full: Shows the full title bar. Minimal: Shows a minimal title bar only. Note: The title bar is still needed to drag around the MeltaLio Smart Client window and to close the application.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralTitleBarValues
        {
            get { return Wrapper.GetEnumValues("GeneralTitleBar"); }
        }

        /// <summary>
        /// GeneralTitleBar (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets the appearance of the MeltaLio Smart Client title bar (the bar at the top of MeltaLio Smart Client). Select one of the two options: Full: Shows the full title bar. Minimal: Shows a minimal title bar only. Note: The title bar is still needed to drag around the MeltaLio Smart Client window and to close the application.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralTitleBar').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralTitleBar
        {
            // Returns the stored enumerated text unchanged.
            get { return Wrapper.GetPropertyValue("GeneralTitleBar"); }
            set
            {
                // Stored as given, with no check against GeneralTitleBarValues.
                Wrapper.SetPropertyValue("GeneralTitleBar", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralTitleBarLocked (bool)
        /// Gets and sets if the GeneralTitleBar setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralTitleBarLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralTitleBarLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("GeneralTitleBarLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                // Written as "True" or "False", independently of the GeneralTitleBar value itself.
                Wrapper.SetPropertyValue("GeneralTitleBarLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralHtmlViewItemScripting (Enumerated list as string List&lt;string&gt;.) 
        /// Select the Enabled option to use scripting in HTML view items. If HTML content tries to use scripts, the script will be rejected.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralHtmlViewItemScriptingValues
        {
            // GeneralHtmlViewItemScripting needs a newer server than the title-bar settings; check
            // IsPropertySupported before relying on this dictionary.
            get { return Wrapper.GetEnumValues("GeneralHtmlViewItemScripting"); }
        }

        /// <summary>
        /// GeneralHtmlViewItemScripting (Enumerated list as string List&lt;string&gt;.)
        /// Select the Enabled option to use scripting in HTML view items. If HTML content tries to use scripts, the script will be rejected.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralHtmlViewItemScripting').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralHtmlViewItemScripting
        {
            get { return Wrapper.GetPropertyValue("GeneralHtmlViewItemScripting"); }
            set
            {
                // The chosen value is stored exactly as passed, with no check against
                // GeneralHtmlViewItemScriptingValues.
                Wrapper.SetPropertyValue("GeneralHtmlViewItemScripting", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralEmptySpaces (bool) 
        /// Gets and sets if empty spaces in views should be displayed in live mode.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralEmptySpacesValues
        {
            // GeneralEmptySpaces is described as bool but is exposed as a string with an
            // enumerated-values dictionary, so callers should pick a key or value from this
            // dictionary rather than assume "True" or "False".
            get { return Wrapper.GetEnumValues("GeneralEmptySpaces"); }
        }

        /// <summary>
        /// GeneralEmptySpaces (bool)
        /// Gets and sets if empty spaces in views should be displayed in live mode.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralEmptySpaces').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralEmptySpaces
        {
            // The raw string is returned, not a parsed bool, unlike the ...Locked properties.
            get { return Wrapper.GetPropertyValue("GeneralEmptySpaces"); }
            set
            {
                // No bool conversion is done here; the string is stored exactly as passed.
                Wrapper.SetPropertyValue("GeneralEmptySpaces", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralEmptySpacesLocked (bool)
        /// Gets and sets if the GeneralEmptySpaces setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralEmptySpacesLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralEmptySpacesLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("GeneralEmptySpacesLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GeneralEmptySpacesLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ViewsCustomLogoInEmptySpaces (string) 
        /// Gets and sets the path to the custom logo that is displayed in empty spaces in views in live mode. The logo will also be displayed when cameras are unavailable.  Custom logos need to be in an SVG file. A license is required.
        /// This call has ServerSupport which is FromVersionSupport(2021 R1+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ViewsCustomLogoInEmptySpaces').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ViewsCustomLogoInEmptySpaces
        {
            // This free-text path has no enumerated-values dictionary. The text is stored as
            // given, and nothing here checks that the file exists or is an SVG.
            get { return Wrapper.GetPropertyValue("ViewsCustomLogoInEmptySpaces"); }
            set
            {
                // The path is not normalized or validated before it is stored.
                Wrapper.SetPropertyValue("ViewsCustomLogoInEmptySpaces", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralCameraErrors (bool) 
        /// Gets and sets if error messages should be displayed on top of live and playback images.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralCameraErrorsValues
        {
            // GeneralCameraErrors is described as bool but is handled as an enumerated string,
            // like GeneralEmptySpaces.
            get { return Wrapper.GetEnumValues("GeneralCameraErrors"); }
        }

        /// <summary>
        /// GeneralCameraErrors (bool)
        /// Gets and sets if error messages should be displayed on top of live and playback images.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralCameraErrors').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralCameraErrors
        {
            // The raw string is returned without parsing.
            get { return Wrapper.GetPropertyValue("GeneralCameraErrors"); }
            set
            {
                // Stored exactly as passed, with no check against GeneralCameraErrorsValues.
                Wrapper.SetPropertyValue("GeneralCameraErrors", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralCameraErrorsLocked (bool)
        /// Gets and sets if the GeneralCameraErrors setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralCameraErrorsLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralCameraErrorsLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("GeneralCameraErrorsLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GeneralCameraErrorsLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralServerErrors (Enumerated list as string) 
        /// Gets and sets if error messages should be displayed on top of the entire view whenever a Management Server, Recording Server, Mobile Server, or Event Server is offline.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralServerErrorsValues
        {
            // GeneralServerErrors is an enumerated string, not a bool; the allowed choices come
            // from this dictionary.
            get { return Wrapper.GetEnumValues("GeneralServerErrors"); }
        }

        /// <summary>
        /// GeneralServerErrors (Enumerated list as string)
        /// Gets and sets if error messages should be displayed on top of the entire view whenever a Management Server, Recording Server, Mobile Server, or Event Server is offline.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralServerErrors').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralServerErrors
        {
            get { return Wrapper.GetPropertyValue("GeneralServerErrors"); }
            set
            {
                // Stored as given, with no check against GeneralServerErrorsValues.
                Wrapper.SetPropertyValue("GeneralServerErrors", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralServerErrorsLocked (bool)
        /// Gets and sets if the GeneralServerErrors setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralServerErrorsLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralServerErrorsLocked
        {
            get
            {
                // The key names the lock flag for GeneralServerErrors, which is a separate server
                // property from the setting itself.
                var valueStr = Wrapper.GetPropertyValue("GeneralServerErrorsLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GeneralServerErrorsLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralCameraStoppedMessage (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets if the message &quot;Not recording in any profile&quot; should be displayed on top of video when this situation occurs.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralCameraStoppedMessageValues
        {
            get { return Wrapper.GetEnumValues("GeneralCameraStoppedMessage"); }
        }

        /// <summary>
        /// GeneralCameraStoppedMessage (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets if the message &quot;Not recording in any profile&quot; should be displayed on top of video when this situation occurs.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralCameraStoppedMessage').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralCameraStoppedMessage
        {
            get { return Wrapper.GetPropertyValue("GeneralCameraStoppedMessage"); }
            set
            {
                // Stored as given, with no check against GeneralCameraStoppedMessageValues.
                Wrapper.SetPropertyValue("GeneralCameraStoppedMessage", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralCameraStoppedMessageLocked (bool)
        /// Gets and sets if the GeneralCameraStoppedMessage setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralCameraStoppedMessageLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralCameraStoppedMessageLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("GeneralCameraStoppedMessageLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GeneralCameraStoppedMessageLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralViewGridSpacer (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets if grid spacers should be displayed between and around the cameras in views in live mode.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralViewGridSpacerValues
        {
            get { return Wrapper.GetEnumValues("GeneralViewGridSpacer"); }
        }

        /// <summary>
        /// GeneralViewGridSpacer (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets if grid spacers should be displayed between and around the cameras in views in live mode.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralViewGridSpacer').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralViewGridSpacer
        {
            get { return Wrapper.GetPropertyValue("GeneralViewGridSpacer"); }
            set
            {
                // Stored as given, with no check against GeneralViewGridSpacerValues.
                Wrapper.SetPropertyValue("GeneralViewGridSpacer", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralViewGridSpacerLocked (bool)
        /// Gets and sets if the GeneralViewGridSpacer setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralViewGridSpacerLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralViewGridSpacerLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("GeneralViewGridSpacerLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GeneralViewGridSpacerLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralApplicationMaximization (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets user settings for application resizing - as a floating window, as a full-screen window, a maximized window in the primary monitor with device taskbars visible, or a maximized window in the primary monitor with device taskbars hidden.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralApplicationMaximizationValues
        {
            get { return Wrapper.GetEnumValues("GeneralApplicationMaximization"); }
        }

        /// <summary>
        /// GeneralApplicationMaximization (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets user settings for application resizing - as a floating window, as a full-screen window, a maximized window in the primary monitor with device taskbars visible, or a maximized window in the primary monitor with device taskbars hidden.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralApplicationMaximization').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralApplicationMaximization
        {
            get { return Wrapper.GetPropertyValue("GeneralApplicationMaximization"); }
            set
            {
                // Stored as given, with no check against GeneralApplicationMaximizationValues.
                Wrapper.SetPropertyValue("GeneralApplicationMaximization", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralApplicationMaximizationLocked (bool)
        /// Gets and sets if the GeneralApplicationMaximization setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralApplicationMaximizationLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralApplicationMaximizationLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("GeneralApplicationMaximizationLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GeneralApplicationMaximizationLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationInactivityTimeout (int) 
        /// The time until an inactive MeltaLio Smart Client locks itself. Use only whole numbers in the range from 0 to 99999. Zero (0) means infinite.The system uses the value when: Users must sign in again. The screen is reactivated.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationInactivityTimeout').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int ApplicationInactivityTimeout
        {
            get
            {
                // Zero means no timeout, per the summary, and it is also what this getter returns
                // when the value is missing or unparsable, so an absent value reads the same as
                // "never lock".
                var valueStr = Wrapper.GetPropertyValue("ApplicationInactivityTimeout");
                int value;
                // int.TryParse uses the current culture here while the setter writes with the
                // invariant culture. Plain digits parse the same either way. Text that overflows
                // Int32, such as "3000000000", fails and falls through to 0.
                if (int.TryParse(valueStr, out value))
                    return value;
                // The fallback of 0 is the same as the "infinite" setting, not an error marker.
                return 0; // default value.
            }
            set
            {
                // Writing with the invariant culture keeps the stored text free of
                // culture-specific characters, so 1500 is stored as "1500". The setter does not
                // enforce the 0 to 99999 range from the summary: -5 or 100000 are passed on as
                // "-5" or "100000".
                Wrapper.SetPropertyValue("ApplicationInactivityTimeout", value.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
                // Marked dirty after the write, as in the other setters, so a throwing
                // SetPropertyValue leaves the item unchanged in terms of pending state.
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralDefaultImageQuality (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets the image quality of all cameras in both live and playback mode. Actual image quality depends on the settings in the Recording Server.  Low preserves 320 pixels in width, medium preserves 800 pixels in width, high shows the original frame size and the video is displayed at up to 5 Megapixel per second, while full shows the original frame size and the original video decoded frame rate is preserved without increasing the Megapixel rate.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralDefaultImageQualityValues
        {
            // The allowed quality levels are returned by the wrapper; the summary's low, medium,
            // high and full are descriptions, not guaranteed key strings.
            get { return Wrapper.GetEnumValues("GeneralDefaultImageQuality"); }
        }

        /// <summary>
        /// GeneralDefaultImageQuality (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets the image quality of all cameras in both live and playback mode. Actual image quality depends on the settings in the Recording Server.  Low preserves 320 pixels in width, medium preserves 800 pixels in width, high shows the original frame size and the video is displayed at up to 5 Megapixel per second, while full shows the original frame size and the original video decoded frame rate is preserved without increasing the Megapixel rate.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralDefaultImageQuality').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralDefaultImageQuality
        {
            get { return Wrapper.GetPropertyValue("GeneralDefaultImageQuality"); }
            set
            {
                // Stored as given, with no check against GeneralDefaultImageQualityValues.
                Wrapper.SetPropertyValue("GeneralDefaultImageQuality", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralDefaultImageQualityLocked (bool)
        /// Gets and sets if the GeneralDefaultImageQuality setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralDefaultImageQualityLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralDefaultImageQualityLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("GeneralDefaultImageQualityLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GeneralDefaultImageQualityLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralDefaultFrameRate (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets the frame rate of all cameras in both live and playback mode. Actual frame rate depends on the settings in the Recording Server.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralDefaultFrameRateValues
        {
            // The frame-rate choices come from the wrapper on each call.
            get { return Wrapper.GetEnumValues("GeneralDefaultFrameRate"); }
        }

        /// <summary>
        /// GeneralDefaultFrameRate (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets the frame rate of all cameras in both live and playback mode. Actual frame rate depends on the settings in the Recording Server.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralDefaultFrameRate').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralDefaultFrameRate
        {
            get { return Wrapper.GetPropertyValue("GeneralDefaultFrameRate"); }
            set
            {
                // Stored as given, with no check against GeneralDefaultFrameRateValues.
                Wrapper.SetPropertyValue("GeneralDefaultFrameRate", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralDefaultFrameRateLocked (bool)
        /// Gets and sets if the GeneralDefaultFrameRate setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralDefaultFrameRateLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralDefaultFrameRateLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("GeneralDefaultFrameRateLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GeneralDefaultFrameRateLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralDefaultVideoBuffer (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets whether to use secondary decoding threads for streams.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralDefaultVideoBufferValues
        {
            get { return Wrapper.GetEnumValues("GeneralDefaultVideoBuffer"); }
        }

        /// <summary>
        /// GeneralDefaultVideoBuffer (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets whether to use secondary decoding threads for streams.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralDefaultVideoBuffer').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralDefaultVideoBuffer
        {
            get { return Wrapper.GetPropertyValue("GeneralDefaultVideoBuffer"); }
            set
            {
                // Stored as given, with no check against GeneralDefaultVideoBufferValues.
                Wrapper.SetPropertyValue("GeneralDefaultVideoBuffer", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralDefaultVideoBufferLocked (bool)
        /// Gets and sets if the GeneralDefaultVideoBuffer setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralDefaultVideoBufferLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralDefaultVideoBufferLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("GeneralDefaultVideoBufferLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GeneralDefaultVideoBufferLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationMinimizeButton (Enumerated list as string List&lt;string&gt;.) 
        /// Select Available to have a minimize button in the upper-right corner of the user interface. Select Not Available to not have a minimize button in the user interface.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationMinimizeButtonValues
        {
            get { return Wrapper.GetEnumValues("ApplicationMinimizeButton"); }
        }

        /// <summary>
        /// ApplicationMinimizeButton (Enumerated list as string List&lt;string&gt;.)
        /// Select Available to have a minimize button in the upper-right corner of the user interface. Select Not Available to not have a minimize button in the user interface.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationMinimizeButton').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationMinimizeButton
        {
            get { return Wrapper.GetPropertyValue("ApplicationMinimizeButton"); }
            set
            {
                // The enumerated text is stored unchanged; nothing maps "Available" or "Not
                // Available" to a bool here.
                Wrapper.SetPropertyValue("ApplicationMinimizeButton", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationMaximizeButton (Enumerated list as string List&lt;string&gt;.) 
        /// Select Available to have a maximize button in the upper-right corner of the user interface. Select Not Available to not have a maximize button in the user interface.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationMaximizeButtonValues
        {
            get { return Wrapper.GetEnumValues("ApplicationMaximizeButton"); }
        }

        /// <summary>
        /// ApplicationMaximizeButton (Enumerated list as string List&lt;string&gt;.)
        /// Select Available to have a maximize button in the upper-right corner of the user interface. Select Not Available to not have a maximize button in the user interface.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationMaximizeButton').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationMaximizeButton
        {
            get { return Wrapper.GetPropertyValue("ApplicationMaximizeButton"); }
            set
            {
                // Stored as given, with no check against ApplicationMaximizeButtonValues.
                Wrapper.SetPropertyValue("ApplicationMaximizeButton", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationLogoutButton (Enumerated list as string List&lt;string&gt;.) 
        /// Select Available to include the Sign Out option in the login menu in the upper-right corner of user interface. Select Not Available to not include the Sign Out option in the login menu.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationLogoutButtonValues
        {
            get { return Wrapper.GetEnumValues("ApplicationLogoutButton"); }
        }

        /// <summary>
        /// ApplicationLogoutButton (Enumerated list as string List&lt;string&gt;.)
        /// Select Available to include the Sign Out option in the login menu in the upper-right corner of user interface. Select Not Available to not include the Sign Out option in the login menu.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationLogoutButton').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationLogoutButton
        {
            get { return Wrapper.GetPropertyValue("ApplicationLogoutButton"); }
            set
            {
                // Stored as given, with no check against ApplicationLogoutButtonValues.
                Wrapper.SetPropertyValue("ApplicationLogoutButton", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationExitButton (Enumerated list as string List&lt;string&gt;.) 
        /// Select Available to include the Close option in the login menu in the upper-right corner of the user interface. Select Not Available to not include the Close option in the login menu.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationExitButtonValues
        {
            get { return Wrapper.GetEnumValues("ApplicationExitButton"); }
        }

        /// <summary>
        /// ApplicationExitButton (Enumerated list as string List&lt;string&gt;.)
        /// Select Available to include the Close option in the login menu in the upper-right corner of the user interface. Select Not Available to not include the Close option in the login menu.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationExitButton').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationExitButton
        {
            get { return Wrapper.GetPropertyValue("ApplicationExitButton"); }
            set
            {
                // Stored as given, with no check against ApplicationExitButtonValues.
                Wrapper.SetPropertyValue("ApplicationExitButton", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationOptionsDialogButton (Enumerated list as string List&lt;string&gt;.) 
        /// Select Available to include the Options option in the login menu in the upper-right corner of the user interface. Select Not Available to not include the Options option in the login menu.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationOptionsDialogButtonValues
        {
            get { return Wrapper.GetEnumValues("ApplicationOptionsDialogButton"); }
        }

        /// <summary>
        /// ApplicationOptionsDialogButton (Enumerated list as string List&lt;string&gt;.)
        /// Select Available to include the Options option in the login menu in the upper-right corner of the user interface. Select Not Available to not include the Options option in the login menu.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationOptionsDialogButton').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationOptionsDialogButton
        {
            get { return Wrapper.GetPropertyValue("ApplicationOptionsDialogButton"); }
            set
            {
                // Stored as given, with no check against ApplicationOptionsDialogButtonValues.
                Wrapper.SetPropertyValue("ApplicationOptionsDialogButton", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationKeyboardSetup (Enumerated list as string List&lt;string&gt;.) 
        /// Select Available to include the Keyboard option in the first tab of the settings dialog box. Select Not Available to not include the Keyboard option in the first tab.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationKeyboardSetupValues
        {
            get { return Wrapper.GetEnumValues("ApplicationKeyboardSetup"); }
        }

        /// <summary>
        /// ApplicationKeyboardSetup (Enumerated list as string List&lt;string&gt;.)
        /// Select Available to include the Keyboard option in the first tab of the settings dialog box. Select Not Available to not include the Keyboard option in the first tab.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationKeyboardSetup').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationKeyboardSetup
        {
            get { return Wrapper.GetPropertyValue("ApplicationKeyboardSetup"); }
            set
            {
                // Stored as given, with no check against ApplicationKeyboardSetupValues.
                Wrapper.SetPropertyValue("ApplicationKeyboardSetup", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationJoystickSetup (Enumerated list as string List&lt;string&gt;.) 
        /// Select Available to include the Joystick option in the first tab of the settings dialog box. Select Not Available to not include the Joystick option in the first tab.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationJoystickSetupValues
        {
            get { return Wrapper.GetEnumValues("ApplicationJoystickSetup"); }
        }

        /// <summary>
        /// ApplicationJoystickSetup (Enumerated list as string List&lt;string&gt;.)
        /// Select Available to include the Joystick option in the first tab of the settings dialog box. Select Not Available to not include the Joystick option in the first tab.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationJoystickSetup').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationJoystickSetup
        {
            get { return Wrapper.GetPropertyValue("ApplicationJoystickSetup"); }
            set
            {
                // Stored as given, with no check against ApplicationJoystickSetupValues.
                Wrapper.SetPropertyValue("ApplicationJoystickSetup", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationRememberPassword (bool) 
        /// Gets and sets if the user interface should be available with the option to save the password.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationRememberPassword').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        public System.Collections.Generic.Dictionary<string, string> ApplicationRememberPasswordValues
        {
            // ApplicationRememberPassword is described as bool but is exposed as an enumerated
            // string with its own value dictionary.
            get { return Wrapper.GetEnumValues("ApplicationRememberPassword"); }
        }

        /// <summary>
        /// ApplicationRememberPassword (bool)
        /// Gets and sets if the user interface should be available with the option to save the password.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationRememberPassword').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationRememberPassword
        {
            // The raw string is returned, not a bool.
            get { return Wrapper.GetPropertyValue("ApplicationRememberPassword"); }
            set
            {
                // Stored exactly as passed; no bool check is made.
                Wrapper.SetPropertyValue("ApplicationRememberPassword", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationAutoLogin (bool) 
        /// Gets and sets if the user interface should be available with the option to log in automatically.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationAutoLogin').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        public System.Collections.Generic.Dictionary<string, string> ApplicationAutoLoginValues
        {
            // ApplicationAutoLogin is described as bool but is handled as an enumerated string.
            get { return Wrapper.GetEnumValues("ApplicationAutoLogin"); }
        }

        /// <summary>
        /// ApplicationAutoLogin (bool)
        /// Gets and sets if the user interface should be available with the option to log in automatically.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationAutoLogin').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationAutoLogin
        {
            // The raw string is returned, not a bool.
            get { return Wrapper.GetPropertyValue("ApplicationAutoLogin"); }
            set
            {
                // Stored exactly as passed; no bool check is made.
                Wrapper.SetPropertyValue("ApplicationAutoLogin", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationStartMode (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets the appearance of MeltaLio Smart Client when users log in - in full-screen mode or as a floating or maximized window (not full-screen).
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationStartModeValues
        {
            get { return Wrapper.GetEnumValues("ApplicationStartMode"); }
        }

        /// <summary>
        /// ApplicationStartMode (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets the appearance of MeltaLio Smart Client when users log in - in full-screen mode or as a floating or maximized window (not full-screen).
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationStartMode').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationStartMode
        {
            get { return Wrapper.GetPropertyValue("ApplicationStartMode"); }
            set
            {
                // Stored as given, with no check against ApplicationStartModeValues.
                Wrapper.SetPropertyValue("ApplicationStartMode", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// ApplicationStartModeLocked (bool)
        /// Gets and sets if the ApplicationStartMode setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationStartModeLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ApplicationStartModeLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("ApplicationStartModeLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                // Written as "True" or "False"; a true value here marks ApplicationStartMode as
                // one that users cannot change through user settings.
                Wrapper.SetPropertyValue("ApplicationStartModeLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationStartView (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets the user interface setting for whether the live or playback mode should start when MeltaLio Smart Client opens - and whether the server should display the current time or the time in the MeltaLio Smart Client time zone.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationStartViewValues
        {
            get { return Wrapper.GetEnumValues("ApplicationStartView"); }
        }

        /// <summary>
        /// ApplicationStartView (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets the user interface setting for whether the live or playback mode should start when MeltaLio Smart Client opens - and whether the server should display the current time or the time in the MeltaLio Smart Client time zone.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationStartView').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationStartView
        {
            get { return Wrapper.GetPropertyValue("ApplicationStartView"); }
            set
            {
                // Stored as given, with no check against ApplicationStartViewValues.
                Wrapper.SetPropertyValue("ApplicationStartView", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// ApplicationStartViewLocked (bool)
        /// Gets and sets if the ApplicationStartView setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationStartViewLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ApplicationStartViewLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("ApplicationStartViewLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                // Written as "True" or "False", and the item is marked dirty afterwards.
                Wrapper.SetPropertyValue("ApplicationStartViewLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationNewSCVersionWindow (Enumerated list as string List&lt;string&gt;.) 
        /// Select Show to have a window displayed automatically when you open the MeltaLio Smart Client and a new version is available. Select Hide to not have the window displayed automatically.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationNewSCVersionWindowValues
        {
            get { return Wrapper.GetEnumValues("ApplicationNewSCVersionWindow"); }
        }

        /// <summary>
        /// ApplicationNewSCVersionWindow (Enumerated list as string List&lt;string&gt;.)
        /// Select Show to have a window displayed automatically when you open the MeltaLio Smart Client and a new version is available. Select Hide to not have the window displayed automatically.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationNewSCVersionWindow').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationNewSCVersionWindow
        {
            get { return Wrapper.GetPropertyValue("ApplicationNewSCVersionWindow"); }
            set
            {
                // Stored as given, with no check against ApplicationNewSCVersionWindowValues.
                Wrapper.SetPropertyValue("ApplicationNewSCVersionWindow", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationNewSCVersionText (string) 
        /// Gets and sets the title of a window that is displayed automatically when you open the MeltaLio Smart Client and a new version is available.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationNewSCVersionText').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationNewSCVersionText
        {
            // Free text with no value dictionary; stored and returned as given.
            get { return Wrapper.GetPropertyValue("ApplicationNewSCVersionText"); }
            set
            {
                // No length or content check is made before storing.
                Wrapper.SetPropertyValue("ApplicationNewSCVersionText", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// GeneralDefaultPtzPointAndClickMode (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets the user interface setting for how PTZ cameras should behave when users click on the image.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> GeneralDefaultPtzPointAndClickModeValues
        {
            get { return Wrapper.GetEnumValues("GeneralDefaultPtzPointAndClickMode"); }
        }

        /// <summary>
        /// GeneralDefaultPtzPointAndClickMode (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets the user interface setting for how PTZ cameras should behave when users click on the image.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralDefaultPtzPointAndClickMode').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GeneralDefaultPtzPointAndClickMode
        {
            get { return Wrapper.GetPropertyValue("GeneralDefaultPtzPointAndClickMode"); }
            set
            {
                // Stored as given, with no check against GeneralDefaultPtzPointAndClickModeValues.
                Wrapper.SetPropertyValue("GeneralDefaultPtzPointAndClickMode", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// GeneralDefaultPtzPointAndClickModeLocked (bool)
        /// Gets and sets if the GeneralDefaultPtzPointAndClickMode setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('GeneralDefaultPtzPointAndClickModeLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GeneralDefaultPtzPointAndClickModeLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("GeneralDefaultPtzPointAndClickModeLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GeneralDefaultPtzPointAndClickModeLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// SystemMonitorTab (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets whether the History tab should be displayed to the user.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> SystemMonitorTabValues
        {
            get { return Wrapper.GetEnumValues("SystemMonitorTab"); }
        }

        /// <summary>
        /// SystemMonitorTab (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets whether the History tab should be displayed to the user.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('SystemMonitorTab').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string SystemMonitorTab
        {
            get { return Wrapper.GetPropertyValue("SystemMonitorTab"); }
            set
            {
                // SystemMonitorTab controls the History tab, per the summary. The key name stays
                // as written because the wrapper looks values up by it.
                Wrapper.SetPropertyValue("SystemMonitorTab", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// CentralizedSearchTab (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets whether the Centralized search tab should be displayed to the user.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> CentralizedSearchTabValues
        {
            get { return Wrapper.GetEnumValues("CentralizedSearchTab"); }
        }

        /// <summary>
        /// CentralizedSearchTab (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets whether the Centralized search tab should be displayed to the user.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('CentralizedSearchTab').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string CentralizedSearchTab
        {
            get { return Wrapper.GetPropertyValue("CentralizedSearchTab"); }
            set
            {
                // Stored as given, with no check against CentralizedSearchTabValues.
                Wrapper.SetPropertyValue("CentralizedSearchTab", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// CentralizedSearchMaxDeviceCount (Enumerated list as string List&lt;string&gt;.) 
        /// Set the maximum number of devices to include in the Motion detection search. Default is 5 cameras.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('CentralizedSearchMaxDeviceCount').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        public System.Collections.Generic.Dictionary<string, string> CentralizedSearchMaxDeviceCountValues
        {
            // The allowed device counts come from this dictionary; the property itself is a
            // string, not an int, so a count must be given as one of these entries.
            get { return Wrapper.GetEnumValues("CentralizedSearchMaxDeviceCount"); }
        }

        /// <summary>
        /// CentralizedSearchMaxDeviceCount (Enumerated list as string List&lt;string&gt;.)
        /// Set the maximum number of devices to include in the Motion detection search. Default is 5 cameras.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('CentralizedSearchMaxDeviceCount').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string CentralizedSearchMaxDeviceCount
        {
            // The text is returned unchanged. A caller needing a number must parse it.
            get { return Wrapper.GetPropertyValue("CentralizedSearchMaxDeviceCount"); }
            set
            {
                // No numeric parsing or range check is done; the text is stored as given.
                Wrapper.SetPropertyValue("CentralizedSearchMaxDeviceCount", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationHideMousePointerTimeout (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets the setting for whether automatic hiding of the mouse pointer should be available. If you hide the mouse pointer, you can still use it by moving the mouse.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationHideMousePointerTimeoutValues
        {
            get { return Wrapper.GetEnumValues("ApplicationHideMousePointerTimeout"); }
        }

        /// <summary>
        /// ApplicationHideMousePointerTimeout (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets the setting for whether automatic hiding of the mouse pointer should be available. If you hide the mouse pointer, you can still use it by moving the mouse.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationHideMousePointerTimeout').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationHideMousePointerTimeout
        {
            // The timeout is exposed as text from an enumerated list, not as a number.
            get { return Wrapper.GetPropertyValue("ApplicationHideMousePointerTimeout"); }
            set
            {
                // Stored as given, with no check against ApplicationHideMousePointerTimeoutValues.
                Wrapper.SetPropertyValue("ApplicationHideMousePointerTimeout", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// ApplicationHideMousePointerTimeoutLocked (bool)
        /// Gets and sets if the ApplicationHideMousePointerTimeout setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationHideMousePointerTimeoutLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ApplicationHideMousePointerTimeoutLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("ApplicationHideMousePointerTimeoutLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ApplicationHideMousePointerTimeoutLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmManagerTab (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets whether the Alarm manager tab should be displayed to the user.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> AlarmManagerTabValues
        {
            get { return Wrapper.GetEnumValues("AlarmManagerTab"); }
        }

        /// <summary>
        /// AlarmManagerTab (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets whether the Alarm manager tab should be displayed to the user.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('AlarmManagerTab').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string AlarmManagerTab
        {
            get { return Wrapper.GetPropertyValue("AlarmManagerTab"); }
            set
            {
                // Stored as given, with no check against AlarmManagerTabValues.
                Wrapper.SetPropertyValue("AlarmManagerTab", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationSnapshotAvailability (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets availability of the Snapshot button on the MeltaLio Smart Client toolbar.  A snapshot is an instant still image from a single camera.  Snapshots can be used, among other things, for incorporating into incident reports.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationSnapshotAvailabilityValues
        {
            get { return Wrapper.GetEnumValues("ApplicationSnapshotAvailability"); }
        }

        /// <summary>
        /// ApplicationSnapshotAvailability (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets availability of the Snapshot button on the MeltaLio Smart Client toolbar.  A snapshot is an instant still image from a single camera.  Snapshots can be used, among other things, for incorporating into incident reports.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationSnapshotAvailability').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationSnapshotAvailability
        {
            get { return Wrapper.GetPropertyValue("ApplicationSnapshotAvailability"); }
            set
            {
                // Stored as given, with no check against ApplicationSnapshotAvailabilityValues.
                Wrapper.SetPropertyValue("ApplicationSnapshotAvailability", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// ApplicationSnapshotAvailabilityLocked (bool)
        /// Gets and sets if the ApplicationSnapshotAvailability setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationSnapshotAvailabilityLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ApplicationSnapshotAvailabilityLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("ApplicationSnapshotAvailabilityLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ApplicationSnapshotAvailabilityLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationSnapshotPath (string) 
        /// Gets and sets the file path of where to save snapshots.  By default, the Snapshots folder is created as a subfolder of the current user&apos;s My Pictures folder.  If so, the majority of users are able to save snapshots in the folder.  If you want to store snapshots in a different folder, you can do that by specifying the path to that folder in the field. Note that if the user does not have permissions to save in the specified folder, the snapshot will not be saved.  Snapshots are encrypted so that they cannot be edited or manipulated before external distribution. If you need to make minor changes to the snapshot before giving it out as evidence, you can export the snapshot as evidence material instead.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationSnapshotPath
        {
            // Free-text path with no enumerated values. The text is stored and returned unchanged,
            // and nothing here checks folder existence or permissions.
            get { return Wrapper.GetPropertyValue("ApplicationSnapshotPath"); }
            set
            {
                // The path is passed on exactly as given, including null or an empty string.
                Wrapper.SetPropertyValue("ApplicationSnapshotPath", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// ApplicationSnapshotPathLocked (bool)
        /// Gets and sets if the ApplicationSnapshotPath setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationSnapshotPathLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ApplicationSnapshotPathLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("ApplicationSnapshotPathLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ApplicationSnapshotPathLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationEvidenceLock (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets availability of the evidence lock, which allows users to select video to protect and reserve from deletion on the server, both in live mode and in playback mode.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationEvidenceLockValues
        {
            get { return Wrapper.GetEnumValues("ApplicationEvidenceLock"); }
        }

        /// <summary>
        /// ApplicationEvidenceLock (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets availability of the evidence lock, which allows users to select video to protect and reserve from deletion on the server, both in live mode and in playback mode.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationEvidenceLock').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationEvidenceLock
        {
            get { return Wrapper.GetPropertyValue("ApplicationEvidenceLock"); }
            set
            {
                // Stored as given, with no check against ApplicationEvidenceLockValues.
                Wrapper.SetPropertyValue("ApplicationEvidenceLock", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationLiftPrivacyMaskTimeout (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets how long the privacy mask should remain lifted before it reactivates. Settings are per time period in one-minute intervals up to, and including, 60 minutes.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(11.2+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationLiftPrivacyMaskTimeoutValues
        {
            get { return Wrapper.GetEnumValues("ApplicationLiftPrivacyMaskTimeout"); }
        }

        /// <summary>
        /// ApplicationLiftPrivacyMaskTimeout (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets how long the privacy mask should remain lifted before it reactivates. Settings are per time period in one-minute intervals up to, and including, 60 minutes.
        /// This call has ServerSupport which is FromVersionSupport(11.2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationLiftPrivacyMaskTimeout').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationLiftPrivacyMaskTimeout
        {
            // Minute values are offered through ApplicationLiftPrivacyMaskTimeoutValues; the
            // property is a string, so a timeout must be given as one of those entries, not as an
            // int.
            get { return Wrapper.GetPropertyValue("ApplicationLiftPrivacyMaskTimeout"); }
            set
            {
                // Stored as given, with no check that it falls within the one-to-sixty-minute
                // range from the summary.
                Wrapper.SetPropertyValue("ApplicationLiftPrivacyMaskTimeout", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationOnlineHelp (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets if the MeltaLio Smart Client online help should be available. The online help provides access to user-level help, targeted at all Smart Client users.  You can also make other help options available, such as administrator-level help and the MeltaLio video tutorial, depending on how your organization wants to support users.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationOnlineHelp').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        public System.Collections.Generic.Dictionary<string, string> ApplicationOnlineHelpValues
        {
            // Allowed values for ApplicationOnlineHelp are fetched again on each call.
            get { return Wrapper.GetEnumValues("ApplicationOnlineHelp"); }
        }

        /// <summary>
        /// ApplicationOnlineHelp (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets if the MeltaLio Smart Client online help should be available. The online help provides access to user-level help, targeted at all Smart Client users.  You can also make other help options available, such as administrator-level help and the MeltaLio video tutorial, depending on how your organization wants to support users.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationOnlineHelp').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationOnlineHelp
        {
            get { return Wrapper.GetPropertyValue("ApplicationOnlineHelp"); }
            set
            {
                // Stored as given, with no check against ApplicationOnlineHelpValues.
                Wrapper.SetPropertyValue("ApplicationOnlineHelp", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// ApplicationOnlineHelpLocked (bool)
        /// Gets and sets if the ApplicationOnlineHelp setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationOnlineHelpLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ApplicationOnlineHelpLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("ApplicationOnlineHelpLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ApplicationOnlineHelpLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationVideoTutorials (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets if videos with tutorials should be available. A computer with Internet access is necessary. Video tutorials give step-by-step help to common MeltaLio Smart Client tasks.
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(20.3+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationVideoTutorialsValues
        {
            get { return Wrapper.GetEnumValues("ApplicationVideoTutorials"); }
        }

        /// <summary>
        /// ApplicationVideoTutorials (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets if videos with tutorials should be available. A computer with Internet access is necessary. Video tutorials give step-by-step help to common MeltaLio Smart Client tasks.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationVideoTutorials').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationVideoTutorials
        {
            get { return Wrapper.GetPropertyValue("ApplicationVideoTutorials"); }
            set
            {
                // Stored as given, with no check against ApplicationVideoTutorialsValues.
                Wrapper.SetPropertyValue("ApplicationVideoTutorials", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// ApplicationVideoTutorialsLocked (bool)
        /// Gets and sets if the ApplicationVideoTutorials setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(20.3+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationVideoTutorialsLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ApplicationVideoTutorialsLocked
        {
            get
            {
                var valueStr = Wrapper.GetPropertyValue("ApplicationVideoTutorialsLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ApplicationVideoTutorialsLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationTransactTab (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets whether the Transact tab should be displayed to the user.
        /// This call is not available in server version 11.3
        /// Contains enumerated values with support from:
        /// <para>:ServerSupport which is FromVersionSupport(2018 R2+)</para>
        public System.Collections.Generic.Dictionary<string, string> ApplicationTransactTabValues
        {
            // ApplicationTransactTab is not available on some server versions, per the summary.
            // Check IsPropertySupported before relying on this dictionary.
            get { return Wrapper.GetEnumValues("ApplicationTransactTab"); }
        }

        /// <summary>
        /// ApplicationTransactTab (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets whether the Transact tab should be displayed to the user.
        /// This call is not available in server version 11.3
        /// This call has ServerSupport which is FromVersionSupport(2018 R2+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationTransactTab').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationTransactTab
        {
            // On a server without this property, what is returned depends on the wrapper, not on
            // this class.
            get { return Wrapper.GetPropertyValue("ApplicationTransactTab"); }
            set
            {
                // Marking the item dirty for a property the server does not support still queues
                // the item for saving.
                Wrapper.SetPropertyValue("ApplicationTransactTab", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// ApplicationSimpleMode (Enumerated list as string List&lt;string&gt;.) 
        /// Gets and sets the user interface setting for whether MeltaLio Smart Client is displayed in simple mode.
        /// This call has ServerSupport which is FromVersionSupport(2021 R1+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationSimpleMode').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        public System.Collections.Generic.Dictionary<string, string> ApplicationSimpleModeValues
        {
            // ApplicationSimpleMode requires a newer server than most properties here; check
            // IsPropertySupported before use.
            get { return Wrapper.GetEnumValues("ApplicationSimpleMode"); }
        }

        /// <summary>
        /// ApplicationSimpleMode (Enumerated list as string List&lt;string&gt;.)
        /// Gets and sets the user interface setting for whether MeltaLio Smart Client is displayed in simple mode.
        /// This call has ServerSupport which is FromVersionSupport(2021 R1+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationSimpleMode').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ApplicationSimpleMode
        {
            // The raw enumerated string is returned.
            get { return Wrapper.GetPropertyValue("ApplicationSimpleMode"); }
            set
            {
                // Stored as given, with no check against ApplicationSimpleModeValues.
                Wrapper.SetPropertyValue("ApplicationSimpleMode", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// ApplicationSimpleModeLocked (bool)
        /// Gets and sets if the ApplicationSimpleMode setting can be changed through user settings.
        /// This call has ServerSupport which is FromVersionSupport(2021 R1+).
        /// Read-Write value.
        /// </summary>
        /// <remarks>
        /// Dynamic support indicator is found on <see cref="ConfigurationItem"/> using method: IsPropertySupported('ApplicationSimpleModeLocked').
        /// Value of supported indicator will depend on version of Recording Server.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ApplicationSimpleModeLocked
        {
            get
            {
                // Same parse rule as the other ...Locked getters: anything other than a
                // case-insensitive "true" or "false" reads as false.
                var valueStr = Wrapper.GetPropertyValue("ApplicationSimpleModeLocked");
                bool value;
                if (bool.TryParse(valueStr, out value))
                    return value;
                return false;
            }
            set
            {
                // Written as "True" or "False".
                Wrapper.SetPropertyValue("ApplicationSimpleModeLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
