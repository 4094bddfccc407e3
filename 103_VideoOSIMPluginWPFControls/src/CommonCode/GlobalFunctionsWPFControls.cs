using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using VideoOS.IM.Common.GlobalDefinitions.UserAccessManagement;
using VideoOS.IM.Plugin.WPFControls.CommonCode.OEM;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.Platform.Login;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using System.Globalization;
using System.Collections.Concurrent;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCase;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentDetailsCategoryType;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCase.IncidentCaseExtension.IncidentCaseOwner;
using VideoOS.UI.Common.WPF.Extensions;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode
{
    /// <summary>
    /// Stateless helpers shared by the incident controls; all members are static and act on the
    /// arguments or on application-wide state.
    /// </summary>
    public class GlobalFunctionsWPFControls
    {
        /// <summary>
        /// Default for SearchTextCompareFunction callers: false means OR, so a row matches when any
        /// term matches.
        /// </summary>
        public static bool DefaultSearchComparationType_IsAndTypeOfSearch = false;
        /// <summary>
        /// Return the product date - time based on current culture
        /// it is using culture global date time formatting and global time formatting
        /// </summary>
        /// <returns></returns>
        public static string GlobalDateTimeFormat
        {
            get
            {
                // Example: en-US gives "M/d/yyyy h:mm:ss tt", so seconds are always shown.
                return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            }
        }

        /// <summary>
        /// update window's background to accomodate the default theme
        /// </summary>
        /// <param name="inWindow"></param>
        public static void UpdateWindowToCalbeviaTheme(Window inWindow)
        {
            try
            {
                // Reads the Background setter of the application's implicit Window style, walking
                // BasedOn styles when needed.
                object valueFromStyle = GetValueFromStyle(typeof(Window), Control.BackgroundProperty);
                // Only works when that setter holds a DynamicResource; a plain brush or no setter
                // makes the cast give null and the resulting exception is logged, leaving the
                // background unchanged.
                object i_BackgroundColor = Application.Current.TryFindResource((valueFromStyle as DynamicResourceExtension).ResourceKey);
                inWindow.Background = (i_BackgroundColor as Brush);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(typeof(GlobalFunctionsWPFControls).Name, true, MethodInfo.GetCurrentMethod().Name, "Exception happened", ex);
            }
        }

        /// <summary>
        /// Function to get a property value from the current application style
        /// </summary>
        /// <param name="styleKey"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        private static object GetValueFromStyle(object styleKey, DependencyProperty property)
        {
            // No implicit style for the key gives null, and the caller then fails inside its try
            // block.
            if (!(Application.Current.TryFindResource(styleKey) is Style style))
            {
                return null;
            }
            while (style != null)
            {
                // The nearest style wins: a setter in a derived style hides one with the same
                // property in its BasedOn chain.
                if (style.Setters.OfType<Setter>().FirstOrDefault((Setter s) => s.Property == property) is Setter setter)
                {
                    return setter.Value;
                }
                style = style.BasedOn;
            }
            return null;
        }

        /// <summary>
        /// Function to search parent window of a framework element in WPF
        /// </summary>
        /// <param name="inControl"></param>
        /// <returns></returns>
        public static Window GetMyParentWindow(FrameworkElement inControl)
        {
            // Follows only logical Parent links; an element hosted without a logical parent, such
            // as a template part, yields null even when it is shown inside a window.
            if (inControl != null && inControl.Parent != null)
            {
                if (inControl.Parent is Window)
                {
                    return (inControl.Parent as Window);
                }
                else
                {
                    // A parent that is not a FrameworkElement ends the search with null.
                    if (inControl.Parent is FrameworkElement)
                    {
                        return GetMyParentWindow(inControl.Parent as FrameworkElement);
                    }
                }
            }
            return null;
        }

        // Helpers
        /// <summary>
        /// Function to Check permission about a Kind and an action
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="actionId"></param>
        /// <returns></returns>
        public static bool CheckPermission(string kind, string actionId)
        {
            ServerId serverId = VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId;
            // Guid.Parse throws on a malformed kind, and that happens before the try block, so the
            // caller gets the exception instead of false.
            Guid kindGUID = Guid.Parse(kind);

            // The item's Id and Kind are both the kind GUID, so the check runs against the kind as
            // a whole rather than against one object.
            Item item = new Item(serverId, Guid.Empty,
                kindGUID, string.Empty,
                FolderType.No, kindGUID);

            try
            {
                // Success is signalled only by not throwing; a denial arrives as
                // NotAuthorizedDRARIVELException.
                SecurityAccess.CheckPermission(item, actionId);
            }
            catch (NotAuthorizedDRARIVELException)
            {
                return false;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(typeof(GlobalFunctionsWPFControls).Name, true, MethodInfo.GetCurrentMethod().Name, "Error checking " + actionId + " permission on " + kind, ex);
                // Any other failure is logged and treated as denied, so an error never grants
                // access.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Function to Format string using OemResources strings parameters
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string FormatStringSmartClientProductName(string s)
        {
            // s must use {0} for the product name; other placeholders throw FormatException.
            // Outside the Smart Client the name is empty.
            return string.Format(s, OemResourcesController.Instance.SmartClientProductName);
        }

        /// <summary>
        /// Show Warning message box with predefined captions
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        public static void ShowErrorMessage(string message, string caption = null)
        {
            // Right-to-left UI needs both flags: RightAlign moves the text and RtlReading sets its
            // reading order.
            var optionsSetting = RtlUtility.SelectedFlowDirection == FlowDirection.RightToLeft
                ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading
                : MessageBoxOptions.None;

            System.Windows.MessageBox.Show(message, caption ?? Strings.Warning, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, optionsSetting);
        }

        /// <summary>
        /// Function to compare an [OR/AND] string search
        /// </summary>
        /// <param name="inToRet"></param>
        /// <param name="inNewComparisonResult"></param>
        /// <param name="inIsAndTypeOfSearch"></param>
        /// <returns></returns>
        public static bool SearchTextCompareFunction(bool inToRet, bool inNewComparisonResult, bool inIsAndTypeOfSearch)
        {
            // Fold one term's result into the running result. Start from false for OR and from
            // true for AND, or AND can never become true.
            if (inIsAndTypeOfSearch == false)
            {
                // Execute OR comparation
                inToRet = inToRet || inNewComparisonResult;
            }
            else
            {
                // Execute AND comparation
                inToRet = inToRet && inNewComparisonResult;
            }

            return inToRet;
        }

        /// <summary>
        /// Apply order numbers on List of incident video clips in the same order like the list in the list order already exists
        /// </summary>
        /// <param name="inSortedVideoClips"></param>
        public static void ApplyOrderNumbersOnIncidentVideoClipsBySortedList(List<DtoIncidentSequence> inSortedVideoClips)
        {
            if (inSortedVideoClips != null && inSortedVideoClips.Any())
            {
                // Numbers are 0-based list positions; null entries are skipped but still take up
                // an index, so gaps can appear.
                for (int i = 0; i < inSortedVideoClips.Count; i++)
                {
                    var currents = inSortedVideoClips[i];
                    if (currents != null)
                    {
                        currents.OrderNumber = i;
                    }
                }
            }
        }


        /// <summary>
        /// Move an item in the list and then apply order numbers
        /// </summary>
        /// <param name="inSortedVideoClips"></param>
        /// <param name="inOldIndex"></param>
        /// <param name="inNewIndex"></param>
        /// <returns></returns>
        public static void MoveAndApplyOrderNumbersOnIncidentVideoClipsBySortedList(List<DtoIncidentSequence> inSortedVideoClips,
                                                                                    int inOldIndex, int inNewIndex)
        {
            // Out-of-range indices, equal indices or fewer than two items are ignored quietly, and
            // no numbers are rewritten.
            if (inSortedVideoClips != null
                && inSortedVideoClips.Count > 1
                && inOldIndex >= 0
                && inOldIndex < inSortedVideoClips.Count
                && inNewIndex < inSortedVideoClips.Count
                && inNewIndex >= 0
                && inOldIndex != inNewIndex)
            {
                var currentItem = inSortedVideoClips[inOldIndex];
                // Remove then insert, so inNewIndex is the item's final position. Example: moving
                // index 0 to 2 in [A,B,C] gives [B,C,A].
                inSortedVideoClips.RemoveAt(inOldIndex);
                inSortedVideoClips.Insert(inNewIndex, currentItem);

                ApplyOrderNumbersOnIncidentVideoClipsBySortedList(inSortedVideoClips);
            }
        }

        /// <summary>
        /// Move an item in the list and then apply order numbers
        /// </summary>
        /// <param name="inSortedVideoClips"></param>
        /// <param name="inObjectToMove"></param>
        /// <param name="inDirectionToMove"></param>
        /// <returns></returns>
        public static void MoveAndApplyOrderNumbersOnIncidentVideoClipsBySortedList(List<DtoIncidentSequence> inSortedVideoClips,
            DtoIncidentSequence inObjectToMove, int inDirectionToMove)
        {
            if (inSortedVideoClips != null
                && inSortedVideoClips.Any()
                && inObjectToMove != null
                && inDirectionToMove != 0)
            {
                // IndexOf compares by Equals, so the first equal entry is moved.
                var oldIndex = inSortedVideoClips.IndexOf(inObjectToMove);
                if (oldIndex >= 0)
                {
                    int newIndex = oldIndex + inDirectionToMove;
                    // Moving past the start is clamped to 0. Moving past the end is not clamped,
                    // so the overload ignores it.
                    if (newIndex < 0)
                    {
                        newIndex = 0;
                    }
                    MoveAndApplyOrderNumbersOnIncidentVideoClipsBySortedList(inSortedVideoClips, oldIndex, newIndex);
                }
            }
        }
    }
}
