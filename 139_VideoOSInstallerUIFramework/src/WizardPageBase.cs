using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// The base of every wizard page. The page's controls are placed on its WizardPage panel, which
    /// the Wizard shows; the virtual members are the page's part of the flow: by default a page is
    /// shown, lets the user continue and collects no parameters.
    /// </summary>
    public class WizardPageBase : UserControl, IWizardPage
    {
        public WizardPageBase()
        {
            WizardPage = new WizardPage { Owner = this };
        }

        /// <summary>
        /// The panel that holds the page's controls.
        /// </summary>
        public WizardPage WizardPage { get; }

        /// <summary>
        /// The panel the Wizard shows for this page.
        /// </summary>
        public WizardPage Page => WizardPage;

        /// <summary>
        /// The wizard that shows the page; null until the page has been shown.
        /// </summary>
        public Wizard Wizard => WizardPage.Parent as Wizard;

        public IFlowManager FlowManager { get; set; }

        public string PageName { get; set; }

        public virtual void SetParameters(Dictionary<string, string> parameters)
        {
        }

        public virtual List<string> GetEventParameter()
        {
            return new List<string>();
        }

        public virtual Dictionary<string, string> CollectParameters()
        {
            return new Dictionary<string, string>();
        }

        public virtual void ReloadResources(CultureInfo culture)
        {
        }

        public virtual bool OnBeforeContinue()
        {
            return true;
        }

        /// <summary>
        /// The flow event that leaving the page raises; null means the next page.
        /// </summary>
        public virtual string OnTriggerEvent()
        {
            return null;
        }

        public virtual void OnBeforeCancel()
        {
        }

        /// <summary>
        /// Returning false skips the page. By default the page decides without the parameters.
        /// </summary>
        public virtual bool OnBeforeActivate(Dictionary<string, string> parameters)
        {
            return OnBeforeActivate();
        }

        public virtual bool OnBeforeActivate()
        {
            return true;
        }

        public virtual bool OnBeforeActivateOnPrevious()
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                WizardPage.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
