/*
 * Creates the alarm-matrix view item's WPF display and properties controls and keeps the alarm
 * list's column order and widths in one string property. GenerateViewItemWpfUserControl builds a
 * display control, gives it the plugin and view-item settings, subscribes to its events and adds
 * it to _viewItemUserControls. PropertiesLoaded later pushes the current settings and column
 * layout to the properties control and to every registered display control. StoreAlarmListSettings
 * writes the layout as "name:width#" pairs, and ReadColumnListConfiguraton parses that string
 * back, filling gaps from the default list.
 */
using System;
using System.Collections.Generic;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.CustomDevelopment.AlarmMatrix.Common.Client;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using System.Text;

namespace VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client
{
    public class AlarmMatrixViewItemManagerWPF : AlarmMatrixViewItemManager
    {
        /// <summary>
        /// Known column names with their default widths, in default order. It serves as the
        /// whitelist for configured names and as the fallback layout when the stored string is
        /// missing, empty or fails to parse.
        /// </summary>
        internal List<Tuple<string, int>> defaultColumnListConfiguraton = new List<Tuple<string, int>>()
        {
                new Tuple<string, int>("_timeColumn", 130),
                new Tuple<string, int>("_alarmDefinitionColumn", 180),
                new Tuple<string, int>("_instructionsColumn", 180),
                new Tuple<string, int>("_sourceColumn", 180),
                new Tuple<string, int>("_eventMessageColumn", 80),
                new Tuple<string, int>("_eventDescriptionColumn", 80),
                new Tuple<string, int>("_stateColumn", 80),
                new Tuple<string, int>("_priorityColumn", 80),
                new Tuple<string, int>("_categoryColumn", 80),
        };


        internal static string _className = "AlarmMatrixViewItemManagerWPF";

        public AlarmMatrixViewItemManagerWPF() : base(_className)
        {
            //Nothing to do..
        }

        public override ViewItemWpfUserControl GenerateViewItemWpfUserControl()
        {
            // If the constructor throws, null is returned, because the exception is only logged.
            AlarmMatrixViewItemWpfUserControl result = null;
            try
            {
                // Read settings, override default
                result = new AlarmMatrixViewItemWpfUserControl(this, ReadColumnListConfiguraton());
                result.SetPluginSettings(_settingsObject.BorderWidth, _settingsObject.FlashEnabled, _settingsObject.BorderPrimaryColor, _settingsObject.BorderAlternatingColor);
                result.SetViewItemProperties(ViewItemOrientation, AlarmListHeight, false);

                // Each control's events are routed to base-class handlers. The control is added to
                // _viewItemUserControls so that PropertiesLoaded can update it later.
                result.LoopEnded += new EventHandler(base.PlaybackLoopEnded);
                result.AlarmCloseRequest += ViewItemAlarmCloseRequest;
                result.Closing += ViewItemUserControlClosing;
                result.InitializeComplete += ViewItemUserControlInitializeComplete;
                _viewItemUserControls.Add(result);
            }
            catch (Exception ex) 
            {
                Logger.LogException(_className, "GenerateViewItemWpfUserControl", ex);
            }
            return result;
        }

        /// <summary>
        /// Holds the most recently generated properties control. It stays null until
        /// GeneratePropertiesWpfUserControl succeeds, and PropertiesLoaded skips it while it is
        /// null.
        /// </summary>
        private AlarmMatrixPropertiesWpfUserControl _propertiesUserControl;

        public override PropertiesWpfUserControl GeneratePropertiesWpfUserControl()
        {
            try 
            {
                _propertiesUserControl = new AlarmMatrixPropertiesWpfUserControl(this, ViewItemOrientation, AlarmListHeight, ToggleAlarms, CloseAlarmActionIndex);
            }
            catch (Exception ex) 
            {
                Logger.LogException(_className, "GeneratePropertiesWpfUserControl", ex);
            }
            return _propertiesUserControl;
        }

