/*
 * Shows the content for a plug-in node selected in the administration tree: a banner with a 32x32
 * icon and a title, above a panel that holds one child control at a time. Activate reads the
 * node's add-in instance id and picks one of three things to show. It can show a built-in plug-in
 * overview, the control a plug-in definition generates, or an item node's overview control. Icon,
 * HeaderName and UserControl are write-only setters over designer controls, and Activate fills the
 * view only through them.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    public class UserControlPlatformHelp : FrameworkUserControl
    {
        /// <summary>
        /// Assigned inside the else-if test in Activate. It becomes null after a lookup that finds
        /// nothing and is left untouched when the first branch runs.
        /// </summary>
        private PluginDefinition _pluginDefinition;

        public UserControlPlatformHelp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// return the Ultra Tool Bar Manager 
        /// </summary>
        public override object ToolbarManager
        {
            get
            {
                // Returns the UltraToolbarsManager created by the designer and docked within this
                // control.
                return ToolbarsManager;
            }
        }

        internal Image Icon
        {
            set { pictureBoxIcon.Image = value; }
        }

        internal string HeaderName
        {
            set { labelHelpName.Text = value; }
        }

        internal UserControl UserControl
        {
            set
            {
                // Any previous content is removed first, so after this setter the panel holds the
                // one new control, docked to fill it.
                panelContent.Controls.Clear();
                value.Dock = DockStyle.Fill;
                panelContent.Controls.Add(value);
            }
        }

        /// <summary>
        /// Init is called by the application before Activate is called.
        /// </summary>
        /// <param name="app">The main application interface</param>
        /// <param name="form">We receive the main form in case we need it when creating dialog boxes (to know the owner)</param>
        /// <param name="imageList">The main application image list.</param>
        public override void Init(VideoOS.Administration.Client.App app, Form form, ImageList imageList)
        {
            // Adds nothing to the base initialization.
            base.Init(app, form, imageList);
        }
        /// <summary>
        /// Activate is called when the corresponding title node is selected in the tree
        /// </summary>
        /// <param name="item">The corresponding Navigation Item (Title Node) selected</param>
        public override void Activate(NavigationItem item)
        {
            // This check sits outside the try, so a null item reaches the caller instead of being
            // traced by the catch below.
            if (item == null)
                throw new ArgumentNullException("item");

            try
            {
                base.Activate(item);
                // There are three cases. The node whose add-in id is
                // PlatformPluginLoad.DRARIVELPluginGuid shows a UserControlPluginOverview. A node with
                // a plug-in definition shows that plug-in's own control. Otherwise an item node
                // may supply an overview control.
                if (item.AddIn.InstanceId == PlatformPluginLoad.DRARIVELPluginGuid)
                {
                    // The tree's image for the collapsed node is redrawn at 32x32 to fit
                    // pictureBoxIcon.
                    Icon = new Bitmap(ImageList.Images[item.ImageCollapsed], 32, 32);
                    HeaderName = item.Text;
                    UserControlPluginOverview overview = new UserControlPluginOverview();
                    // The overview is placed in the panel before its headers and then its items
                    // are filled in.
                    UserControl = overview;
                    // insert the help data (headers and items)
                    overview.SetHeaders();
                    overview.SetItems();

                }
                else if ((_pluginDefinition = PluginManager.GetPluginDefinition(item.AddIn.InstanceId)) != null)
                {
                    ((XPCOEnvironmentManager)EnvironmentManager.Instance).CallPlugInFunction(_pluginDefinition, "GenerateUserControl", null);
                    // An icon that is already 32x32 is used as it is; any other size is copied
                    // into a new 32x32 bitmap.
                    Image icon = _pluginDefinition.Icon;
                    // ensure the icon is 32x32
                    if (icon.Width == 32 && icon.Height == 32)
                        Icon = icon;
                    else
                        Icon = new Bitmap(icon, new Size(32, 32));

                    HeaderName = _pluginDefinition.Name;
                    UserControl umc = _pluginDefinition.GenerateUserControl();
                    // special case, where the management client is not yet in the code
                    if (umc is ItemNodeUserControl)
                    {
                        ((ItemNodeUserControl)umc).Init(null);
                    }

                    // When no control is generated, the panel keeps its previous content, even
                    // though the icon and title above have already changed to this plug-in.
                    if (umc != null)
                        UserControl = umc;
                }
                else
                {
                    // In this branch the icon and title are not updated, and nothing happens when
                    // the id matches no item node.
                    var itemNode = PluginManager.GetItemNode(item.AddIn.InstanceId);
                    if (itemNode != null)
                    {
                        ((XPCOEnvironmentManager)EnvironmentManager.Instance).CallPlugInFunction(itemNode, "GenerateOverviewUserControl", null);
                        var userControl = itemNode.ItemManager.GenerateOverviewUserControl();
                        if (userControl != null)
                            UserControl = userControl;
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                // Only ArgumentNullException is caught and written to the trace; any other
                // exception from plug-in code propagates out of Activate.
                Trace.WriteLine("UserControlPlatform::Activate: " + ex.Message);
            }
        }

        public override void UpdateActionMenu()
        {
            // the help user control data is static

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose and only if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private System.Windows.Forms.PictureBox pictureBoxLeft;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.PictureBox pictureBoxRight;
        private System.Windows.Forms.PictureBox pictureBoxMiddle;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.Label labelHelpName;
        private System.Windows.Forms.Panel panelContent;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.pictureBoxMiddle = new System.Windows.Forms.PictureBox();
            this.pictureBoxRight = new System.Windows.Forms.PictureBox();
            this.pictureBoxLeft = new System.Windows.Forms.PictureBox();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.labelHelpName = new System.Windows.Forms.Label();
            this.panelContent = new System.Windows.Forms.Panel();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMiddle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTop.Controls.Add(this.pictureBoxMiddle);
            this.panelTop.Controls.Add(this.pictureBoxRight);
            this.panelTop.Controls.Add(this.pictureBoxLeft);
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(758, 77);
            this.panelTop.TabIndex = 1;
            // 
            // pictureBoxMiddle
            // 
            this.pictureBoxMiddle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxMiddle.BackgroundImage = VideoOS.Common.Integration.OemResources.Instance.Manager.BannerMiddle;
            this.pictureBoxMiddle.Location = new System.Drawing.Point(456, 0);
            this.pictureBoxMiddle.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxMiddle.Name = "pictureBoxMiddle";
            this.pictureBoxMiddle.Size = new System.Drawing.Size(8, 77);
            this.pictureBoxMiddle.TabIndex = 2;
            this.pictureBoxMiddle.TabStop = false;
            // 
            // pictureBoxRight
            // 
            this.pictureBoxRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxRight.BackgroundImage = VideoOS.Common.Integration.OemResources.Instance.Manager.BannerRight;
            this.pictureBoxRight.Location = new System.Drawing.Point(464, 0);
            this.pictureBoxRight.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxRight.MinimumSize = new System.Drawing.Size(294, 77);
            this.pictureBoxRight.Name = "pictureBoxRight";
            this.pictureBoxRight.Size = new System.Drawing.Size(294, 77);
            this.pictureBoxRight.TabIndex = 1;
            this.pictureBoxRight.TabStop = false;
            // 
            // pictureBoxLeft
            // 
            this.pictureBoxLeft.BackgroundImage = VideoOS.Common.Integration.OemResources.Instance.Manager.BannerLeft;
            this.pictureBoxLeft.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxLeft.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxLeft.MinimumSize = new System.Drawing.Size(456, 77);
            this.pictureBoxLeft.Name = "pictureBoxLeft";
            this.pictureBoxLeft.Size = new System.Drawing.Size(456, 77);
            this.pictureBoxLeft.TabIndex = 0;
            this.pictureBoxLeft.TabStop = false;
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Location = new System.Drawing.Point(75, 86);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxIcon.TabIndex = 2;
            this.pictureBoxIcon.TabStop = false;
            // 
            // labelHelpName
            // 
            this.labelHelpName.AutoSize = true;
            this.labelHelpName.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHelpName.Location = new System.Drawing.Point(110, 88);
            this.labelHelpName.Name = "labelHelpName";
            this.labelHelpName.Size = new System.Drawing.Size(0, 22);
            this.labelHelpName.TabIndex = 3;
            // 
            // panelContent
            // 
            this.panelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelContent.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelContent.Location = new System.Drawing.Point(112, 131);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(643, 300);
            this.panelContent.TabIndex = 4;
            // 
            // ToolbarsManager
            // 
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[0]);
            // 
            // UserControlPlatformHelp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.labelHelpName);
            this.Controls.Add(this.pictureBoxIcon);
            this.Controls.Add(this.panelTop);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(750, 200);
            this.Name = "UserControlPlatformHelp";
            this.Size = new System.Drawing.Size(758, 431);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMiddle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
