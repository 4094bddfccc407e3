/*
 * Supplies the admin detail view and the configuration report for sound settings, backed by one
 * SoundSettingsUserControl. Both the fill and the report fetch the sound list from
 * ConfigurationManager and block until it arrives, so the control or report is complete when the
 * call returns. The node has no child items and no context menu commands. Saving only checks edit
 * access, because the control uploads and deletes sounds itself.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public class SoundSettingsItemManager : ItemManager
    {
        private SoundSettingsUserControl _userControl;

        public override UserControl GenerateDetailUserControl()
        {
            // Only one control is kept; a new request drops the previous reference before creating
            // another.
            if (_userControl != null)
            {
                ReleaseUserControl();
            }

            _userControl = new SoundSettingsUserControl();

            FillUserControl(null); // initial fill

            return _userControl;
        }

        public override void ReleaseUserControl()
        {
            _userControl = null;
        }

        public override void FillUserControl(Item item)
        {
            if (_userControl == null)
            {
                return;
            }

            using (new WaitCursor())
            {
                // Task.Run moves the async call onto the thread pool, away from the UI thread's
                // synchronization context, before the result is waited on.
                var task = Task.Run(async () => await ConfigurationManager.Instance.GetSoundConfigurationAsync()).GetAwaiter();
                var sounds = task.GetResult();
                // A null configuration disables the control instead of showing an empty list.
                if (sounds == null)
                {
                    _userControl.Enabled = false;
                    return;
                }

                _userControl.Enabled = true;
                var soundItemNode = PluginManager.GetItemNode(AlarmPluginDefinition.SoundSettingsKind);
                // Editing needs both a registered sound-settings item node and global
                // edit-settings access.
                _userControl.FillContent(sounds, HasEditRights(soundItemNode));
            }
        }

        public override void ClearUserControl()
        {
            _userControl?.ClearContent();
        }

        public override bool ValidateAndSaveUserControl()
        {
            if (!AlarmPluginDefinition.HasEditSettingsAccessGlobal())
            {
                throw new System.UnauthorizedAccessException();
            }

            return true;
        }

        private static bool HasEditRights(ItemNode soundItemNode)
        {
            return soundItemNode != null && AlarmPluginDefinition.HasEditSettingsAccessGlobal();
        }

        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            var manager = ConfigurationManager.Instance;

            var task = Task.Run(async () => await manager.GetSoundConfigurationAsync()).GetAwaiter();
            var sounds = task.GetResult();
            if (sounds == null)
            {
                return null;
            }
            // The report key comes from the control's own resources, so it matches the sound label
            // text in the current UI culture.
            var resources = new System.Resources.ResourceManager(typeof(SoundSettingsUserControl).FullName, System.Reflection.Assembly.GetAssembly(typeof(SoundSettingsItemManager)));

            var report = new Dictionary<string, string>();
            var soundReport = new System.Text.StringBuilder();
            // Each name is preceded by a line break, so sounds A and B give a value of a newline,
            // A, a newline, B.
            foreach (var sound in sounds)
            {
                soundReport.AppendLine();
                soundReport.Append(sound.Name);
            }

            var key = resources.GetString("_soundLabel.Text", System.Globalization.CultureInfo.CurrentUICulture);
            report.Add(key, soundReport.ToString());

            return report;
        }

        public override bool IsContextMenuValid(string command)
        {
            return false;
        }

        public override List<Item> GetItems()
        {
            return new List<Item>();
        }

        public override List<Item> GetItems(Item parentItem)
        {
            return new List<Item>();
        }

        public override Item GetItem(FQID fqid)
        {
            return null;
        }
    }
}
