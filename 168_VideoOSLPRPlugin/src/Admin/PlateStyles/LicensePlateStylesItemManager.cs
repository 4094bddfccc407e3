/*
 * Admin item manager that builds the plate-style detail control and passes its change
 * notifications on to ConfigurationChangedByUserHandler. Until GenerateDetailUserControl has run,
 * save reports success and clear and fill do nothing, because every call goes through the stored
 * control. Dispose detaches the handler before it disposes the control.
 */
using System;
using System.Windows.Forms;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Admin.PlateStyles.Views;
using VideoOS.Platform.Admin;
using Item = VideoOS.Platform.Item;
using ItemManager = VideoOS.Platform.Admin.ItemManager;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles
{
    internal sealed class LicensePlateStylesItemManager : ItemManager, IDisposable
    {
        private PlateStyleUserControl _plateStyleUserControl;

        public override UserControl GenerateDetailUserControl()
        {
            // Each call replaces the stored control, so later save, clear and fill calls act on
            // the newest one.
            _plateStyleUserControl = new PlateStyleUserControl();
            _plateStyleUserControl.ConfigurationChanged += OnConfigurationChanged;
            return _plateStyleUserControl;
        }

        public override bool ValidateAndSaveUserControl()
        {
            // With no control generated there is nothing to validate, so the save counts as
            // successful.
            return _plateStyleUserControl == null || _plateStyleUserControl.Save();
        }

        public override void ClearUserControl()
        {
            _plateStyleUserControl?.ClearContent();
        }

        public override void FillUserControl(Item item)
        {
            _plateStyleUserControl?.FillContent();
        }

        public void Dispose()
        {
            if (_plateStyleUserControl != null)
            {
                _plateStyleUserControl.ConfigurationChanged -= OnConfigurationChanged;
                _plateStyleUserControl.Dispose();
            }
        }

        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            // Re-raises the change with this manager as sender, not the control.
            ConfigurationChangedByUserHandler(this, e);
        }
    }
}
