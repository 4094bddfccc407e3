using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VideoOS.Platform.Admin;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Event.PlatformPlugin.Shared;
using System.Resources;
using System.Reflection;
using System.Globalization;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// The SoundSettingsItemManager class.
    /// </summary>
    /// <remarks>An instance of this class is created for sound settings element in the Alarm server root element in the Admin plug-in.<br />
    /// Reference: the 'ItemManager' class.</remarks>
    public class SoundSettingsItemManager : ItemManager
    {
        /// <summary>
        /// The detail control currently handed to the environment. It is null when no control is
        /// live.
        /// </summary>
        private SoundSettingsUserControl _userControl;

        /// <summary>
        /// Called by the environment to get the detail user control.
        /// </summary>
        /// <remarks>User controls are usually generated once for each item manager class and then reused with different values between calls to 'FillUserControl'.</remarks>
        /// <returns>A User control. It is valid until the call to 'ReleaseUserControl'.</returns>
        public override UserControl GenerateDetailUserControl()
        {
            // Only one control is kept at a time. A new control replaces any earlier one.
            if (_userControl != null)
            {
                ReleaseUserControl();
            }

            _userControl = new SoundSettingsUserControl();

            // A null item means the new control is filled from the current configuration.
            FillUserControl(null);
            return _userControl;
        }

        /// <summary>
        /// Called by the environment when the detail user control is no longer needed.
        /// </summary>
        /// <remarks>This is the point to release all references to the detail user control.</remarks>
        public override void ReleaseUserControl()
        {
            if (_userControl != null)
            {
                _userControl = null;
            }
        }

        /// <summary>
        /// Called by the environment when it wants the item values to be presented.
        /// </summary>
        /// <param name="item">The item that this call is about.</param>
        /// <remarks>If the item is null, the call is about the new content of the GenerateDetailUserControl.</remarks>
        public override void FillUserControl(Item item)
        {
            if (_userControl != null)
            {
                using (new WaitCursor())
                {
                    ConfigurationManager instance = ConfigurationManager.Instance;
                    SoundConfigurationItem[] soundConfigurationItems = instance.GetSoundConfiguration(true);
                    // A null result disables the control rather than showing an empty sound list.
                    if (soundConfigurationItems == null)
                    {
                        _userControl.Enabled = false;
                        return;
                    }

                    _userControl.Enabled = true;
                    _userControl.FillContent(soundConfigurationItems);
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
        /// <returns>Always 'True'.</returns>
        public override bool ValidateAndSaveUserControl()
        {
            // Nothing is saved from this control, so the environment is always allowed to proceed.
            return true;
        }

        /// <summary>
        /// Called by the environment when a report for the configuration should be made.
        /// </summary>
        /// <param name="item">The item that this call is about.</param>
        /// <returns>A list of names and values.<br />Return null for nothing to report.</returns>
        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            ConfigurationManager instance = ConfigurationManager.Instance;
            SoundConfigurationItem[] soundConfiguration = instance.GetSoundConfiguration(false);

            // Null means the sounds could not be fetched, and no report is made. An empty array
            // still gives one entry, with an empty value.
            if (soundConfiguration != null)
            {
                List<SoundConfigurationItem> soundConfigurationItems = new List<SoundConfigurationItem>(soundConfiguration);
                ResourceManager rm = new ResourceManager("VideoOS.Event.PlatformPlugin.Admin.SoundSettingsUserControl", Assembly.GetAssembly(typeof(SoundSettingsItemManager)));
                Dictionary<string, string> report = new Dictionary<string, string>();
                StringBuilder soundsBuilder = new StringBuilder();

                foreach (SoundConfigurationItem soundConfigurationItem in soundConfigurationItems)
                {
                    // Each name starts on its own line, so the value begins with a newline.
                    soundsBuilder.AppendLine();
                    soundsBuilder.Append(soundConfigurationItem.Name);
                }
                // The heading comes from the control's resources, so it matches the label shown in
                // the UI.
                string soundTitle = rm.GetString("_soundLabel.Text", CultureInfo.CurrentUICulture);
                report.Add(soundTitle, soundsBuilder.ToString());

                return report;
            }
            return null;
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
        /// Called by the environment when it wants all items of the type handled by this item manager - normally only a few item managers are requested to return a list of items.
        /// </summary>
        /// <returns>A list of items. The environment takes ownership of the item objects.</returns>
        public override List<Item> GetItems()
        {
            return new List<Item>();
        }

        /// <summary>
        /// Called by the environment when it wants all items of the type handled by this item manager - normally only a few item managers are requested to return a list of items.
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
        /// <returns>The found item. The environment takes ownership of the item object. Return null if there is no item with this fqid.</returns>
        public override Item GetItem(FQID fqid)
        {
            return null;
        }
    }
}
