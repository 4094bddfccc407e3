/*
 * One row of the country-module list: a check box plus code and name labels, with the row's data
 * held only in those child controls. Clicking either label highlights the row and toggles the
 * check box when the row is enabled; clicking the check box only highlights the row, because the
 * box toggles itself. Any change of the check box, whether by the user or by code, raises
 * UserChangeEvent. Highlighting raises ItemSelectedEvent, which lets the parent list unhighlight
 * the previous row.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    public partial class CountryModuleListItem : UserControl
    {
        /// <summary>
        /// Leaves the labels and the check box in their designer state.
        /// </summary>
        public CountryModuleListItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// countryCode is shown in the code label; the list control passes its license id here.
        /// </summary>
        public CountryModuleListItem(string countryCode, string countryName, bool check)
        {
            InitializeComponent();
            CountryCode = countryCode;
            CountryName = countryName;
            // This can raise CheckedChanged, but no handler is attached yet, so nothing is
            // forwarded.
            Checked = check;
        }

        /// <summary>
        /// Resets only the two text labels; the padding label and the check box are never
        /// recolored.
        /// </summary>
        public void UnselectItem()
        {
            lblCountryCode.BackColor = SystemColors.Window;
            lblCountryCode.ForeColor = SystemColors.WindowText;

            lblCountryName.BackColor = SystemColors.Window;
            lblCountryName.ForeColor = SystemColors.WindowText;
        }

        public void SelectItem()
        {
            lblCountryCode.BackColor = SystemColors.Highlight;
            lblCountryCode.ForeColor = SystemColors.HighlightText;

            lblCountryName.BackColor = SystemColors.Highlight;
            lblCountryName.ForeColor = SystemColors.HighlightText;

            // Raised even if the row was already highlighted; the list control ignores a repeat
            // from the same row.
            if (m_ItemSelectedEvent != null)
                m_ItemSelectedEvent(this, EventArgs.Empty);
        }

        #region User interface events
        
        /// <summary>
        /// Wired to the check box's CheckedChanged, so programmatic changes from SetAll or
        /// DisableUnlicensedItems notify listeners just like clicks.
        /// </summary>
        private void CheckedChanged(object sender, EventArgs e)
        {
            if (m_userChangeEvent != null)
                m_userChangeEvent(this, e);
        }

        /// <summary>
        /// Toggling through Checked raises CheckedChanged, so a label click notifies listeners the
        /// same way a click on the box does.
        /// </summary>
        private void ControlClick(object sender, EventArgs e)
        {
            SelectItem();
            if (CheckEnabled)
                Checked = !Checked;
        }

        private void CheckBoxClick(object sender, EventArgs e)
        {
            SelectItem();
        }
        #endregion

        #region Events
        private EventHandler m_userChangeEvent;
        private EventHandler m_ItemSelectedEvent;

        public event EventHandler UserChangeEvent
        {
            add { m_userChangeEvent = (EventHandler)Delegate.Combine(m_userChangeEvent, value); }
            remove { m_userChangeEvent = (EventHandler)Delegate.Remove(m_userChangeEvent, value); }
        }

        public event EventHandler ItemSelectedEvent
        {
            add { m_ItemSelectedEvent = (EventHandler)Delegate.Combine(m_ItemSelectedEvent, value); }
            remove { m_ItemSelectedEvent = (EventHandler)Delegate.Remove(m_ItemSelectedEvent, value); }
        }
        #endregion

        #region Public properties
        public bool Checked
        {
            get
            {
                return cbChecked.Checked;
            }
            set
            {
                cbChecked.Checked = value;
            }
        }

        /// <summary>
        /// Maps to the Enabled state of the whole row, so the labels are disabled along with the
        /// check box.
        /// </summary>
        public bool CheckEnabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        /// <summary>
        /// Stored only as label text; reading it returns whatever the label currently shows.
        /// </summary>
        public string CountryCode
        {
            get
            {
                return lblCountryCode.Text;
            }
            set
            {
                lblCountryCode.Text = value;
            }
        }

        public string CountryName
        {
            get
            {
                return lblCountryName.Text;
            }
            set
            {
                lblCountryName.Text = value;
            }
        }
        #endregion
    }
}
