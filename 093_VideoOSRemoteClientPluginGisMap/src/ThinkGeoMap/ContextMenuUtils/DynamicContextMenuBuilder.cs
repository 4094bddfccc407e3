/*
 * Builds one menu item per non-primary display and defines the event arguments used when a level
 * context menu closes. Each display item carries its device name in Tag and a 1-based ordinal in
 * CommandParameter; SendToScreenMarkerBehavior reads that ordinal back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.Plugin.GisMap.Resources;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.RemoteClient.Plugin.GisMap.Views.Dialogs;
using VideoOS.RemoteClient.Plugin.GisMap.Views.Dialogs.CreateMap;
using VideoOS.UI.Common.WPF.ViewModels;

// ReSharper disable AssignmentInConditionalExpression

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils
{
    public class DynamicContextMenuBuilder
    {
        internal static IEnumerable<Control> ActiveSecondaryDisplays
        {
            get
            {
                // The ordinal advances only for non-primary screens. Screens [secondary, primary,
                // secondary] therefore get items 1 and 2. Because the getter is an iterator, each
                // enumeration re-reads AllScreens and restarts at 1.
                int ordinal = 1;
                foreach (var screen in System.Windows.Forms.Screen.AllScreens)
                {
                    if (!screen.Primary)
                        yield return new MenuItem()
                        {
                            Header = string.Format(CultureInfo.CurrentCulture, Resources.Strings.SecondaryDisplayX, ordinal),

                            Tag = screen.DeviceName,
                            CommandParameter = ordinal++
                        };
                }
            }
        }       
    }

    /// <summary>
    /// Carries the edited map item's view model and whether any levels were changed.
    /// </summary>
    internal sealed class LevelContextMenuClosingEventArgs : System.EventArgs
    {
        public LevelContextMenuClosingEventArgs(MapItemEditViewModel model, bool levelsChanged)
        {
            MapItemEditViewModel = model;
            LevelsChanged = levelsChanged;
        }

        public MapItemEditViewModel MapItemEditViewModel { get; private set; }
        public bool LevelsChanged { get; private set; }
    }
}
