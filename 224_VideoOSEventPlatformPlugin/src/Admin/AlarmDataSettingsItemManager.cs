using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// The AlarmDataSettingsItemManager class.
    /// </summary>
    /// <remarks>Handles the alarm data settings element in the Admin plug-in.<br />
    /// Reference: the 'ItemManager' class.</remarks>
    public class AlarmDataSettingsItemManager : ItemManager
    {
        /// <summary>
        /// The detail control currently handed to the environment. It is null when no control is
        /// live.
        /// </summary>
        private AlarmDataSettingsUserControl _userControl;
        private object _settingsItemLock = new object();

        /// <summary>
        /// Called by the environment when the item manager is initialized.
        /// </summary>
        public override void Init()
        {
            // The tree refresh handler stays subscribed until Close removes it. Removing a new
            // delegate works because delegates compare equal by target and method.
            ConfigurationManager.Instance.ConnectionStateChanged += new EventHandler(ConnectionStateChangedHandler);
        }

        /// <summary>
        /// Called by the environment when the item manager object is no longer needed.
        /// </summary>
        public override void Close()
        {
            ConfigurationManager.Instance.ConnectionStateChanged -= new EventHandler(ConnectionStateChangedHandler);
        }

        /// <summary>
        /// Called by the environment to get the detail user control.
        /// </summary>
        /// <returns>A User control. It is valid until the call to 'ReleaseUserControl'.</returns>
        public override UserControl GenerateDetailUserControl()
        {
            // Only one control is kept at a time. Releasing the old one first detaches its change
            // handler so it no longer reaches this manager.
            if (_userControl != null)
            {
                ReleaseUserControl();
            }

            _userControl = new AlarmDataSettingsUserControl();
            _userControl.ConfigurationChangedByUser += new EventHandler(ConfigurationChangedByUserHandler);

            // A null item means the new control is filled from the current configuration.
            FillUserControl(null);
            return _userControl;
        }

        /// <summary>
        /// Called by the environment when the detail user control is no longer needed.
        /// </summary>
        public override void ReleaseUserControl()
        {
            if (_userControl != null)
            {
                _userControl.ConfigurationChangedByUser -= new EventHandler(ConfigurationChangedByUserHandler);
                _userControl = null;
            }
        }

        /// <summary>
        /// Called by the environment when it wants the item values to be presented.
        /// </summary>
        /// <param name="item">The item that this call is about.</param>
        public override void FillUserControl(Item item)
        {
            if (_userControl != null)
            {
                using (new WaitCursor())
                {
                    ConfigurationManager instance = ConfigurationManager.Instance;
                    // If either fetch returns null, the control is disabled and left unfilled, so
                    // partial data can never be edited.
                    AlarmDataSettingsItem alarmDataSettings = instance.GetAlarmDataSettings(true);
                    if (alarmDataSettings == null)
                    {
                        _userControl.Enabled = false;
                        return;
                    }

                    SoundConfigurationItem[] soundConfigurationItems = instance.GetSoundConfiguration(true);
                    if (soundConfigurationItems == null)
                    {
                        _userControl.Enabled = false;
                        return;
                    }

                    _userControl.FillContent(alarmDataSettings, soundConfigurationItems);
                }
            }
        }

        /// <summary>
        /// Called by the environment when a new selection is done.
        /// </summary>
        public override void ClearUserControl()
        {
            if (_userControl != null)
            {
                _userControl.ClearContent();
            }
        }

        /// <summary>
        /// The environment requests that the current user value should be validated and saved.
        /// </summary>
        /// <returns>'True' if save was successful.<br />'False' if values did not validate or save failed.</returns>
        public override bool ValidateAndSaveUserControl()
        {
            // Content is copied into a fresh item only after validation passes. A false return
            // tells the environment that nothing was saved.
            AlarmDataSettingsItem alarmDataSettings = new AlarmDataSettingsItem();
            if (_userControl == null || !_userControl.ValidateContent())
            {
                return false;
            }

            _userControl.GetContent(alarmDataSettings);
            using (new WaitCursor())
            {
                return ConfigurationManager.Instance.SetAlarmDataSettings(alarmDataSettings);
            }
        }

        /// <summary>
        /// Called by the environment when a report for the configuration should be made.
        /// </summary>
        /// <param name="item">The item that this call is about.</param>
        /// <returns>A list of names and values.<br />Return null for nothing to report.</returns>
        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            ConfigurationManager instance = ConfigurationManager.Instance;
            AlarmDataSettingsItem alarmDataSettings = instance.GetAlarmDataSettings(false);
            Tuple<Guid, Guid>[] prioritySoundMappings = instance.GetPrioritySoundMappings(false);
            SoundConfigurationItem[] soundConfigurationItems = instance.GetSoundConfiguration(false);

            // A report needs all three sets. If any of them is null, there is nothing to report.
            if (alarmDataSettings == null || prioritySoundMappings == null || soundConfigurationItems == null)
            {
                return null;
            }

            // Titles are read from the user control's own resources, so the report headings match
            // the labels shown in the UI.
            ResourceManager rm = new ResourceManager("VideoOS.Event.PlatformPlugin.Admin.AlarmDataSettingsUserControl", Assembly.GetAssembly(typeof(AlarmDataSettingsItemManager)));
            Dictionary<string, string> report = new Dictionary<string, string>();

            if (alarmDataSettings.Priorities != null && alarmDataSettings.Priorities.Count > 0)
            {
                // ToDictionary throws ArgumentException if two priorities share a Number. The
                // sorted dictionary orders the entries by Number, so numbers 3, 1, 2 are listed as
                // 1, 2, 3.
                SortedDictionary<int, AlarmPriority> sortedPriorities = new SortedDictionary<int, AlarmPriority>(alarmDataSettings.Priorities.ToDictionary(o => o.Number, o => o));
                StringBuilder prioritiesBuilder = new StringBuilder();

                foreach (AlarmPriority priority in sortedPriorities.Values)
                {
                    string soundName = null;
                    // Every entry starts with a line break, so the report value begins with a
                    // newline and shows one entry per line.
                    prioritiesBuilder.AppendLine();

                    // Item1 of a mapping is the priority Id and Item2 is the sound Id. With no
                    // mapping, or an unknown sound Id, the line is "High = 1"; with a sound it is
                    // "High = 1 (Bell)".
                    Tuple<Guid, Guid> prioritySoundMapping = Array.Find(prioritySoundMappings, x => x.Item1.Equals(priority.Id));
                    if (prioritySoundMapping != null)
                    {
                        SoundConfigurationItem sound = Array.Find(soundConfigurationItems, x => x.Id.Equals(prioritySoundMapping.Item2));
                        if (sound != null)
                        {
                            soundName = sound.Name;
                        }
                    }

                    if (soundName != null)
                    {
                        prioritiesBuilder.AppendFormat("{0} = {1} ({2})", priority.Name, priority.Number, soundName);
                    }
                    else
                    {
                        prioritiesBuilder.AppendFormat("{0} = {1}", priority.Name, priority.Number);
                    }
                }

                string prioritiesTitle = rm.GetString("_prioritiesLabel.Text", CultureInfo.CurrentUICulture);
                report.Add(prioritiesTitle, prioritiesBuilder.ToString());
            }

            if (alarmDataSettings.States != null && alarmDataSettings.States.Count > 0)
            {
                // States are keyed by Number in the same way as priorities, so a duplicate Number
                // throws here too.
                SortedDictionary<int, AlarmState> sortedStates = new SortedDictionary<int, AlarmState>(alarmDataSettings.States.ToDictionary(o => o.Number, o => o));
                StringBuilder statesBuilder = new StringBuilder();

                foreach (AlarmState state in sortedStates.Values)
                {
                    statesBuilder.AppendLine();
                    statesBuilder.AppendFormat("{0} = {1}", state.Name, state.Number);
                }

                string statesTitle = rm.GetString("_statesLabel.Text", CultureInfo.CurrentUICulture);
                report.Add(statesTitle, statesBuilder.ToString());
            }

            if (alarmDataSettings.Categories != null && alarmDataSettings.Categories.Count > 0)
            {
                // Categories are keyed by Number as well, so a duplicate Number throws
                // ArgumentException.
                SortedDictionary<int, AlarmCategory> sortedCategories = new SortedDictionary<int, AlarmCategory>(alarmDataSettings.Categories.ToDictionary(o => o.Number, o => o));
                StringBuilder categoriesBuilder = new StringBuilder();

                foreach (AlarmCategory category in sortedCategories.Values)
                {
                    categoriesBuilder.AppendLine();
                    categoriesBuilder.AppendFormat("{0} = {1}", category.Name, category.Number);
                }

                string categoriesTitle = rm.GetString("_categoriesLabel.Text", CultureInfo.CurrentUICulture);
                report.Add(categoriesTitle, categoriesBuilder.ToString());
            }

            if (alarmDataSettings.ListColumns != null && alarmDataSettings.ListColumns.Count > 0)
            {
                ResourceManager listRm = new ResourceManager("VideoOS.Event.PlatformPlugin.Admin.AlarmListSettingsUserControl", Assembly.GetAssembly(typeof(AlarmDataSettingsItemManager)));
                StringBuilder columnsBuilder = new StringBuilder();

                // Columns are kept in their configured order and are not sorted.
                foreach (AlarmListColumn column in alarmDataSettings.ListColumns)
                {
                    columnsBuilder.AppendLine();
                    columnsBuilder.Append(Util.TranslateColumnName(column));
                }

                // TrimEnd removes any trailing colons from the label text so the heading has none.
                string columnsTitle = listRm.GetString("_listSettingsSelectedLabel.Text", CultureInfo.CurrentUICulture).TrimEnd(new char[] { ':' });
                report.Add(columnsTitle, columnsBuilder.ToString());
            }

            // Reason codes appear in the report only while the feature is enabled, even if codes
            // are stored.
            if (alarmDataSettings.ReasonCodeEnabled && alarmDataSettings.ReasonCodes != null && alarmDataSettings.ReasonCodes.Count > 0)
            {
                ResourceManager reasonRm = new ResourceManager("VideoOS.Event.PlatformPlugin.Admin.AlarmReasonCodeUserControl", Assembly.GetAssembly(typeof(AlarmDataSettingsItemManager)));
                StringBuilder reasonCodesBuilder = new StringBuilder();

                foreach (string reasonCode in alarmDataSettings.ReasonCodes)
                {
                    reasonCodesBuilder.AppendLine();
                    reasonCodesBuilder.Append(reasonCode);
                }

                string reasonCodesTitle = reasonRm.GetString("_reasonColumn.HeaderText", CultureInfo.CurrentUICulture);
                report.Add(reasonCodesTitle, reasonCodesBuilder.ToString());
            }

            return report;
        }

        /// <summary>
        /// Called by the environment to check if a context menu command is valid in its current context
        /// </summary>
        /// <param name="command">The command to test.</param>
        /// <returns>True if the command is valid in its current context.</returns>
        public override bool IsContextMenuValid(string command)
        {
            return false;
        }

        /// <summary>
        /// Called by the environment when it wants all items of the type handled by this item manager.
        /// </summary>
        /// <returns>A list of items. The environment takes ownership of the item objects.</returns>
        public override List<Item> GetItems()
        {
            return new List<Item>();
        }

        /// <summary>
        /// Called by the environment when it wants all items of the type handled by this item manager.
        /// </summary>
        /// <param name="parentItem">The parent item.</param>
        /// <returns>A list of items. The environment takes ownership of the item objects.</returns>
        public override List<Item> GetItems(Item parentItem)
        {
            return new List<Item>();
        }

        /// <summary>
        /// Called by the environment when it needs to find an item using a FQID that this item manager owns.
        /// </summary>
        /// <param name="fqid">The FQID</param>
        /// <returns>The found item. Return null if there is no item with this fqid.</returns>
        public override Item GetItem(FQID fqid)
        {
            return null;
        }

        /// <summary>
        /// Asks the environment to refresh the alarm data settings tree node. Nothing is sent while
        /// the environment instance is unavailable.
        /// </summary>
        private void ConnectionStateChangedHandler(object sender, EventArgs e)
        {
            if (EnvironmentManager.Instance != null)
            {
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ApplicationRefreshTreeViewCommand, AlarmPluginDefinition.AlarmDataSettingsKind));
            }
        }
    }
}
