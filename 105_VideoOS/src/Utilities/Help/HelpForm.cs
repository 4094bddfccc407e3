/*
 * Base form that answers a help request, such as F1, by opening a topic through
 * CorporateHelp.ShowHelpTopic. The topic is taken from GetHelpTopic, the helpTopic field or the
 * form's Name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Utilities.Help
{
    /// <summary>
    /// Mode for editing dialog
    /// </summary>
    public enum DialogMode
    {
        /// <summary>
        /// We are adding the item only
        /// </summary>
        Add,
        /// <summary>
        /// We are editing the item
        /// </summary>
        Edit
    }

    public class HelpForm : Form
    {
        protected string helpTopic;

        private System.ComponentModel.IContainer components;

        public HelpForm()
        {
            HelpRequested += new HelpEventHandler(HelpForm_HelpRequested);

            helpTopic = Name;
        }

        protected void ShowHelp()
        {
            // A non-empty GetHelpTopic result wins, otherwise helpTopic is used, and if that is
            // empty, Name. With the base GetHelpTopic, this gives Name when helpTopic is empty and
            // helpTopic otherwise.
            string name = helpTopic;

            string helpTopic1 = GetHelpTopic();
            if (String.IsNullOrEmpty(helpTopic1))
            {
                if (String.IsNullOrEmpty(helpTopic))
                {
                    name = Name;
                }
            }
            else
            {
                name = helpTopic1;
            }

            CorporateHelp.ShowHelpTopic(name);
        }

		/// <summary>
		/// Subclasses override this to name a topic, and returning empty hands the choice back to
		/// helpTopic.
		/// </summary>
		protected virtual string GetHelpTopic()
		{
			if (String.IsNullOrEmpty(helpTopic))
			{
				return Name;
			}
			return String.Empty;
		}

        private void HelpForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the event handled keeps it from reaching parent controls, so help opens only
            // once.
            hlpevent.Handled = true;
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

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
