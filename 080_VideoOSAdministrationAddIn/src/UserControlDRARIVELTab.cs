using System;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Summary description for UserControlDRARIVELTab.
    /// </summary>
    public class UserControlDRARIVELTab : TabPluginUserControlRecorder
    {
        #region Private fields

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The single device or hardware item chosen in AcceptControls. It is null when the
        /// selection was rejected.
        /// </summary>
        private Item _item;
        /// <summary>
        /// While true, change events from the hosted control are not passed on as dirty state. This
        /// stops loading and refreshing from marking the tab as changed.
        /// </summary>
        private bool _suppressUpdateEvent;
        private TabPlugin _tabPlugin;

        private TabUserControl _tabUserControl;

        private const string _id = "DRARIVELTabPlugin";

        #endregion



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // UserControlDRARIVELTab
            // 

            this.Name = "UserControlDRARIVELTab";
            this.BackColor = System.Drawing.SystemColors.Control;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.DoubleBuffered = true;

            ResumeLayout(false);
        }
        #endregion



        /// <summary>
        /// Get the ID of the tabPlugin. This must be a unique ID that identifies this tabPlugin.
        /// </summary>
        public override string ID
        {
            get => _id;
        }

        /// <summary>
        /// Used without a plugin. Any member that reads _tabPlugin needs the other constructor.
        /// </summary>
        public UserControlDRARIVELTab()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Creates tab instance and provides connection to Administrator SDK method.
        /// </summary>
        public UserControlDRARIVELTab(TabPlugin tabPlugin)
        {
            InitializeComponent();

            Dock = System.Windows.Forms.DockStyle.Fill;

            _tabPlugin = tabPlugin;
        }



        /// <summary>
        /// Performs no extra work beyond the base Init.
        /// </summary>
        public override void Init(App app, ConfigurationManager configurationManager,
            System.Windows.Forms.ImageList masterImageList)
        {
            base.Init(app, configurationManager, masterImageList);
        }

        /// <summary>
        /// This must return an appropriate icon to visualize the TabUserControl
        /// </summary>
        public override System.Drawing.Icon TabIcon
        {
            get
            {
                // The plugin icon is scaled to 14x14. The icon is made from the bitmap's handle
                // inside a using block that disposes the bitmap.
                if (_tabPlugin.Icon != null)
                {
                    using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(_tabPlugin.Icon, 14, 14))
                    {
                        return System.Drawing.Icon.FromHandle(bitmap.GetHicon());
                    }
                }
                else
                {
                    return base.TabIcon;
                }
            }
        }

        /// <summary>
        /// Parent of User Control calls this method when there are changes in the DRARIVEL tab selection event.
        /// </summary>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // Make sure only one item is selected, and that it is of the supported Kind;
            _item = null;
            // A selection is accepted only when no recorders or groups are selected and there is
            // exactly one device or one hardware unit. A single device takes precedence over
            // hardware.
            if (devices != null || hardware != null)
            {
                if ((recorders == null && deviceGroups == null) &&
                    ((devices != null && devices.Length == 1) ||
                     (hardware != null && hardware.Length == 1)))
                {
                    //Solution: Convert config objects to environment Items;
                    if (devices != null && devices.Length == 1)
                    {
                        _item = new PlatformAddIn.Environment.DeviceItem(devices[0]);
                    }
                    else if (hardware != null && hardware.Length == 1)
                    {
                        _item = new PlatformAddIn.Environment.HardwareItem(hardware[0]);
                    }

                    // The tab is offered only when the item's kind matches the plugin's associated
                    // kind and the plugin agrees the item should be visible.
                    if (_item != null && _tabPlugin.AssociatedKind == _item.FQID.Kind && _tabPlugin.IsVisible(_item))
                    {
                        base.AcceptControls(devices, hardware, recorders, deviceGroups);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This method is called initially when the control is displayed and the user clicks on this tab.
        /// </summary>
        public override void Activate()
        {
            // (Re)create User Control when (re)activating (there is only one per instance of this class)
            Controls.Clear();
            // A new control is created on every activation, replacing whatever was there. Events
            // raised during creation and Init are suppressed.
            _suppressUpdateEvent = true;
            try
            {
                Dock = System.Windows.Forms.DockStyle.Fill;

                _tabUserControl = _tabPlugin.GenerateUserControl(_item);
                // The handler is attached before Init so that the suppression flag decides whether
                // edits made during Init count.
                _tabUserControl.ConfigurationChangedByUser += Uc_ConfigurationChangedByUser;
                _tabUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
                Controls.Add(_tabUserControl);
                _tabUserControl.Init();
            }
            catch (DRARIVELException e)
            {
                EnvironmentManager.Instance.ExceptionDialog("UserControlDRARIVELTab", e);
            }
            finally
            {
                // The flag is reset even on failure so that later user edits still mark the tab
                // dirty.
                _suppressUpdateEvent = false;
            }

            RefreshData();
        }



        private void Uc_ConfigurationChangedByUser(object sender, EventArgs e)
        {
            if (!_suppressUpdateEvent)
            {
                SetDirty();
            }
        }

        /// <summary>
        /// This method is called when this tab loses focus (inactivated).
        /// </summary>
        public override void Deactivate()
        {
            // Changes raised while the hosted control closes are not treated as user edits.
            _suppressUpdateEvent = true;
            if (_tabUserControl != null)
                _tabUserControl.Close();
            base.Deactivate();
            _suppressUpdateEvent = false;
        }

        /// <summary>
        /// This method is called when this TabUserControl needs to display data.
        /// </summary>
        public override void RefreshData()
        {
            _suppressUpdateEvent = true;
            RefreshControls();
            _suppressUpdateEvent = false;
        }

        private void RefreshControls()
        {
            _tabUserControl?.Invalidate();
        }

        /// <summary>
        /// The help topic is the plugin's Id in string form.
        /// </summary>
        public override string HelpTopic => _tabPlugin.Id.ToString();

        public override bool ValidateAndSave()
        {
            // With no hosted control there is nothing to validate, so saving succeeds.
            return _tabUserControl == null || _tabUserControl.ValidateAndSave();
        }
    }
}
