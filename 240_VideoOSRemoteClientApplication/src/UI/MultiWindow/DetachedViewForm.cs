/*
 * Shows a view in a window of its own. Initialize docks a content grid to fill the form and a
 * title bar along the top, and an F1 help request opens the floating view window page in the
 * selected language.
 */
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.Forms;

namespace VideoOS.RemoteClient.Application.UI.MultiWindow
{
    internal class DetachedViewForm : UIComponentFormBase
    {
        #region Private fields

        private IContainer components;

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the DetachedViewForm class.
        /// </summary>
        public DetachedViewForm()
        {
            InitializeComponent();
        }

        #region Disposal

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
        #endregion

        #region Public DetachedViewForm methods

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DetachedViewForm
            // 
            this.Name = "DetachedViewForm";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DetachedViewForm_HelpRequested);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Initialize the form with contents.
        /// </summary>
        /// <param name="contentGridFormControl">The form control housing content grid</param>
        /// <param name="titleBarFormControl">The form control housing title bar</param>
        public void Initialize(Control contentGridFormControl, Control titleBarFormControl)
        {
            // The grid is added before the title bar because WinForms docks children from the end
            // of the collection backward. The top-docked title bar therefore claims its strip
            // first, and the grid fills what remains.
            contentGridFormControl.Dock = DockStyle.Fill;
            this.Controls.Add(contentGridFormControl);

            // Sizing first lets top docking keep the preferred height while stretching the width
            // to the form.
            titleBarFormControl.Size = TitleBar.TitleBar.PreferredSize;
            titleBarFormControl.Dock = DockStyle.Top;
            this.Controls.Add(titleBarFormControl);
        }

        #endregion

        private void DetachedViewForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The help page is chosen by a fixed index and shown in the currently selected
            // language's name.
            OnlineHelp.ShowHelp(HelpPageIndex.Floating_view_window, this, LanguageControl.SelectedLanguage.Name);
            // Marking the event handled stops the help request from passing on to parent controls.
            hlpevent.Handled = true;
        }
    }
}
