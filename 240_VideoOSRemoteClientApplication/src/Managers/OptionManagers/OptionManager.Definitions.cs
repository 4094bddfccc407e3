/*
 * Builds the whole catalogue of option definitions for the remote client in one pass, then hands
 * it to AddOptionsToInternalList. AddOptions first prepares arrays of choice labels, a few of them
 * formatted with names from OemResourceController, and then appends typed option entries to a
 * local list. Each entry carries an OptionGroup, a default, a running index and an
 * OptionAddedVersion. The running index restarts at zero before each group except the map entries,
 * so moving or inserting an Add renumbers every later entry in that group. The application's
 * offline state and whether a company map service is configured both change the list that gets
 * built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.Resources;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.DrarivelComponents.Report;

namespace VideoOS.RemoteClient.Application.Managers.OptionManagers
{
    /// <summary>
    /// Default implementation for an OptionManager.
    /// </summary>
    public partial class OptionManager : IOptionManager, IDisposable
    {
        #region private methods

        /// <summary>
        /// Collects every definition in a local list and registers them with one call at the end,
        /// so an exception part way through, such as from the Single lookup for the report font,
        /// means this method registers nothing. Each Add passes hiddenIndexCounter++, which hands
        /// over the current value and then increments it: the first entry after a reset gets 0, the
        /// next 1, and so on. Values that depend on the environment are read while this method
        /// runs, not when an option is later used. These include the snapshot folder, the local
        /// time zone, the offline state and the OEM-formatted texts.
        /// </summary>
        private void AddOptions()
        {
            // The offline flag is read only once, here. The title chosen is later placed in the
            // title pair of the setup system overview pane entry, so that entry keeps whichever
            // text was chosen at build time even if the offline state changes afterwards.
            var systemOverviewTitle = Strings.OptionSystemOverviewTitle;
            if (_controllerManager.ApplicationController.IsOffline)
            {
                systemOverviewTitle = Strings.OptionSystemOverviewOfflineTitle;
            }

            // These four two-label arrays are each passed to many entries below as one shared
            // instance. availableUnavailableOptions alone backs the overlay buttons, the tab
            // entries, the panes and most function entries, so changing its contents changes the
            // choice labels handed to all of them.
            var showHideOptions = new[] { Strings.OptionShow, Strings.OptionHide };
            var availableUnavailableOptions = new[] { Strings.OptionAvailable, Strings.OptionUnavailable };
            var enabledDisabledOptions = new[] { Strings.OptionEnabled, Strings.OptionDisabled };
            var yesNoOptions = new[] { Strings.OptionYes, Strings.OptionNo };
            // Only the first label is built at run time: the OEM company name is inserted into a
            // resource format string using the current culture. For example, a format of "{0}
            // logo" with a company name of X gives "X logo". The other three labels are plain
            // resources.
            var emptySpacesOptions = new[] { string.Format(CultureInfo.CurrentCulture, Strings.OptionEmptySpacesCompanyLogo, OemResourceController.Instance.CompanyNameString), Strings.OptionEmptySpacesCustomLogo, Strings.OptionEmptySpacesNothing, Strings.OptionEmptySpacesBlackImage };
            // This array is shared by the camera errors entry and the camera stopped message
            // entry. Both also default to OptionCameraErrors.BlackImageWithOverlay.
            var cameraErrorsOptions = new[] { Strings.OptionCameraErrorsAsOverlay, Strings.OptionCameraErrorsAsBlackImageWithOverlay, Strings.OptionCameraErrorsAsHidden };
            var serverErrorsOptions = new[] { Strings.OptionServerErrorsAsOverlay, Strings.OptionServerErrorsAsHidden };
            var applicationMaximizationOptions = new[] { Strings.OptionApplicationMaximizationFullScreen, Strings.OptionApplicationMaximizationNormal };
            // There are five spacer labels, and the grid spacer entry defaults to
            // OptionViewGridSpacer.Pixel1.
            var viewGridSpacerOptions = new[] { Strings.OptionViewGridSpacerPixel0, Strings.OptionViewGridSpacerPixel1, Strings.OptionViewGridSpacerPixel2, Strings.OptionViewGridSpacerPixel3, Strings.OptionViewGridSpacerPixel4 };
            var printReportHeadlineOptions = new[] { Strings.OptionViewPrintReportHeadlineDefault, Strings.OptionViewPrintReportHeadlineCustom, Strings.OptionViewPrintReportHeadlineHide };
            // There are eight buffer labels, and the default video buffer entry selects
            // OptionVideoBuffer.Standard.
            var defaultVideoBufferOptions = new[] { Strings.OptionDefaultVideoBufferStandard, Strings.OptionDefaultVideoBufferMinimum, Strings.OptionDefaultVideoBufferVerySmall, Strings.OptionDefaultVideoBufferSmall, Strings.OptionDefaultVideoBufferMedium, Strings.OptionDefaultVideoBufferLarge, Strings.OptionDefaultVideoBufferVeryLarge, Strings.OptionDefaultVideoBufferMaximum };
            var viewExportPathOptions = new[] { Strings.OptionViewExportPathDefault, Strings.OptionViewExportPathCustom };
            var startModeOptions = new[] { Strings.OptionStartModeFullScreen, Strings.OptionStartModeMaximized, Strings.OptionStartModeWindow, Strings.OptionStartModeLast };
            var startViewOptions = new[] { Strings.OptionStartViewLast, Strings.OptionStartViewNone, Strings.OptionStartViewAsk };
            var defaultPtzPointAndClickModeOptions = new[] { Strings.OptionDefaultPtzPointAndClickModeClickToCenter, Strings.OptionDefaultPtzPointAndClickModeVirtualJoystick };
            // These three arrays hold the same five labels but are separate instances. The first
            // backs the application hide mouse pointer entry, the second the timeline timeout for
            // normal views, and the third the timeline timeout for the second view kind. Editing
            // one does not change the others.
            var displayHideMouseIntervalOptions = new[] { Strings.OptionHideMouseDisabled, Strings.OptionHideMouse5Seconds, Strings.OptionHideMouse10Seconds, Strings.OptionHideMouse20Seconds, Strings.OptionHideMouse30Seconds };
            var fullscreenHideMouseIntervalOptions = new[] { Strings.OptionHideMouseDisabled, Strings.OptionHideMouse5Seconds, Strings.OptionHideMouse10Seconds, Strings.OptionHideMouse20Seconds, Strings.OptionHideMouse30Seconds };
            var applicationHideMouseIntervalOptions = new[] { Strings.OptionHideMouseDisabled, Strings.OptionHideMouse5Seconds, Strings.OptionHideMouse10Seconds, Strings.OptionHideMouse20Seconds, Strings.OptionHideMouse30Seconds };
            // The third bookmark label reuses the shared OptionUnavailable resource rather than a
            // bookmark-specific text. The array serves both the live and the playback bookmark
            // mode entries.
            var bookmarkModeOptions = new[] { Strings.OptionBookmarkModeQuick, Strings.OptionBookmarkModeDetail, Strings.OptionUnavailable };
            var skipGapsOptions = new[] { Strings.OptionSkipGapsDoSkip, Strings.OptionSkipGapsDoNotSkip };
            // Restarted at 313, 468, 522, 600, 676 and 783, so each block numbers its entries from
            // zero. Because the map block has no restart, its entries continue from the count the
            // Timeline block leaves behind.
            int hiddenIndexCounter = 0;
            // Nothing is registered while this list grows; it is passed whole to
            // AddOptionsToInternalList as the method's last step. Entries appear in it in source
            // order, group after group.
            var optionsList = new List<OptionBase>();

            #region Application settings

            // Start of the ApplicationSetup group, which runs from here up to the View settings
            // region. Every Add from here to there takes the next index in this one sequence,
            // including the entries under the overlay button and DRARIVEL tab regions.
            optionsList.Add(new EnumOption(OptionId.ApplicationMaximization, OptionGroup.Application, Strings.OptionApplicationMaximizationTitle, OptionApplicationMaximization.FullScreen, applicationMaximizationOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 1 in the application sequence, directly after the maximization entry that took
            // index 0.
            optionsList.Add(new EnumOption(OptionId.CamerasErrors, OptionGroup.Application, Strings.OptionCamerasErrorsTitle, OptionCameraErrors.BlackImageWithOverlay, cameraErrorsOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ServerErrors, OptionGroup.Application, Strings.OptionServerErrorsTitle, OptionServerErrors.Hidden, serverErrorsOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Reuses the camera error labels and enum for a separate OptionId. It is one of the
            // few application entries tagged From2021R1 rather than To2020R3.
            optionsList.Add(new EnumOption(OptionId.CameraStoppedMessage, OptionGroup.Application, Strings.OptionCameraStoppedMessage, OptionCameraErrors.BlackImageWithOverlay, cameraErrorsOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            // The title bar entry and the time-in-title-bar entry that follows share
            // showHideOptions and both default to OptionShowHide.Show. They take indexes 4 and 5.
            optionsList.Add(new EnumOption(OptionId.TitleBar, OptionGroup.Application, Strings.OptionTitleBarTitle, OptionShowHide.Show, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.TimeInTitlebar, OptionGroup.Application, Strings.OptionTimeInTitlebarTitle, OptionShowHide.Show, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to OptionEmptySpaces.CompanyLogo. The companion string entry
            // CustomLogoInEmptySpacesString is added further down as its own option with its own
            // index (16), not as part of this one.
            optionsList.Add(new EnumOption(OptionId.EmptySpaces, OptionGroup.Application, Strings.OptionEmptySpacesTitle, OptionEmptySpaces.CompanyLogo, emptySpacesOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ViewGridSpacer, OptionGroup.Application, Strings.OptionViewGridSpacerTitle, OptionViewGridSpacer.Pixel1, viewGridSpacerOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #region View Video Buffer

            // Index 8. The region markers around this Add do not affect numbering; it continues
            // the same application sequence.
            optionsList.Add(new EnumOption(OptionId.DefaultVideoBuffer, OptionGroup.Application, Strings.OptionDefaultVideoBufferTitle, OptionVideoBuffer.Standard, defaultVideoBufferOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion View Video Buffer

            // Defaults to the virtual joystick mode, the second of the two labels passed.
            optionsList.Add(new EnumOption(OptionId.DefaultPtzPointAndClickMode, OptionGroup.Application, Strings.OptionDefaultPtzPointAndClickModeTitle, OptionPtzPointAndClickMode.VirtualJoystick, defaultPtzPointAndClickModeOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #region Login

            // This entry passes an empty title and the two trailing true arguments. It is a
            // separate OptionId from MulticastEnabled in the Advanced block, which has a localized
            // title and defaults to Enabled, whereas this one defaults to Disabled. It takes index
            // 10.
            optionsList.Add(new EnumOption(OptionId.Multicast, OptionGroup.Application, string.Empty, OptionEnabled.Disabled, enabledDisabledOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion

            #region Startup

            // The start mode entry (index 11) and the start view entry that follows (index 12)
            // both default to their Last value. Start mode has four labels and start view has
            // three.
            optionsList.Add(new EnumOption(OptionId.StartMode, OptionGroup.Application, Strings.OptionStartModeTitle, OptionApplicationStartMode.Last, startModeOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.StartView, OptionGroup.Application, Strings.OptionStartViewTitle, OptionStartView.Last, startViewOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion Startup

            #region Pre-defined overlay button activation

            // Here the title is given as a one-element string array holding an untranslated text
            // instead of a Strings resource, together with the two trailing true arguments. Many
            // later entries follow the same pattern.
            optionsList.Add(new EnumOption(OptionId.KeyboardOverlayButtonAvailable, OptionGroup.Application, new[] { "KeyboardSetup" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                // Each entry in this method sets OptionAddedVersion through an object initializer
                // that runs after the constructor. Only To2020R3 and From2021R1 are used anywhere
                // in the list.
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 14; it mirrors the keyboard entry above with its own OptionId and untranslated
            // title.
            optionsList.Add(new EnumOption(OptionId.JoystickOverlayButtonAvailable, OptionGroup.Application, new[] { "JoystickSetup" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion Pre-defined overlay button activation

            #region Timeouts

            // The only IntegerOption in the list. Its default is 0 and it takes index 15 in the
            // application sequence.
            optionsList.Add(new IntegerOption(OptionId.InactivityTimeout, OptionGroup.Application, new[] { "InactivityTimeout" }, 0, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion Timeouts

            // The text companion to the empty spaces choice at index 6, kept as a separate
            // StringOption with index 16. Its default is an empty literal.
            optionsList.Add(new StringOption(OptionId.CustomLogoInEmptySpacesString, OptionGroup.Application, new[] { "CustomLogoInEmptySpaces" }, "", hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The remember-password entry (17) and the auto-login entry (18) both default to
            // Available and use the shared availability labels.
            optionsList.Add(new EnumOption(OptionId.ShowRememberPassword, OptionGroup.Application, new[] { "ShowRememberPassword" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ShowAutoLogin, OptionGroup.Application, new[] { "ShowAutoLogin" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 19, and the last entry before the overlay buttons region. It is a string
            // option with an empty literal default.
            optionsList.Add(new StringOption(OptionId.ViewsLayoutsDisabledString, OptionGroup.Application, new[] { "ViewsLayoutsDisabled" }, "", hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion Application settings

            #region Application overlay buttons

            // The seven overlay button entries, minimize through logout, take indexes 20 to 26.
            // All of them default to Available with the shared two labels.
            optionsList.Add(new EnumOption(OptionId.OverlayMinimizeButton, OptionGroup.Application, new[] { "MinimizeButton" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.OverlayMaximizeButton, OptionGroup.Application, new[] { "MaximizeButton" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 22. Its OptionId is distinct from the options dialog button entry that
            // follows.
            optionsList.Add(new EnumOption(OptionId.OverlayExitButton, OptionGroup.Application, new[] { "ExitButton" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.OverlayOptionsDialogButton, OptionGroup.Application, new[] { "OptionsDialogButton" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.OverlayNotificationButton, OptionGroup.Application, new[] { "NotificationButton" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.OverlayThemeButton, OptionGroup.Application, new[] { "ThemeButton" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 26, the last overlay button; the hide mouse pointer entry that follows takes
            // 27.
            optionsList.Add(new EnumOption(OptionId.OverlayLogoutButton, OptionGroup.Application, new[] { "LogoutButton" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #region Hiding mouse pointer

            // Uses the first of the three identical hide-mouse label arrays and defaults to
            // Seconds_5. It takes index 27.
            optionsList.Add(new EnumOption(OptionId.HideMousePointerInterval, OptionGroup.Application, Strings.OptionApplicationHideMousePointer, OptionHideMousePointerInterval.Seconds_5, displayHideMouseIntervalOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion Hiding mouse pointer

            #region View snapshot settings

            // The snapshot entries take indexes 28 to 31: availability, path, timestamp and camera
            // name.
            optionsList.Add(new EnumOption(OptionId.ApplicationSnapshotAvailable, OptionGroup.Application, Strings.OptionApplicationSnapshotAvailable, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The default path comes from Environment.GetFolderPath with SpecialFolder.Personal.
            // It is evaluated once, for the account running the process, at the moment this method
            // runs.
            optionsList.Add(new StringOption(OptionId.ApplicationSnapshotPath, OptionGroup.Application, Strings.OptionApplicationSnapshotPath, Environment.GetFolderPath(Environment.SpecialFolder.Personal), hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The timestamp and camera name snapshot entries both default to Hide, unlike most
            // show/hide entries in this list, which default to Show.
            optionsList.Add(new EnumOption(OptionId.ApplicationSnapshotTimestamp, OptionGroup.Application, Strings.OptionApplicationSnapshotTimestamp, OptionShowHide.Hide, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ApplicationSnapshotCameraName, OptionGroup.Application, Strings.OptionApplicationSnapshotCameraName, OptionShowHide.Hide, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion View snapshot settings

            #region Evidence Lock

            // Unlike the other availability entries that have untranslated titles, this one
            // defaults to Unavailable. It takes index 32.
            optionsList.Add(new EnumOption(OptionId.EvidenceLockAvailable, OptionGroup.Application, new[] { "EvidenceLock" }, OptionAvailable.Unavailable, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The label array passed here is empty, while the default is still the enum value
            // HalfHour. It takes index 33.
            optionsList.Add(new EnumOption(OptionId.LiftPrivacyMaskTimeout, OptionGroup.Application, new[] { "LiftPrivacyMaskTimeout" }, OptionLiftPrivacyMaskTimeout.HalfHour, new string[0], hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion Evidence Lock

            #region BrowserNavigation

            // The online help entry (34) and the video tutorials entry (35) use localized titles
            // and the default constructor arguments.
            optionsList.Add(new EnumOption(OptionId.OnlineHelp, OptionGroup.Application, Strings.OptionApplicationOnlineHelp, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.VideoTutorials, OptionGroup.Application, Strings.OptionApplicationVideoTutorials, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The three browser entries pass false and then true as the trailing arguments,
            // instead of the true, true used by the other untitled entries. They take indexes 36
            // to 38 and all default to OptionYesNo.No.
            optionsList.Add(new EnumOption(OptionId.Browser, OptionGroup.Application, string.Empty, OptionYesNo.No, yesNoOptions, hiddenIndexCounter++, false, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // This entry and Browser2 below carry From2021R1, while the first browser entry
            // carries To2020R3.
            optionsList.Add(new EnumOption(OptionId.VideoTutorialsBrowser, OptionGroup.Application, string.Empty, OptionYesNo.No, yesNoOptions, hiddenIndexCounter++, false, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            optionsList.Add(new EnumOption(OptionId.Browser2, OptionGroup.Application, string.Empty, OptionYesNo.No, yesNoOptions, hiddenIndexCounter++, false, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });

            #endregion BrowserNavigation

            #region DRARIVEL tabs

            // DRARIVEL tab entries continue the ApplicationSetup index sequence even though the region
            // sits inside the overlay buttons region.
            optionsList.Add(new EnumOption(OptionId.SimulatedDrarivelTabAvailable, OptionGroup.Application, new[] { "DrarivelTabs" }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // This entry and the export tab entry below pass an empty title array. They take
            // indexes 40 and 41.
            optionsList.Add(new EnumOption(OptionId.CentralizedSearchTabAvailable, OptionGroup.Application, new string[0], OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ExportTabAvailable, OptionGroup.Application, new string[0], OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            // Uses the overload that takes a single title string rather than an array, here an
            // untranslated text. The four tab entries from this line take indexes 42 to 45.
            optionsList.Add(new EnumOption(OptionId.CentralizedSearchTab, OptionGroup.Application, "CentralizedSearchTab", OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // SystemMonitorTab is the only one of these four tab entries that defaults to
            // Unavailable.
            optionsList.Add(new EnumOption(OptionId.SystemMonitorTab, OptionGroup.Application, "SystemMonitorTab", OptionAvailable.Unavailable, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.AlarmManagerTab, OptionGroup.Application, "AlarmManagerTab", OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 45, the last index in the application sequence, so the application block holds
            // 46 entries numbered 0 to 45.
            optionsList.Add(new EnumOption(OptionId.ApplicationTransactTab, OptionGroup.Application, "ApplicationTransactTab", OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion DRARIVEL tabs

            #endregion Application overlay buttons

            #region View settings

            // Labels for the export entries. exportYesNoOptions holds untranslated "Yes" and "No"
            // rather than the localized yesNoOptions, and the clip type, output type and
            // encryption arrays are untranslated too.
            var exportDestinationTypeOptions = new[] { Strings.OptionExportDestinationType_Disk, Strings.OptionExportDestinationType_Burner, Strings.OptionExportDestinationType_Both };
            var exportYesNoOptions = new[] { "Yes", "No" };
            var exportVideoClipTypeOptions = new[] { "Video", "Audio", "Both" };
            var exportVideoClipOutputTypeOptions = new[] { "AVI", "MKV" };
            // Holds a single label, matching the single enum default
            // OptionEncryptionStrength.AES256 used with it.
            var exportEncryptionStrengthSmartClientPlayerFormatOptions = new[] { "256 AES" };
            // Three labels for the required/optional/unavailable choice. This array is used by the
            // global comments, individual comments and video clip texts entries, and each defaults
            // to Optional.
            var requiredOptions = new[] { Strings.OptionRequired_Required, Strings.OptionRequired_Optional, Strings.OptionRequired_Unavailable };

            // The export block restarts at zero and ends at 33, giving 34 entries in source order.
            hiddenIndexCounter = 0;

            #region Export
            #region Export options Shared
            // Uses a localized title but still passes the two trailing true arguments. It takes
            // index 0 in the export block.
            optionsList.Add(new EnumOption(OptionId.ExportMediaType, OptionGroup.Export, Strings.OptionExportTitle, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to Both out of three destination labels.
            optionsList.Add(new EnumOption(OptionId.ExportDestinationType, OptionGroup.Export, Strings.OptionExportDestinationType_Title, OptionDestinationTypes.Both, exportDestinationTypeOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ExportPrivacyMask, OptionGroup.Export, Strings.OptionExportPrivacyMaskTitle, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            
            // The MeltaLio name is formatted in with the current culture, once. This group title
            // is shared by every Smart Client Player export entry below.
            string exportPlayerHeadlineGroupTitle = string.Format(CultureInfo.CurrentCulture, Strings.OptionExportSmartClientPlayerFormatGroupTitle, OemResourceController.Instance.MeltaLioString);
            // Here the title is a three-part array: a localized title, an empty middle element,
            // and the shared player group title. Entries at 358, 366 and 370 use the same
            // three-part shape with the same group title instance.
            optionsList.Add(new EnumOption(OptionId.ExportSmartClientPlayerFormat, OptionGroup.Export, new[] { Strings.OptionExportSmartClientPlayerFormat, string.Empty, exportPlayerHeadlineGroupTitle }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            optionsList.Add(new EnumOption(OptionId.ExportSmartClientPlayerIncludePlayer, OptionGroup.Export, "ExportSmartClientPlayerIncludePlayer", OptionYesNo.Yes, exportYesNoOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ExportSmartClientPlayerLockForReExport, OptionGroup.Export, "ExportSmartClientPlayerLockForReExport", OptionYesNo.No, exportYesNoOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ExportSmartClientPlayerEncryptDatabases, OptionGroup.Export, "ExportSmartClientPlayerEncryptDatabases", OptionYesNo.No, exportYesNoOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The password entry is a plain StringOption, not a SecretStringOption as used for the
            // map keys, and its default is an empty literal.
            optionsList.Add(new StringOption(OptionId.ExportSmartClientPlayerEncryptPassword, OptionGroup.Export, "ExportSmartClientPlayerEncryptPassword", "", hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ExportSmartClientPlayerEncryptionStrength, OptionGroup.Export, "ExportSmartClientPlayerEncryptionStrength", OptionEncryptionStrength.AES256, exportEncryptionStrengthSmartClientPlayerFormatOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to OptionRequired.Optional. Its content string follows at index 10.
            optionsList.Add(new EnumOption(OptionId.ExportSmartClientPlayerGlobalComments, OptionGroup.Export, new[] { Strings.OptionExportSmartClientPlayerGlobalCommentsTitle, string.Empty, exportPlayerHeadlineGroupTitle }, OptionRequired.Optional, requiredOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new StringOption(OptionId.ExportSmartClientPlayerGlobalCommentsContent, OptionGroup.Export, "ExportSmartClientPlayerGlobalCommentsContent", "", hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 11; the comment requirement for individual items, with the same Optional
            // default as the global one.
            optionsList.Add(new EnumOption(OptionId.ExportSmartClientPlayerIndividualComments, OptionGroup.Export, new[] { Strings.OptionExportSmartClientPlayerIndividualCommentsTitle, string.Empty, exportPlayerHeadlineGroupTitle }, OptionRequired.Optional, requiredOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // This entry has the three-part title, yet unlike 333, 358 and 366 it also passes the
            // two trailing true arguments. It uses the untranslated yes/no labels and defaults to
            // No.
            optionsList.Add(new EnumOption(OptionId.ExportSmartClientPlayerIndividualSignData, OptionGroup.Export, new[] { Strings.OptionExportSmartClientPlayerSignData, string.Empty, exportPlayerHeadlineGroupTitle }, OptionYesNo.No, exportYesNoOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            #endregion
            #region Export options Dialog
            // This group title is a plain resource with nothing formatted into it, unlike the
            // player group title. It is shared by the clip format, texts and codec properties
            // entries.
            string exportVideoClipHeadlineGroupTitle = Strings.OptionExportVideoClipFormatGroupTitle;
            // Index 13, the first of the video clip block, which runs to index 20.
            optionsList.Add(new EnumOption(OptionId.ExportVideoClipFormat, OptionGroup.Export, new[] { Strings.OptionExportVideoClipFormatTitle, string.Empty, exportVideoClipHeadlineGroupTitle }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to Both out of the untranslated Video, Audio and Both labels.
            optionsList.Add(new EnumOption(OptionId.ExportVideoClipIncludeAudio, OptionGroup.Export, "ExportVideoClipIncludeAudio", OptionExportVideoClipType.Both, exportVideoClipTypeOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to AVI out of the two untranslated output labels.
            optionsList.Add(new EnumOption(OptionId.ExportVideoClipOutputType, OptionGroup.Export, "ExportVideoClipOutputType", OptionExportVideoClipOutputType.AVI, exportVideoClipOutputTypeOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ExportVideoClipTimestamp, OptionGroup.Export, "ExportVideoClipTimestamp", OptionYesNo.No, exportYesNoOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.ExportVideoClipFrameRate, OptionGroup.Export, "ExportVideoClipFrameRate", OptionYesNo.No, exportYesNoOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 18. The text it governs is stored by the next entry at index 19.
            optionsList.Add(new EnumOption(OptionId.ExportVideoClipTexts, OptionGroup.Export, new[] { Strings.OptionExportVideoClipTextsTitle, string.Empty, exportVideoClipHeadlineGroupTitle }, OptionRequired.Optional, requiredOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new StringOption(OptionId.ExportVideoClipTextsContent, OptionGroup.Export, "ExportVideoClipTextsContent", "", hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 20, the last video clip entry before the merge block.
            optionsList.Add(new EnumOption(OptionId.ExportVideoClipCodecProperties, OptionGroup.Export, new[] { Strings.OptionExportVideoClipCodecPropertiesTitle, string.Empty, exportVideoClipHeadlineGroupTitle }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Group title for the merge entries, passed only in the three-part title of the merge
            // clip entry at 410.
            string exportMergeHeadlineGroupTitle = Strings.OptionExportMergeGroupTitle;
            // The merge block runs from index 21 to 31. Every entry in it is tagged From2021R1.
            optionsList.Add(new EnumOption(OptionId.ExportMergeVideoClip, OptionGroup.Export, new[] { Strings.OptionExportMergeTitle, string.Empty, exportMergeHeadlineGroupTitle }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            optionsList.Add(new EnumOption(OptionId.ExportMergeVideoClipType, OptionGroup.Export, "ExportMergeVideoClipType", OptionExportVideoClipType.Both, null, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            // Index 23; defaults to the Smaller quality type.
            optionsList.Add(new EnumOption(OptionId.ExportMergeVideoClipQualityType, OptionGroup.Export, "ExportMergeQuality", OptionExportMergeQualityType.Smaller, null, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            // Index 24; defaults to the Larger frames-per-second type.
            optionsList.Add(new EnumOption(OptionId.ExportMergeVideoClipFpsType, OptionGroup.Export, "ExportMergeFramesPerSecond", OptionExportMergeFpsType.Larger, null, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            optionsList.Add(new EnumOption(OptionId.ExportMergeResolutionType, OptionGroup.Export, Strings.OptionExportMergeTitle, OptionExportMergeResolutionType.NHD_640_360, null, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            // Index 26; the merge format defaults to AVI, as the clip output type does.
            optionsList.Add(new EnumOption(OptionId.ExportMergeFormat, OptionGroup.Export, "ExportMergeFormat", OptionExportMergeFormatType.AVI, null, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            // The upscaling, padding, camera names and timestamps merge entries (27 to 30) all
            // default to OptionYesNo.No.
            optionsList.Add(new EnumOption(OptionId.ExportMergePreventUpscaling, OptionGroup.Export, "ExportMergePreventUpscaling", OptionYesNo.No, null, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            optionsList.Add(new EnumOption(OptionId.ExportMergeAddPadding, OptionGroup.Export, "ExportMergeAddPadding", OptionYesNo.No, null, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            optionsList.Add(new EnumOption(OptionId.ExportMergeIncludeCameraNames, OptionGroup.Export, "ExportMergeIncludeCameraNames", OptionYesNo.No, null, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            optionsList.Add(new EnumOption(OptionId.ExportMergeIncludeTimeStamps, OptionGroup.Export, "ExportMergeIncludeTimeStamps", OptionYesNo.No, null, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            // Index 31; defaults to the Arrange sequence type, and is the last merge entry.
            optionsList.Add(new EnumOption(OptionId.ExportMergeSequenceType, OptionGroup.Export, "ExportMergeSequenceType", OptionExportMergeSequenceType.Arrange, null, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            // Group title for the still image entries, placed in the three-part title at 455.
            string exportJpeglHeadlineGroupTitle = Strings.OptionExportStillImageFormatGroupTitle;
            optionsList.Add(new EnumOption(OptionId.ExportStillImageFormat, OptionGroup.Export, new[] { Strings.OptionExportStillImageFormatTitle, string.Empty, exportJpeglHeadlineGroupTitle }, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 33, the last export entry; the counter holds 34 when it is reset for the next
            // block.
            optionsList.Add(new EnumOption(OptionId.ExportStillImageTimestamp, OptionGroup.Export, "ExportStillImageTimestamp", OptionYesNo.No, exportYesNoOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            #endregion
            #endregion

            #region GoTo / Playback

            // The search block restarts at zero and holds three entries, 0 to 2.
            hiddenIndexCounter = 0;
            // The auto play preview entry and the loop clip entry below both default to No with
            // the localized yes/no labels.
            optionsList.Add(new EnumOption(OptionId.AutoPlayPreview, OptionGroup.Search, Strings.OptionAutoPlayPreview, OptionYesNo.No, yesNoOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.LoopVideoClip, OptionGroup.Search, Strings.OptionLoopVideoClip, OptionYesNo.No, yesNoOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            // Passes an empty label array with a Devices10 default and is tagged From2021R1. It
            // takes index 2.
            optionsList.Add(new EnumOption(OptionId.CentralizedSearchMaxDeviceCount, OptionGroup.Search, "CentralizedSearchMaxDeviceCount", OptionCentralizedSearchMaxDeviceCount.Devices10, new string[0], hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });

            #endregion GoTo / Playback

            #region Player settings

            // Two-part titles for the pane and function entries. The first element names the area
            // (live, playback or setup) and the second the specific pane or function, so the same
            // second text, such as the views title, appears under more than one area.
            string[] showHideCameraNameOptions = new[] { Strings.OptionLiveTitle, Strings.OptionViewsTitle };
            string[] showHideCameraListOptions = new[] { Strings.OptionLiveTitle, Strings.OptionCameraListTitle };
            string[] showHideCameraAudioOptions = new[] { Strings.OptionLiveTitle, Strings.OptionAudioTitle };
            string[] showHideCameraButtonsOptions = new[] { Strings.OptionLiveTitle, Strings.OptionOutputsTitle };
            string[] showHideCameraToolbarOptions = new[] { Strings.OptionLiveTitle, Strings.OptionEventsTitle };
            string[] showHideCameraSideMenuOptions = new[] { Strings.OptionLiveTitle, Strings.OptionDRARIVELPluginTitle };
            string[] showHideCameraPlaybackNameOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionViewsTitle };
            string[] showHideCameraPlaybackListOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionCameraListTitle };
            string[] showHideCameraPlaybackAudioOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionAudioTitle };
            string[] showHideCameraPlaybackSideMenuOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionDRARIVELPluginTitle };
            string[] showHideModePostrecordingOptions = new[] { Strings.OptionSetupTitle, Strings.OptionViewsTitle };
            string[] showHideModeSystemOverviewOptions = new[] { Strings.OptionSetupTitle, systemOverviewTitle };
            string[] showHideModeLiveOptions = new[] { Strings.OptionSetupTitle, Strings.OptionLiveOverlayButtonsTitle };
            string[] showHideModeCameraMenuOptions = new[] { Strings.OptionSetupTitle, Strings.OptionPropertiesTitle };
            string[] showHideModeSideMenuOptions = new[] { Strings.OptionSetupTitle, Strings.OptionDRARIVELPluginTitle };
            string[] showHideLiveIndependentPlaybackOptions = new[] { Strings.OptionLiveTitle, Strings.OptionCameraPlaybackTitle };
            string[] showHideLiveButtonListOptions = new[] { Strings.OptionLiveTitle, Strings.OptionFunctionOverlayButtonsTitle };
            // Both bookmark title pairs pair an area title with the same bookmark mode title; they
            // are used at 609 and 625.
            string[] bookmarkModeLiveOptions = new[] { Strings.OptionLiveTitle, Strings.OptionFunctionBookmarkModeTitle };
            string[] showHideLivePrintOptions = new[] { Strings.OptionLiveTitle, Strings.OptionPrintTitle };
            string[] showHideLiveBoundingBoxesOptions = new[] { Strings.OptionLiveTitle, Strings.OptionLiveBoundingBoxes };
            string[] showHideCameraPlaybackIndependentPlaybackOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionIndependentPlaybackTitle };
            string[] bookmarkModePlaybackOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionFunctionBookmarkModeTitle };
            string[] showHidePlaybackPrintOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionPrintTitle };
            string[] printReportHeadlineTitleOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionViewPrintReportHeadlineTitle };
            string[] printReportCustomHeadlineTitleOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionViewPrintReportCustomHeadlineTitle };
            string[] showHidePrintReportUserInformationOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionViewPrintReportUserInformationTitle };
            string[] showHidePrintReportCopyRightsOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionViewPrintReportCopyRightsTitle };
            string[] exportPathTitleOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionViewExportPathTitle };
            string[] exportPathCustomTitleOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionViewExportPathCustomTitle };
            string[] showHidePlaybackBoundingBoxesOptions = new[] { Strings.OptionPlaybackTitle, Strings.OptionPlaybackBoundingboxes };
            string[] showHideModePrintButtonsOptions = new[] { Strings.OptionSetupTitle, Strings.OptionSetupOverlayButtonsTitle };
            // The live video buffering pair sits under the setup area title and is used by the
            // last function entry.
            string[] liveVideobufferingOptions = new[] { Strings.OptionSetupTitle, Strings.OptionSetupLiveVideoBufferingTitle };

            #region Panes

            // The panes block restarts at zero and holds 18 entries, 0 to 17.
            hiddenIndexCounter = 0;
            // The three tab availability entries pass empty title arrays and the two trailing true
            // arguments. They take indexes 0 to 2.
            optionsList.Add(new EnumOption(OptionId.LiveTabAvailable, OptionGroup.Panes, new string[0], OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.PlaybackTabAvailable, OptionGroup.Panes, new string[0], OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.SetupTabAvailable, OptionGroup.Panes, new string[0], OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 3, the first pane entry with a two-part title. The live panes run from 3 to 8,
            // the playback panes from 9 to 12, and the setup panes from 13 to 17.
            optionsList.Add(new EnumOption(OptionId.LiveViewsPane, OptionGroup.Panes, showHideCameraNameOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.LiveCamerasPane, OptionGroup.Panes, showHideCameraListOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.LiveAudioPane, OptionGroup.Panes, showHideCameraAudioOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.LiveOutputPane, OptionGroup.Panes, showHideCameraButtonsOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.LiveEventsPane, OptionGroup.Panes, showHideCameraToolbarOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.LiveDrarivelPluginPane, OptionGroup.Panes, showHideCameraSideMenuOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 9; the playback panes reuse the shared availability labels with Available
            // defaults.
            optionsList.Add(new EnumOption(OptionId.PlaybackViewsPane, OptionGroup.Panes, showHideCameraPlaybackNameOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.PlaybackCamerasPane, OptionGroup.Panes, showHideCameraPlaybackListOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.PlaybackAudioPane, OptionGroup.Panes, showHideCameraPlaybackAudioOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.PlaybackDrarivelPluginPane, OptionGroup.Panes, showHideCameraPlaybackSideMenuOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 13, the first of the five setup area panes.
            optionsList.Add(new EnumOption(OptionId.SetupViewsPane, OptionGroup.Panes, showHideModePostrecordingOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 14; its title pair carries the offline-dependent system overview text.
            optionsList.Add(new EnumOption(OptionId.SetupSystemOverviewPane, OptionGroup.Panes, showHideModeSystemOverviewOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.SetupOverlayButtonsPane, OptionGroup.Panes, showHideModeLiveOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.SetupPropertiesPane, OptionGroup.Panes, showHideModeCameraMenuOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 17, the last pane entry.
            optionsList.Add(new EnumOption(OptionId.SetupDrarivelPluginPane, OptionGroup.Panes, showHideModeSideMenuOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion Panes

            #region Functions

            // The functions block restarts at zero and holds 17 entries, 0 to 16.
            hiddenIndexCounter = 0;
            // Index 0; the live function entries run from 0 to 4.
            optionsList.Add(new EnumOption(OptionId.LiveIndependentPlayback, OptionGroup.Functions, showHideLiveIndependentPlaybackOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.LiveOverlayButtons, OptionGroup.Functions, showHideLiveButtonListOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to Quick out of three bookmark labels, the third being the shared
            // unavailable text. The playback entry at 625 repeats this with its own OptionId.
            optionsList.Add(new EnumOption(OptionId.LiveBookmarkMode, OptionGroup.Functions, bookmarkModeLiveOptions, OptionBookmarkMode.Quick, bookmarkModeOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 3; the live print availability, with the shared labels and an Available
            // default.
            optionsList.Add(new EnumOption(OptionId.LivePrint, OptionGroup.Functions, showHideLivePrintOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.LiveBoundingBoxes, OptionGroup.Functions, showHideLiveBoundingBoxesOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 5, the first playback function entry.
            optionsList.Add(new EnumOption(OptionId.PlaybackIndependentPlayback, OptionGroup.Functions, showHideCameraPlaybackIndependentPlaybackOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.PlaybackBookmarkMode, OptionGroup.Functions, bookmarkModePlaybackOptions, OptionBookmarkMode.Quick, bookmarkModeOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.PlaybackPrint, OptionGroup.Functions, showHidePlaybackPrintOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 8. Unlike the surrounding function entries it passes the two trailing true
            // arguments and defaults to OptionPrintReportHeadline.Default.
            optionsList.Add(new EnumOption(OptionId.PrintReportHeadline, OptionGroup.Functions, printReportHeadlineTitleOptions, OptionPrintReportHeadline.Default, printReportHeadlineOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The default headline text is built with the current culture by inserting the OEM
            // product name into a resource format string. It takes index 9.
            optionsList.Add(new StringOption(OptionId.PrintReportCustomHeadline, OptionGroup.Functions, printReportCustomHeadlineTitleOptions, string.Format(CultureInfo.CurrentCulture, Strings.OptionViewPrintReportCustomHeadlineDefault, OemResourceController.Instance.ProductNameString), hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.PrintReportUserInformation, OptionGroup.Functions, showHidePrintReportUserInformationOptions, OptionShowHide.Show, showHideOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.PrintReportCopyRights, OptionGroup.Functions, showHidePrintReportCopyRightsOptions, OptionShowHide.Show, showHideOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to the Default export path. The custom path text follows as its own string
            // entry at index 13.
            optionsList.Add(new EnumOption(OptionId.ExportPath, OptionGroup.Functions, exportPathTitleOptions, OptionExportPath.Default, viewExportPathOptions, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The default custom path is a plain resource string, not formatted.
            optionsList.Add(new StringOption(OptionId.ExportPathCustom, OptionGroup.Functions, exportPathCustomTitleOptions, Strings.OptionViewExportPathCustomDefaultValue, hiddenIndexCounter++, true, true)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 14; playback bounding boxes availability, without the trailing true arguments.
            optionsList.Add(new EnumOption(OptionId.PlaybackBoundingBoxes, OptionGroup.Functions, showHidePlaybackBoundingBoxesOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.SetupOverlayButtons, OptionGroup.Functions, showHideModePrintButtonsOptions, OptionAvailable.Available, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Index 16, the last function entry. It is the only function entry that defaults to
            // Unavailable.
            optionsList.Add(new EnumOption(OptionId.SetupLiveVideoBuffering, OptionGroup.Functions, liveVideobufferingOptions, OptionAvailable.Unavailable, availableUnavailableOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion Functions

            #endregion Player settings

            #region Timeline

            // The timeline block restarts at zero and holds ten entries, 0 to 9, so the counter
            // holds 10 when the map block starts.
            hiddenIndexCounter = 0;
            // The audio, bookmarks, motion and all-cameras entries default to Show. The two
            // DRARIVEL data and marker entries at 685 and 689 default to Hide.
            optionsList.Add(new EnumOption(OptionId.TimelineIncomingAudio, OptionGroup.Timeline, Strings.OptionTimelineIncomingAudioTitle, OptionShowHide.Show, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.TimelineOutgoingAudio, OptionGroup.Timeline, Strings.OptionTimelineOutgoingAudioTitle, OptionShowHide.Show, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.TimelineDrarivelData, OptionGroup.Timeline, Strings.OptionTimelineDrarivelDataTitle, OptionShowHide.Hide, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.TimelineDrarivelMarker, OptionGroup.Timeline, Strings.OptionTimelineDrarivelMarkerTitle, OptionShowHide.Hide, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.TimelineBookmarks, OptionGroup.Timeline, Strings.OptionTimelineBookmarksTitle, OptionShowHide.Show, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.TimelineMotion, OptionGroup.Timeline, Strings.OptionTimelineMotionTitle, OptionShowHide.Show, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.TimelineAllCameras, OptionGroup.Timeline, Strings.OptionTimelineAllCamerasTitle, OptionShowHide.Show, showHideOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to DoSkip using the two-label skip gaps array.
            optionsList.Add(new EnumOption(OptionId.TimelineSkipGaps, OptionGroup.Timeline, Strings.OptionTimelineSkipGapsTitle, OptionSkipGaps.DoSkip, skipGapsOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Uses the second of the identical hide-mouse label arrays, with a Disabled default,
            // and is tagged From2021R1. It takes index 8.
            optionsList.Add(new EnumOption(OptionId.TimelineHideForNormalViewsTimeout, OptionGroup.Timeline, Strings.OptionTimelineHideForNormalViewsTimeout, OptionTimelineHideForNormalViewsInterval.Disabled, fullscreenHideMouseIntervalOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            // Its title is formatted with the current culture and the OEM SmartWallName. It
            // defaults to _5Seconds with the third hide-mouse label array and takes index 9.
            optionsList.Add(new EnumOption(OptionId.TimelineHideForSmartWallViewsTimeout, OptionGroup.Timeline, string.Format(CultureInfo.CurrentCulture, Strings.OptionTimelineHideForSmartWallViewsTimeout, OemResourceController.Instance.SmartWallName), OptionTimelineHideForSmartWallViewsInterval._5Seconds, applicationHideMouseIntervalOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });

            #endregion Timeline

            #region Map settings

            // There are three cache cleanup labels, and the cleanup entry at 762 defaults to
            // OnScClose_IfFileNotUsed.
            var mapCacheCleanUpOptions = new[] { Strings.GisMapCacheRemoveNever, Strings.GisMapCacheRemoveOnExit, Strings.GisMapCacheRemoveIfNotUsed };
            // Lists No before Yes, the reverse of yesNoOptions. It is used only by the keep-state
            // entry at 742.
            var showHideOptionsByIsNotEmpty = new[] { Strings.OptionNo, Strings.OptionYes };

            // Both the OEM service name and its URL must be non-null and non-empty. If either is
            // missing, this entry is not added.
            if (!string.IsNullOrEmpty(OemResourceController.Instance.CompanyGisMapServiceName) &&
                !string.IsNullOrEmpty(OemResourceController.Instance.CompanyGisMapServiceUrl))
            {
                // Takes whatever value the counter holds, 10 after the Timeline block. When the
                // entry is skipped, every later map entry receives an index one lower; for
                // example, the alternative server entry gets 10 instead of 11.
                optionsList.Add(new EnumOption(OptionId.GisMapCompanyMapServerAvailable, OptionGroup.GisMap, OemResourceController.Instance.CompanyGisMapServiceName, OptionAvailable.Unavailable, availableUnavailableOptions, hiddenIndexCounter++)
                {
                    OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
                });
            }

            // The alternative server address is a plain StringOption with string.Empty as its
            // default.
            optionsList.Add(new StringOption(OptionId.GisMapAlternativeOpenStreetMapServer, OptionGroup.GisMap, Strings.OptionGisMapAlternativeOpenStreetMapServer, string.Empty, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.GisMapCreateLocationLayer, OptionGroup.GisMap, Strings.OptionGisCreateLayerLocationTitle, OptionYesNo.No, yesNoOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.GisMapKeepState, OptionGroup.GisMap, Strings.OptionGisMapKeepStateTitle, OptionGisMapKeepState.Disabled, showHideOptionsByIsNotEmpty, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new SecretStringOption(OptionId.GisMapBingMapKey, OptionGroup.GisMap, Strings.OptionGisMapBingMapKeyTitle, string.Empty, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new SecretStringOption(OptionId.GisMapGoogleMapClientId, OptionGroup.GisMap, Strings.OptionGisMapGoogleMapClientIdTitle, string.Empty, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new SecretStringOption(OptionId.GisMapGoogleMapPrivateKey, OptionGroup.GisMap, Strings.OptionGisMapGoogleMapPrivateKeyTitle, string.Empty, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The signing secret is the only map credential entry tagged From2021R1.
            optionsList.Add(new SecretStringOption(OptionId.GisMapGoogleMapSigningSecret, OptionGroup.GisMap, Strings.OptionGisMapGoogleMapSigningSecret, string.Empty, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            optionsList.Add(new EnumOption(OptionId.GisMapCacheCleanUp, OptionGroup.GisMap, Strings.OptionGisMapCacheCleanUpTitle, OptionGisMapCacheCleanUp.OnScClose_IfFileNotUsed, mapCacheCleanUpOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            #endregion Map settings

            #region View settings Shared Player
            // Label arrays for the advanced block. Decoding mode lists Auto before Off, while the
            // renderer array lists Off before Auto.
            string[] videoPlayerHardwareDecodingModeOptions = new[] { Strings.OptionVideoPlayerHardwareDecodingModeAuto, Strings.OptionVideoPlayerHardwareDecodingModeOff };
            string[] improvedVideoRendererOptions = new[] { Strings.OptionImprovedVideoRendererOff, Strings.OptionImprovedVideoRendererAuto };
            // There are ten thread labels: Auto, Normal and then eight fixed counts. The entry at
            // 797 defaults to Auto.
            string[] maximumDecodingThreadsOptions = new[] { Strings.OptionMaximumDecodingThreadsAuto, Strings.OptionMaximumDecodingThreadsNormal, Strings.OptionMaximumDecodingThreads1, Strings.OptionMaximumDecodingThreads2, Strings.OptionMaximumDecodingThreads3, Strings.OptionMaximumDecodingThreads4, Strings.OptionMaximumDecodingThreads5, Strings.OptionMaximumDecodingThreads6, Strings.OptionMaximumDecodingThreads7, Strings.OptionMaximumDecodingThreads8 };
            string[] deinterlacingOptions = new[] { Strings.OptionDeinterlacingDefault, Strings.OptionDeinterlacingBobTop, Strings.OptionDeinterlacingBobBottom, Strings.OptionDeinterlacingContentAdaptive };
            string[] diagnosticsLevelOptions = new[] { Strings.OptionVideoPlayerDiagnosticLevel0, Strings.OptionVideoPlayerDiagnosticLevel1, Strings.OptionVideoPlayerDiagnosticLevel2, Strings.OptionVideoPlayerDiagnosticLevel3 };
            // There are four time zone labels, including a custom choice. The actual custom zone
            // is a separate CustomTimeZoneOption added at 817.
            string[] timeZoneOptions = new[] { Strings.OptionTimeZoneLocal, Strings.OptionTimeZoneMasterServer, Strings.OptionTimeZoneUtc, Strings.OptionTimeZoneCustom };
            // Custom values carry an object Value, a localized DisplayName and a ValueId. ValueId
            // comes from nameof, giving "A4" and "Letter", so it does not change with the display
            // language.
            var reportPageFormatOptions = new[]
            {
                new CustomOptionValue() { Value = ReportPageFormat.A4, DisplayName = Strings.OptionReportFormatA4, ValueId = nameof(ReportPageFormat.A4)},
                new CustomOptionValue() { Value = ReportPageFormat.Letter, DisplayName = Strings.OptionReportFormatLetter, ValueId = nameof(ReportPageFormat.Letter)},
            };
            // Builds one custom value per entry in ReportFont.Fonts, with ValueId taken from the
            // font's Id.ToString(). ToArray evaluates the projection once, so the Single lookup at
            // 825 and the option itself see the same value objects.
            var reportFontOptions = ReportFont.Fonts.Select(x => new CustomOptionValue() { Value = x, DisplayName = x.DisplayName, ValueId = x.Id.ToString()}).ToArray();

            // The advanced block restarts at zero and holds twelve entries, 0 to 11.
            hiddenIndexCounter = 0;

            // Index 0. This is a different OptionId from the untitled Multicast entry in the
            // application block, and its default is Enabled rather than Disabled.
            optionsList.Add(new EnumOption(OptionId.MulticastEnabled, OptionGroup.Advanced, Strings.OptionMulticastTitle, OptionEnabled.Enabled, enabledDisabledOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to Auto, the first of the two decoding mode labels.
            optionsList.Add(new EnumOption(OptionId.VideoPlayerHardwareDecodingMode, OptionGroup.Advanced, Strings.OptionVideoPlayerHardwareDecodingModeTitle, OptionVideoPlayerHardwareDecodingMode.Auto, videoPlayerHardwareDecodingModeOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The renderer mode entry is tagged From2021R1 and defaults to Auto, the second of its
            // labels.
            optionsList.Add(new EnumOption(OptionId.VideoPlayerRendererMode, OptionGroup.Advanced, Strings.OptionImprovedVideoRendererTitle, OptionVideoPlayerRendererMode.Auto, improvedVideoRendererOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.From2021R1,
            });
            optionsList.Add(new EnumOption(OptionId.MaxDecodingThreads, OptionGroup.Advanced, Strings.OptionMaximumDecodingThreadsTitle, OptionMaxDecodingThreads.Auto, maximumDecodingThreadsOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Adaptive streaming defaults to Disabled with the shared enabled/disabled labels.
            optionsList.Add(new EnumOption(OptionId.AdaptiveStreamingEnabled, OptionGroup.Advanced, Strings.OptionAdaptiveStreamingTitle, OptionEnabled.Disabled, enabledDisabledOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            optionsList.Add(new EnumOption(OptionId.Deinterlacing, OptionGroup.Advanced, Strings.OptionDeinterlacingTitle, OptionDeinterlacing.Default, deinterlacingOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to Level0 out of four diagnostic level labels.
            optionsList.Add(new EnumOption(OptionId.VideoPlayerDiagnosticLevel, OptionGroup.Advanced, Strings.OptionVideoPlayerDiagnosticLevelTitle, OptionVideoPlayerDiagnosticLevel.Level0, diagnosticsLevelOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Defaults to the Local choice. The custom zone value itself is held by the next
            // entry.
            optionsList.Add(new EnumOption(OptionId.TimeZone, OptionGroup.Advanced, Strings.OptionTimeZoneTitle, OptionTimeZone.Local, timeZoneOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The default is TimeZoneInfo.Local as it stands when this method runs, so a later
            // change to the machine's zone does not change this default.
            optionsList.Add(new CustomTimeZoneOption(OptionId.TimeZoneCustom, OptionGroup.Advanced, Strings.OptionTimeZoneCustomTitle, TimeZoneInfo.Local, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // The default is the first page format value, A4. It takes index 9.
            optionsList.Add(new CustomOption(OptionId.PrintReportSize, OptionGroup.Advanced, Strings.OptionReportFormatTitle, reportPageFormatOptions, reportPageFormatOptions[0], hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            // Both sides of == are typed object, so the match is by reference:
            // ReportFont.DefaultFont must be the same instance as one element of ReportFont.Fonts.
            // Single throws if no element matches, or if more than one does.
            optionsList.Add(new CustomOption(OptionId.PrintReportFont, OptionGroup.Advanced, Strings.OptionReportFontTitle, reportFontOptions, reportFontOptions.Single(x => x.Value == (object)ReportFont.DefaultFont), hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });

            // Index 11, the last entry built. Logging defaults to Disabled.
            optionsList.Add(new EnumOption(OptionId.LoggingEnabled, OptionGroup.Advanced, Strings.OptionEnableLogging, OptionEnabled.Disabled, enabledDisabledOptions, hiddenIndexCounter++)
            {
                OptionAddedVersion = OptionBase.OptionAddedVersions.To2020R3,
            });
            #endregion

            #endregion View settings

            // The one point where the built definitions leave this method. Until this call runs,
            // none of the entries above are registered.
            AddOptionsToInternalList(optionsList);
        }
        #endregion private methods
    }
}
