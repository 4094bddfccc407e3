/*
 * Base Windows Forms dialog that answers a help request by working out a topic string and passing
 * it to an ITrayControllerHelp, which the constructor initializes once. The topic comes from the
 * overridable HelpTopic property, falling back to the form's Name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.Event.Server.TrayController.KeyManagement.Help
{
    internal class HelpForm : Form
    {
        private readonly string _helpTopic;

        [NotNull]
        private readonly ITrayControllerHelp _trayControllerHelp;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initialize runs before the help handler is attached, since ShowHelpTopic depends on it.
        /// _helpTopic copies Name while the base constructor runs, which is before any derived
        /// constructor can set its own Name.
        /// </summary>
        public HelpForm([NotNull] ITrayControllerHelp trayControllerHelp)
        {
            trayControllerHelp.NullCheck();
            _trayControllerHelp = trayControllerHelp;
            _trayControllerHelp.Initialize();

            HelpRequested += HelpForm_HelpRequested;
            _helpTopic = Name;
        }

        protected void ShowHelp()
        {
            string helpToUse = _helpTopic;
            string customHelpTopic = HelpTopic;

            // Order of precedence: a non-empty HelpTopic wins, then the stored _helpTopic, then
            // the current Name if _helpTopic was empty. For example, an empty _helpTopic and a
            // Name later set to "KeyDialog" give "KeyDialog".
            if (string.IsNullOrEmpty(customHelpTopic))
            {
                if (string.IsNullOrEmpty(_helpTopic))
                {
                    helpToUse = Name;
                }
            }
            else
            {
                helpToUse = customHelpTopic;
            }

            _trayControllerHelp.ShowHelpTopic(helpToUse);
        }

        protected virtual string HelpTopic
        {
            get
            {
                if (!string.IsNullOrEmpty(_helpTopic))
                {
                    return string.Empty;
                }

                return Name;
            }
        }

        private void HelpForm_HelpRequested(object sender, HelpEventArgs helpEvent)
        {
            ShowHelp();
            // Marking the event handled stops it from being passed on to parent controls.
            helpEvent.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpForm));
            this.SuspendLayout();
            // 
            // HelpForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HelpForm";
            this.ResumeLayout(false);
        }
    }
}