        public override void PropertiesLoaded()
        {
            try
            {
                // The base step runs first, so the values passed below are read after it.
                base.PropertiesLoaded();
                if (_propertiesUserControl != null)
                {
                    _propertiesUserControl.SetViewItemProperties(ViewItemOrientation, AlarmListHeight, ToggleAlarms, CloseAlarmActionIndex);
                }
                // Each element is cast to AlarmMatrixViewItemWpfUserControl. An element of another
                // type would throw an InvalidCastException, which the catch below logs, and the
                // remaining controls would not be updated.
                foreach (AlarmMatrixViewItemWpfUserControl item in _viewItemUserControls)
                {
                    item.SetViewItemProperties(ViewItemOrientation, AlarmListHeight, false);
                    item.SetViewItemAlarmListColumnOrderWidth(ReadColumnListConfiguraton());
                }
            }
            catch (Exception ex) 
            {
                Logger.LogException(_className, "PropertiesLoaded", ex);
            }
        }

        /// <summary>
        /// Finds a configured name in the default list by case-sensitive linear search. On a match
        /// it returns that default entry, so the caller can fall back to its width. On a miss it
        /// returns false and a null entry.
        /// </summary>
        private bool IsValidColumnName(string ColumnName, out Tuple<string,int> DefaultColumn)
        {
            foreach (Tuple<string, int> t in defaultColumnListConfiguraton)
            {
                if (t.Item1 == ColumnName)
                {
                    DefaultColumn = t;
                    return true;
                }
            }
            DefaultColumn = null;
            return false;
        }

        /// <summary>
        /// Rebuilds the column list from the stored string, keeping its order. Example:
        /// "_stateColumn:100#_timeColumn:x#bad:5#" yields (_stateColumn,100) and (_timeColumn,130),
        /// because "x" falls back to the default width and "bad" is dropped. The other seven
        /// defaults then follow in default order.
        /// </summary>
        private List<Tuple<string, int>> ReadColumnListConfiguraton()
        {
            List<Tuple<string, int>> result = new List<Tuple<string, int>>();
            try
            { 
                int width = 0;
                Tuple<string, int> defaultColumn = null;

                string configuration = GetProperty(Constants.PropertyAlarmListColumnConfiguration);
                if (!string.IsNullOrWhiteSpace(configuration))
                {
                    // The trailing '#' written by StoreAlarmListSettings produces an empty last
                    // segment, which the whitespace check skips.
                    string[] columns = configuration.Split(new char[] { '#' });
                    foreach (string columnConfig in columns)
                    {
                        if (!string.IsNullOrWhiteSpace(columnConfig))
                        {
                            string[] columnSettings = columnConfig.Split(new char[]{':'});
                            // if, for some reason, there are no more settings, ignore this, otherwise use settings to override defaults
                            if (columnSettings.Length == 2)
                            {
                                // Unknown names are dropped. A known name listed twice is added
                                // twice, because nothing checks for repeats here.
                                if (IsValidColumnName(columnSettings[0], out defaultColumn))
                                {
                                    // int.TryParse accepts negative numbers, so a negative width
                                    // passes through unchanged.
                                    if (!int.TryParse(columnSettings[1], out width))
                                    {
                                        // if, for some reason, column width is not an integer, set it to default
                                        width = defaultColumn.Item2;
                                    }
                                    result.Add(new Tuple<string, int>(columnSettings[0], width));
                                }   
                            }
                        }
                    }
                }
                // Appends every default column that the stored string did not mention, so all
                // known columns are present even when the configuration is partial or empty.
                foreach(var t in defaultColumnListConfiguraton)
                {
                    bool columnfound = false;
                    foreach(var a in result)
                    {
                        if (a.Item1 == t.Item1)
                        {
                            columnfound = true;
                            break;
                        }
                    }
                    if (!columnfound)
                    {
                        result.Add(t);
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.LogException(_className, "ReadColumnListConfiguraton", ex);
                // On any failure the default list instance itself is returned, not a copy.
                result = defaultColumnListConfiguraton;
            }
            return result;
        }

        /// <summary>
        /// Serializes the columns in list order as "name:width#" for each entry. For example,
        /// (_timeColumn,130) and (_stateColumn,80) become "_timeColumn:130#_stateColumn:80#", which
        /// ReadColumnListConfiguraton parses back.
        /// </summary>
        public void StoreAlarmListSettings(List<Tuple<string, int>> ColumnListOrderWith)
        {
            StringBuilder result = new StringBuilder();
            for(int i = 0; i < ColumnListOrderWith.Count; i++)
            {
                result.Append(ColumnListOrderWith[i].Item1);
                result.Append(':');
                result.Append(ColumnListOrderWith[i].Item2.ToString());
                result.Append('#');
            }

            SetProperty(Constants.PropertyAlarmListColumnConfiguration, result.ToString());
        }
    }
}
