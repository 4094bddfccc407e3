/*
 * Base form that answers the Help request (for example F1) by opening a topic through
 * CorporateHelp.ShowHelpTopic, so derived forms get help without their own handler.
 */
namespace VideoOS.Common.Utilities.Help
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    public class HelpForm : Form
    {
        protected string helpTopic;

        private IContainer components;

        public HelpForm()
        {
            this.HelpRequested += new HelpEventHandler(HelpForm_HelpRequested);
            helpTopic = this.Name;
        }

        /// <summary>
        /// A non-empty GetHelpTopic result wins. Otherwise helpTopic is used, or the form's Name
        /// when helpTopic is empty. Derived forms can override GetHelpTopic or set helpTopic.
        /// </summary>
        protected void ShowHelp()
        {
            string topic = helpTopic;
            string thisTopic = GetHelpTopic();
            if (string.IsNullOrEmpty(thisTopic))
            {
                if (string.IsNullOrEmpty(helpTopic))
                {
                    topic = this.Name;
                }
            }
            else
            {
                topic = thisTopic;
            }
            CorporateHelp.ShowHelpTopic(topic);
        }

        protected virtual string GetHelpTopic()
        {
            if (string.IsNullOrEmpty(helpTopic))
                return Name;
            return string.Empty;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
        private void HelpForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the event as handled stops it from being passed on to parent controls.
            hlpevent.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HelpForm));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "HelpForm";
            this.ResumeLayout(false);
        }
    }
}
