/*
 * Shows a block of text, passed in as deviceList, in a read-only, vertically scrolling editor
 * inside a dialog that has help support. The text is copied into the editor when the form loads,
 * and each time the editor gets focus a posted call clears the selection so the caret sits at the
 * start.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;

namespace VideoOS.Administration.AddIn
{
    public partial class DialogMessage : HelpForm
    {
        string _HelpTopic = null;
        string _deviceList = null;

        delegate void UltraTextEditorDelegate(Infragistics.Win.UltraWinEditors.UltraTextEditor textEditor);

        /// <summary>
        /// Runs the two-argument constructor first, then replaces the caption with title.
        /// </summary>
        public DialogMessage(string deviceList, string helpTopic, string title) :
            this(deviceList, helpTopic)
        {
            this.Text = title;
        }

        public DialogMessage(string deviceList, string helpTopic)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _HelpTopic = helpTopic;
            _deviceList = deviceList;
        }

        protected override string GetHelpTopic()
        {
            // For example, helpTopic "Recorder" and the form Name "DialogMessage" give
            // "Recorder_DialogMessage"; a null helpTopic gives "_DialogMessage".
            return _HelpTopic + "_" + Name;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // A null or empty list leaves the editor empty.
            if (string.IsNullOrEmpty(_deviceList))
                txtMessage.Text = string.Empty;
            else
                txtMessage.Text = _deviceList;
        }


        private void OnEnter(object sender, EventArgs e)
        {
            UltraTextEditor tbox = sender as UltraTextEditor;
            UltraTextEditorDelegate d = new UltraTextEditorDelegate(OnEnter_Async); ;
            // BeginInvoke posts the reset to the editor's message queue, so it runs after this
            // Enter handling has returned rather than inside it.
            tbox.BeginInvoke(d, tbox); // Async Start();
        }

        // This code will end selection and set the cursor to low (index = 0) end 
        private void OnEnter_Async(Infragistics.Win.UltraWinEditors.UltraTextEditor textEditor)
        {
            textEditor.SelectionStart = 0;
            textEditor.SelectionLength = 0;
        }
    }
}
