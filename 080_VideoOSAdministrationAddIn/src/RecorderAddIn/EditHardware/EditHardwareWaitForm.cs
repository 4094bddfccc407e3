using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn.RecorderAddIn.EditHardware {

    public partial class EditHardwareWaitForm : Form
    {
        private readonly Action _actionToExecute;

        public string HeaderText
        {
            get { return Text; }
            set { Text = value; }
        }

        public Action CancelAction { get; set; }

        public EditHardwareWaitForm(Action action)
        {
            InitializeComponent();
            _actionToExecute = action;
        }

        private void EditHardwareWaitForm_Load(object sender, EventArgs e)
        {
            // OnCompleted resumes on the captured WinForms context, so Close runs on the UI
            // thread. The dialog reports OK when the job ends, or Abort if it threw.
            var task = Task.Run(_actionToExecute);
            task
                .GetAwaiter()
                .OnCompleted(() =>
                {
                    DialogResult = task.Exception != null ? DialogResult.Abort : DialogResult.OK;
                    Close();
                });

            if (CancelAction != null)
                btnCancel.Visible = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Reached only through the button, which Load shows only when CancelAction was set.
            CancelAction.Invoke();
            Close();
        }
    }
}
