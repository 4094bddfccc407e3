/*
 * Exposes stop criteria and processing settings as plain values. Each optional setting is a
 * checkbox that enables a NumericUpDown: an unchecked box reads as -1, and setting -1 unchecks it
 * and resets the numeric to its Minimum. CheckedChanged and every ValueChanged route into
 * OnUserChange, so setting a property from code also raises ConfigurationChangedByUser.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.LPR.Common.Config;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;
using System.Timers;
using VideoOS.LPR.Plugin.Resources;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    [ToolboxItem(false)]
    public partial class StopCriterionTab : UserControl
    {
        public event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// A value outside the numeric's Minimum to Maximum range makes the NumericUpDown.Value
        /// setter throw ArgumentOutOfRangeException; this applies to every setter here.
        /// </summary>
        public int TimeLimit
        {
            get
            {
                if (cbTimeLimit.Checked)
                    return (int) nudTimeLimit.Value;
                return -1;
            }
            set
            {
                cbTimeLimit.Checked = value != -1;
                nudTimeLimit.Value = value != -1 ? value : nudTimeLimit.Minimum;
            }
        }

        /// <summary>
        /// The box shows a percentage while the property holds a fraction: 85.0 in the box reads as
        /// 0.85, and setting 0.85 shows 85.0.
        /// </summary>
        public float MinConfidence
        {
            get
            {
                if (cbMinConfidence.Checked)
                    return (float)nudMinConfidence.Value / 100;
                return -1;
            }
            set
            {
                cbMinConfidence.Checked = value != -1;
                nudMinConfidence.Value = value != -1 ? (decimal)value * 100 : nudMinConfidence.Minimum;
            }
        }

        public int MaxPlates
        {
            get
            {
                if (cbMaxPlates.Checked)
                    return (int) nudMaxPlates.Value;
                return -1;
            }
            set
            {
                cbMaxPlates.Checked = value != -1;
                nudMaxPlates.Value = value != -1 ? value : nudMaxPlates.Minimum;
            }
        }

        public float RejectConfidence
        {
            get
            {
                if (cbRejectConfidence.Checked)
                    return (float)nudRejectConfidence.Value / 100;
                return -1;
            }
            set
            {
                cbRejectConfidence.Checked = value != -1;
                nudRejectConfidence.Value = value != -1 ? (decimal)value * 100 : nudRejectConfidence.Minimum;
            }
        }

        /// <summary>
        /// Unlike the confidences, this value is passed through unscaled; the designer limits the
        /// box to 0.1 through 30 in steps of 0.5.
        /// </summary>
        public float FrameRate
        {
            get
            {
                if (cbFrameRate.Checked)
                    return (float)nudFrameRate.Value;
                return -1;
            }
            set
            {
                cbFrameRate.Checked = value != -1;
                nudFrameRate.Value = value != -1 ? (decimal)value : nudFrameRate.Minimum;
            }
        }

        public bool Interlaced
        {
            get { return cbInterlaced.Checked; }
            set { cbInterlaced.Checked = value; }
        }

        public StopCriterionTab()
        {
            InitializeComponent();
        }

        private void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(this, new EventArgs());
        }

        /// <summary>
        /// All five checkboxes share this handler. It refreshes every numeric's Enabled state, not
        /// only the sender's, and cbInterlaced, which has no numeric, still raises the change event
        /// through it.
        /// </summary>
        private void CheckedChanged(object sender, EventArgs e)
        {
            nudTimeLimit.Enabled = cbTimeLimit.Checked;
            nudMinConfidence.Enabled = cbMinConfidence.Checked;
            nudMaxPlates.Enabled = cbMaxPlates.Checked;
            nudRejectConfidence.Enabled = cbRejectConfidence.Checked;
            nudFrameRate.Enabled = cbFrameRate.Checked;
            OnUserChange(sender, e);
        }
    }
}
