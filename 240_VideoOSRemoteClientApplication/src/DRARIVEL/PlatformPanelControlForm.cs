/*
 * Hosts plugin side panel controls in the base class's contents panel. Each control is wrapped in
 * a bordered frame under a title bar and followed by a 10-pixel spacer. PlatformPanelControl calls
 * ClearControls, then AddControl once per plugin, then HasControls on each rebuild.
 */
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.UI.Panel.Controls;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Form part of the plugin panel, stacking the side panel controls of the plugins.
    /// </summary>
    public class PlatformPanelControlForm : PanelControlFormBase
    {
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformPanelControlForm"/> class.
        /// </summary>
        public PlatformPanelControlForm()
            : base((ResourceManager)null)
        {
            InitializeComponent();
            SetIconSourceKey("ImgDrarivelPanelIcon");
            // The caption comes from the resource string rather than from the null resource
            // manager given to the base class.
            Caption = Manager.resources.Strings.QuadaRo;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "PlatformPanelControlForm";
            this.ResumeLayout(false);
        }

        internal void AddControl(UserControl userControl, string name)
        {
            Panel framePanel = new Panel
            {
                Dock = DockStyle.Top,
                BorderStyle = BorderStyle.FixedSingle,
                Margin = new Padding(4),
                Padding = new Padding(4)
            };
            // Controls docked Top are laid out last-added on top. This places the title panel,
            // added after the user control, above it, and each spacer above its frame.
            userControl.Dock = DockStyle.Top;
            framePanel.Controls.Add(userControl);

            Label titleLabel = new Label();
            titleLabel.Text = name;
            titleLabel.Dock = DockStyle.Top;

            Panel titlePanel = new Panel();
            titlePanel.Height = 20;
            titlePanel.Dock = DockStyle.Top;
            titlePanel.Controls.Add(titleLabel);
            framePanel.Controls.Add(titlePanel);

            framePanel.Width = _contentsPanel.Width - 4;
            // The extra 8 covers the 4-pixel padding at the top and bottom. For example, a
            // 23-pixel label and a 100-pixel control give a frame 131 pixels tall.
            framePanel.Height = titleLabel.Height + userControl.Height + 8;
            _contentsPanel.Controls.Add(framePanel);
            _contentsPanel.Controls.Add(new Panel { Dock = DockStyle.Top, Height = 10 });
        }

        internal void ClearControls()
        {
            _contentsPanel.Controls.Clear();
        }

        internal bool HasControls()
        {
            // The count includes spacers, so a single AddControl call leaves two children and
            // makes this true.
            return _contentsPanel.Controls.Count != 0;
        }
    }
}
