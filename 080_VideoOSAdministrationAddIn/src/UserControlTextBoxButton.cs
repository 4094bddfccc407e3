/*
 * A user control that pairs a text box with a button that launches a plug-in dialog. Text reads
 * and writes the inner text box. Clicking the button runs the plug-in with the current text. If
 * the dialog returns OK with a different value, that value replaces the text and OnMessageChanged
 * is raised.
 */
using System;
using System.Windows.Forms;
using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlTextBoxButton : UserControl
    {
        private IClientProfileButtonPlugin _pluginObject;

        public event EventHandler OnMessageChanged;

        public UserControlTextBoxButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the button is clicked, since the click handler uses the plug-in
        /// without a null check.
        /// </summary>
        public void SetButtonPlugin(IClientProfileButtonPlugin pluginObject)
        {
            _pluginObject = pluginObject;
        }

        public override string Text
        {
            get
            {
                return txtTextbox.Text;
            }
            set
            {
                txtTextbox.Text = value;
            }
        }

        protected int MaximumNumberOfCharacters
        {
            get;
            set;
        }

        private void cmdButton_Click(object sender, EventArgs e)
        {
            if (_pluginObject.Execute(txtTextbox.Text) == DialogResult.OK)
            {
                // The comparison is culture-sensitive. If the values are equal, neither the text
                // nor the event changes, so OnMessageChanged fires only on a real change.
                if (String.Compare(Text, _pluginObject.GetValue(), StringComparison.CurrentCulture) != 0)
                {
                    Text = _pluginObject.GetValue();
                    if (OnMessageChanged != null)
                    {
                        OnMessageChanged(this, new EventArgs());
                    }
                }
            }
        }
    }
}
