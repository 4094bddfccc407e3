/*
 * Shows the access control license as a tree and lets the user edit its counter and expiration
 * date. Init only fills the display and does not keep the system manager or clients passed to it.
 * The Set button parses both text boxes and writes the new values into the license manager's
 * private license object through reflection. It then marks that object dirty, raises the change
 * event, saves the license and displays it again. The apply and validate parts of the tab
 * interface do nothing, and validation always reports success.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.AccessControl.Internal.Data;
using AccessControlSystemManager = VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager;
using VideoOS.AccessControl.Plugin.UI.ModalDialog;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.License;
using VideoOS.EventServer.Communication.AccessControl;
using System.Globalization;
using System.Reflection;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls
{
    /// <summary>
    /// Interaction logic for LicenseTabUserControl.xaml
    /// </summary>
    public partial class LicenseTabUserControl : UserControl, IDetailUserControl
    {
        /// <summary>
        /// Starts with an empty delegate, so the Invoke in the Set handler never meets a null
        /// event.
        /// </summary>
        public event EventHandler ConfigurationChangedByUser = new EventHandler(delegate { });
        public event EventHandler ForceSaveConfiguration = new EventHandler(delegate { });

        public LicenseTabUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Return the actual WPF user control to display.
        /// </summary>
        public UserControl WPFUserControl { get { return this; } }

        /// <summary>
        /// Only stored; nothing in this control reads it.
        /// </summary>
        public bool SomeConfigarationChangesPending
        {
            get; set;
        }

        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            DisplayLicense();
        }

        public void Close()
        {
        }

        public void ApplyConfigurationToAccessControlSystemItem()
        {
        }

        public bool ValidateConfiguration()
        {
            return true;
        }

        private void DisplayLicense()
        {
            // Read fresh on every call, so the display after a Set shows the manager's current
            // values.
            LicenseInformation license = AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.LicenseInfo;

            // Both editable boxes get the values' default text form, which the Set handler later
            // parses back using the current culture.
            tbExpirationDate.Text = license.Expire.ToString();
            tbCounter.Text = license.Counter.ToString();

            // Cleared first because this method runs again after each Set.
            tvLicense.Items.Clear();

            tvLicense.Items.Add(string.Format("Name: {0}", license.Name));
            tvLicense.Items.Add(string.Format("PluginId: {0}", license.PluginId));
            tvLicense.Items.Add(string.Format("LicenseType: {0}", license.LicenseType));
            tvLicense.Items.Add(string.Format("Counter: {0}", license.Counter));
            tvLicense.Items.Add(string.Format("CounterMethod: {0}", license.CounterMethod));
            tvLicense.Items.Add(string.Format("TrialMode: {0}", license.TrialMode));
            tvLicense.Items.Add(string.Format("Expire: {0}", license.Expire));

            // The item list is one expanded node, with a collapsed child per item that holds its
            // id and trial details.
            TreeViewItem itemIdentifications = new TreeViewItem() { Header = "ItemIdentifications", IsExpanded = true };
            foreach (VideoOS.Platform.License.LicenseItem item in license.ItemIdentifications)
            {
                TreeViewItem i = new TreeViewItem() { Header = string.Format("Name: {0}", item.Name), IsExpanded = false };
                i.Items.Add(string.Format("Id: {0}", item.Id));
                i.Items.Add(string.Format("ItemTrial: {0}", item.ItemTrial));
                i.Items.Add(string.Format("ItemTrialEnd: {0}", item.ItemTrialEnd));

                itemIdentifications.Items.Add(i);
            }
            tvLicense.Items.Add(itemIdentifications);
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            int counter;
            // Checking stops at the first box that fails to parse; nothing is changed unless both
            // values parse.
            if (int.TryParse(tbCounter.Text, out counter) == false)
            {
                Utils.ShowMessageOKButton(string.Empty, "Invalid license count: '" + tbCounter.Text + "'", null);
                return;
            }

            DateTime expire;
            // Text without a time zone is taken as UTC and kept in UTC; in an en-US culture
            // "1/2/2030 10:00" becomes 2 January 2030 10:00 UTC, not local time.
            if (DateTime.TryParse(tbExpirationDate.Text, CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out expire) == false)
            {
                Utils.ShowMessageOKButton(string.Empty, "Invalid expiration date: '" + tbExpirationDate.Text + "'", null);
                return;
            }

            AccessControlLicenseManager licenseManager = AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager;
            Type t = ((object)licenseManager).GetType();

            // The manager exposes the license only through its LicenseInfo getter, so the private
            // field is read by name; GetField returns null if no such field exists, and the call
            // then throws.
            LicenseInformation licenseInformation = t.GetField("_licenseInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(licenseManager) as LicenseInformation;
            licenseInformation.Expire = expire;
            licenseInformation.Counter = counter;

            // The private dirty flag is also set by name, before SaveLicense is called.
            t.GetField("_dirty", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(licenseManager, true);
            ConfigurationChangedByUser.Invoke(this, e);

            // Saved at once here, because this tab's apply step does nothing.
            AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.SaveLicense();
            // The display reads the license back from the manager.
            DisplayLicense();
        }
    }
}
