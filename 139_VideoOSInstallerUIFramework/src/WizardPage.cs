using System;
using System.Windows.Forms;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// The panel of one wizard page. A WizardPageBase holds one and fills it with its controls; the
    /// Wizard shows it as its own child, so its Parent is the Wizard while it is part of the flow.
    /// </summary>
    public class WizardPage : UserControl
    {
        /// <summary>
        /// Identifies the page in the flow configuration.
        /// </summary>
        public Guid FlowId { get; set; }

        /// <summary>
        /// A finish page ends the flow: Next on it moves the wizard on instead of following the route.
        /// </summary>
        public bool FinishPage { get; set; }

        /// <summary>
        /// The page control that owns this panel.
        /// </summary>
        public WizardPageBase Owner { get; internal set; }

        public event EventHandler ShowFromNext;
        public event EventHandler ShowFromBack;
        public event PageEventHandler PageActivated;
        public event PageEventHandler CloseFromBack;
        public event PageEventHandler AutoBackPath;

        public WizardPage()
        {
            Dock = DockStyle.Fill;
        }

        internal void RaiseShow(bool fromNext)
        {
            (fromNext ? ShowFromNext : ShowFromBack)?.Invoke(this, EventArgs.Empty);
        }

        internal void RaisePageActivated(PageEventArgs e)
        {
            PageActivated?.Invoke(this, e);
        }

        internal void RaiseCloseFromBack(PageEventArgs e)
        {
            CloseFromBack?.Invoke(this, e);
        }

        internal void RaiseAutoBackPath(AutoBackPathPageEventArgs e)
        {
            AutoBackPath?.Invoke(this, e);
        }
    }
}
