/*
 * Edits a server item's mobile streaming settings and its load levels, showing the default,
 * balanced and emergency levels each in its own PerformanceConfiguration control. FillContent
 * reads the item's properties into the checkboxes, the mode combo box and the _dsLoadLimitations
 * list, and UpdateItem writes them back under the same keys and indexes. When a level control
 * reports a changed value, OnUserChange clamps it between the neighbouring enabled levels, and
 * FillPerformanceControl then re-initialises every control with fresh bounds. Edits, including the
 * start of one in a level control, are relayed to the host through ConfigurationChangedByUser.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Reflection;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Admin.Mobile.Performance;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    public partial class PerformanceControl : BasePanelControl, IUserControl
    {
        /// <summary>
        /// Level numbers serve both as keys of _performanceControls and as LevelNumber on each
        /// LevelLimitations, so a stored level is shown in the control registered under its number.
        /// </summary>
        private const int LevelDefault = 0;
        private const int LevelBalanced = 1;
        private const int LevelEmergency = 2;
        /// <summary>
        /// Fallbacks for the logging-warning properties that UpdateItem writes when there is no
        /// level 2 or its bandwidth is null.
        /// </summary>
        private const int BandwidthEmergencyDefault = 1024;
        private const int CpuThresholdEmergencyDefault = 75;

        /// <summary>
        /// Level limitations in list order; GetMinMaxLimitaion treats this order as the chain along
        /// which CPU threshold, bandwidth and video type rise and FPS falls, so list position, not
        /// LevelNumber, decides which levels are neighbours.
        /// </summary>
        private readonly List<LevelLimitations> _dsLoadLimitations = new List<LevelLimitations>();

        private readonly Dictionary<int, PerformanceConfiguration> _performanceControls =
            new Dictionary<int, PerformanceConfiguration>();

        /// <summary>
        /// Outer bounds, used at both ends of the chain and as the whole range for a level that is
        /// not enabled or not in the list.
        /// </summary>
        private readonly LevelLimitations _defaultMinLimitations =
            new LevelLimitations(0, 0, 1, VideoType.MJPEG, 0, string.Empty, true);
        private readonly LevelLimitations _defaultMaxLimitations =
            new LevelLimitations(90, 2097151, 60, VideoType.H265, 0, string.Empty, true);

        /// <summary>
        /// Shared by the combo box's selection tooltip and the picture box hint.
        /// </summary>
        private ToolTip tooltip = new ToolTip();

        public PerformanceControl()
        {
            InitializeComponent();
            // The settings group is hidden when neither streaming licence is present, and the mode
            // panel follows the adaptive streaming licence; the drop-down width is measured here
            // because InitializeComponent has already filled the combo box items.
            gbSettings.Visible = VideoOS.Mobile.LoginThread.LicenseWrapper.Instance.DirectStreamingEnabled() || VideoOS.Mobile.LoginThread.LicenseWrapper.Instance.AdaptiveStreamingEnabled();
            checkBoxDirectStreaming.Visible = VideoOS.Mobile.LoginThread.LicenseWrapper.Instance.DirectStreamingEnabled();
            checkBoxAdaptiveStreaming.Visible = panelStreamingModes.Visible = VideoOS.Mobile.LoginThread.LicenseWrapper.Instance.AdaptiveStreamingEnabled();
            comboBoxStreamingMode.DropDownWidth = CalculateDropDownWidth(comboBoxStreamingMode);

            // The designer leaves LevelNumber at 0 on all three controls; the numbers set below
            // give each control the number it is keyed by.
            _performanceControls.Add(LevelDefault, performanceConfigLevel1);
            _performanceControls.Add(LevelBalanced, performanceConfigLevel2);
            _performanceControls.Add(LevelEmergency, performanceConfigLevel3);

            // ValueChanged goes to the clamping overload of OnUserChange, while BeginEdit is only
            // relayed.
            performanceConfigLevel1.ValueChanged +=
                OnUserChange;
            performanceConfigLevel1.BeginEdit += OnBeginEdit;
            performanceConfigLevel1.LevelNumber = LevelDefault;

            performanceConfigLevel1.LevelName = Properties.Resources.PerformanceControl_LevelLimitations_Default;

            performanceConfigLevel2.ValueChanged +=
                OnUserChange;
            performanceConfigLevel2.BeginEdit += OnBeginEdit;
            performanceConfigLevel2.LevelNumber = LevelBalanced;

            performanceConfigLevel2.LevelName = Properties.Resources.PerformanceControl_LevelLimitations_Balanced;

            performanceConfigLevel3.ValueChanged +=
                OnUserChange;
            performanceConfigLevel3.BeginEdit += OnBeginEdit;
            performanceConfigLevel3.LevelNumber = LevelEmergency;

            performanceConfigLevel3.LevelName = Properties.Resources.PerformanceControl_LevelLimitations_Emergency;
        }

        /// <summary>
        /// Relays the start of an edit in a level control with its original sender, before any
        /// value has changed.
        /// </summary>
        void OnBeginEdit(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
            {
                ConfigurationChangedByUser(sender, e);
            }
        }

        /// <summary>
        /// User made change configurations from GUI
        /// </summary>
        public event EventHandler ConfigurationChangedByUser;

        private void OnUserChange(object sender, PerformanceConfigurationArgs eventArgs)
        {
            // Clamps the edited level in place, then re-initialises all level controls because a
            // changed level moves its neighbours' bounds. Example: with levels at CPU 0, 30 and 70
            // all enabled, raising the middle one to 80 clamps it to 70.
            NormalizeLimitation(eventArgs.Limitations);
            
            FillPerformanceControl();

            if (ConfigurationChangedByUser != null)
            {
                ConfigurationChangedByUser(sender, eventArgs);
            }
        }

        /// <summary>
        /// Handles the checkboxes and the mode combo box; unlike the other relays it reports this
        /// control as sender with new EventArgs.
        /// </summary>
        void OnUserChange(object sender, EventArgs e)
        {
            if(ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(this, new EventArgs());
        }

        private void checkBoxAdaptiveStreaming_CheckedChanged(object sender, EventArgs e)
        {
            // The mode selection can only be changed while adaptive streaming is checked.
            panelStreamingModes.Enabled = checkBoxAdaptiveStreaming.Checked;
            OnUserChange(sender, e);
        }

        private void comboBoxStreamingMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Puts the selected mode's full text in a tooltip on the combo box.
            tooltip.SetToolTip(comboBoxStreamingMode, comboBoxStreamingMode.Text);
            OnUserChange(sender, e);
        }

        private void pictureBoxStreamingMode_MouseHover(object sender, EventArgs e)
        {
            // Shows the adaptive streaming hint offset 15 pixels right and down from the picture
            // box's top-left corner.
            tooltip.Show(Administrator.Properties.Resources.AdaptiveStreamingModeHint, pictureBoxStreamingMode, new Point(15, 15));
        }

        private void pictureBoxStreamingMode_MouseLeave(object sender, EventArgs e)
        {
            tooltip.Hide(pictureBoxStreamingMode);
        }

        private int CalculateDropDownWidth(ComboBox comboBox)
        {
            // Returns the pixel width of the widest item text in the combo box's font, truncated
            // to int; 0 when there are no items.
            int maxWidth = 0;

            Graphics graphics = this.CreateGraphics();
            foreach (var item in comboBox.Items)
            {
                int width = (int)graphics.MeasureString(item.ToString(), comboBox.Font).Width;

                if (width > maxWidth)
                {
                    maxWidth = width;
                }
            }

            return maxWidth;
        }

        /// <summary>
        /// All level limitations have bounds of two level limitations(minimum and maximum of limitations)
        /// Set the value of limitation in this bounds
        /// </summary>
        /// <param name="limitations"></param>
        private void NormalizeLimitation(LevelLimitations limitations)
        {
            LevelLimitations minLimitations;
            LevelLimitations maxLimitations;
            GetMinMaxLimitaion(limitations, out minLimitations, out maxLimitations);

            // Each field is clamped on its own into [min, max]. Bandwidth is nullable, so a
            // comparison with null is false: a null value or a null bound leaves it unchanged on
            // that side.
            if (limitations.CPUThreshold < minLimitations.CPUThreshold)
            {
                limitations.CPUThreshold = minLimitations.CPUThreshold;
            }
            else if (limitations.CPUThreshold > maxLimitations.CPUThreshold)
            {
                limitations.CPUThreshold = maxLimitations.CPUThreshold;
            }

            if (limitations.Bandwidth < minLimitations.Bandwidth)
            {
                limitations.Bandwidth = minLimitations.Bandwidth;
            }
            else if (limitations.Bandwidth > maxLimitations.Bandwidth)
            {
                limitations.Bandwidth = maxLimitations.Bandwidth;
            }

            if (limitations.FPS < minLimitations.FPS)
            {
                limitations.FPS = minLimitations.FPS;
            }
            else if (limitations.FPS > maxLimitations.FPS)
            {
                limitations.FPS = maxLimitations.FPS;
            }

            // Video types are compared by enum value, with MJPEG as the default lowest and H265 as
            // the default highest.
            if (limitations.VideoTypeLimit < minLimitations.VideoTypeLimit)
            {
                limitations.VideoTypeLimit = minLimitations.VideoTypeLimit;
            }
            else if (limitations.VideoTypeLimit > maxLimitations.VideoTypeLimit)
            {
                limitations.VideoTypeLimit = maxLimitations.VideoTypeLimit;
            }
        }

        /// <summary>
        /// Find minimal and maximal values of limits on the base of the neighbouring enabled levels.
        /// </summary>
        /// <param name="limitations"></param>
        /// <param name="minLimitations"></param>
        /// <param name="maxLimitations"></param>
        private void GetMinMaxLimitaion(LevelLimitations limitations, out LevelLimitations minLimitations, out LevelLimitations maxLimitations)
        {
            // Disabled levels are skipped, so bounds come from the nearest enabled neighbours in
            // list order.
            List<LevelLimitations> enableLevels = new List<LevelLimitations>();
            foreach (LevelLimitations item in _dsLoadLimitations)
            {
                if (item.Enabled)
                {
                    enableLevels.Add(item);
                }
            }

            LevelLimitations curLimitations;

            // A level that is disabled or absent is not found and keeps the full default range.
            curLimitations = enableLevels.Find(limit => limit.LevelNumber == limitations.LevelNumber);
            minLimitations = _defaultMinLimitations;
            maxLimitations = _defaultMaxLimitations;

            if (curLimitations != null)
            {
                int index = enableLevels.IndexOf(curLimitations);
                // CPU threshold, bandwidth and video type are bounded below by the previous
                // enabled level, FPS by the next one; the maximum side mirrors this. Example with
                // the InitPerformanceControls values all enabled: the balanced level gets CPU
                // 0..70, bandwidth 0..98304, FPS 3..20, video MJPEG..H263.
                minLimitations = new LevelLimitations(
                    index == 0 ? _defaultMinLimitations.CPUThreshold : enableLevels[index - 1].CPUThreshold,
                    index == 0 ? _defaultMinLimitations.Bandwidth : enableLevels[index - 1].Bandwidth,
                    index == enableLevels.Count - 1 ? _defaultMinLimitations.FPS : enableLevels[index + 1].FPS,
                    index == 0 ? _defaultMinLimitations.VideoTypeLimit : enableLevels[index - 1].VideoTypeLimit,
                    0,
                    string.Empty,
                    true);

                maxLimitations = new LevelLimitations(
                    index == enableLevels.Count - 1 ? _defaultMaxLimitations.CPUThreshold : enableLevels[index + 1].CPUThreshold,
                    index == enableLevels.Count - 1 ? _defaultMaxLimitations.Bandwidth : enableLevels[index + 1].Bandwidth ?? _defaultMaxLimitations.Bandwidth,
                    index == 0 ? _defaultMaxLimitations.FPS : enableLevels[index - 1].FPS,
                    index == enableLevels.Count - 1 ? _defaultMaxLimitations.VideoTypeLimit : enableLevels[index + 1].VideoTypeLimit,
                    0,
                    string.Empty,
                    true);
            }
        }

        /// <summary>
        /// Public relay that forwards sender and arguments unchanged.
        /// </summary>
        public void OnNumUpDownSystemStateCahnged(object sender, EventArgs args)
        {
            if(ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(sender, args);
        }

        public void FillContent(Item item)
        {
            try
            {
                // Setting the checkboxes and combo box here fires their change handlers when the
                // value changes, so ConfigurationChangedByUser is raised while loading as well.
                PropertyChecker checker = new PropertyChecker(item.Properties);
                checker.Check("DirectStreamingEnabled",
                    value => checkBoxDirectStreaming.Checked = value,
                    null);

                checker.Check("AdaptiveStreamingEnabled",
                    value => checkBoxAdaptiveStreaming.Checked = value,
                    null);

                try
                {
                    // A failure reading or applying the stored mode is logged, and loading
                    // continues with the limitations.
                    comboBoxStreamingMode.SelectedIndex = Convert.ToInt32(item.Properties["AdaptiveStreamingMode"]);
                }
                catch (Exception ex)
                {
                    MobileDefinition.Log.Exception(ex);
                }
                // Levels are read by index 0 to count-1, matching the indexes UpdateItem writes.
                _dsLoadLimitations.Clear();
                if (item != null)
                {
                    int count = 0;
                    if (DictionaryHelper.GetProperty(item.Properties, "LimitationsLevelCount", out count) && count != 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            LevelLimitations limitations = new LevelLimitations(i);

                            limitations.InitFromConfig(item.Properties, i);
                            _dsLoadLimitations.Add(limitations);
                        }
                        FillPerformanceControl();
                    }
                    else
                    {
                        // With no stored levels, InitDefaultValues also checks both streaming
                        // boxes and selects the first mode, replacing the values read above.
                        InitDefaultValues();
                    }
                }
            }
            catch (Exception ex)
            {
                MobileDefinition.Log.Exception(ex);
            }
        }

        public void UpdateItem(Item item)
        {
            item.Properties["DirectStreamingEnabled"] = Definitions.GetEnabledValue(checkBoxDirectStreaming.Checked);
            item.Properties["AdaptiveStreamingEnabled"] = Definitions.GetEnabledValue(checkBoxAdaptiveStreaming.Checked);
            // Stored as text; -1 when nothing is selected.
            item.Properties["AdaptiveStreamingMode"] = comboBoxStreamingMode.SelectedIndex.ToString();

            // FillContent uses this count to read the indexed levels back, and a count of 0 makes
            // it load the built-in levels instead.
            DictionaryHelper.SetProperty(item.Properties, "LimitationsLevelCount", _dsLoadLimitations.Count);

            for (int i = 0; i < _dsLoadLimitations.Count; i++)
            {
                _dsLoadLimitations[i].WriteToConfig(item, i);
            }

            // The logging-warning thresholds come from level number 2, wherever it sits in the
            // list.
            LevelLimitations emergency = _dsLoadLimitations.Find(p => p.LevelNumber == 2);
            if (emergency != null)
            {
                DictionaryHelper.SetProperty(item.Properties, "LoggingWarningCpuLvl", emergency.CPUThreshold);
                DictionaryHelper.SetProperty<int?>(item.Properties, "LoggingWarningMuBand",
                    emergency.Bandwidth ?? BandwidthEmergencyDefault);
            }
            else
            {
                DictionaryHelper.SetProperty(item.Properties, "LoggingWarningCpuLvl", CpuThresholdEmergencyDefault);
                DictionaryHelper.SetProperty(item.Properties, "LoggingWarningMuBand", BandwidthEmergencyDefault);
            }
        }

        public void ClearContent()
        {
            // Same as InitDefaultValues except that both streaming boxes end up unchecked.
            checkBoxDirectStreaming.Checked = false;
            checkBoxAdaptiveStreaming.Checked = false;
            comboBoxStreamingMode.SelectedIndex = 0;
            InitPerformanceControls();
        }

        public void InitDefaultValues()
        {
            checkBoxDirectStreaming.Checked = true;
            checkBoxAdaptiveStreaming.Checked = true;
            comboBoxStreamingMode.SelectedIndex = 0;

            InitPerformanceControls();
        }

        private void InitPerformanceControls()
        {
            _dsLoadLimitations.Clear();
            // Built-in levels with CPU threshold, bandwidth and video type rising and FPS falling,
            // as GetMinMaxLimitaion expects; their level numbers 0, 1 and 2 match the control
            // keys.
            LevelLimitations defaultMode = new LevelLimitations(0, 0, 20, VideoType.MJPEG, 0,
                Properties.Resources.PerformanceControl_LevelLimitations_Default, false);
            LevelLimitations balancedMode = new LevelLimitations(30, 32768, 8, VideoType.MPEG4, 1,
                Properties.Resources.PerformanceControl_LevelLimitations_Balanced, false);
            LevelLimitations emergencyMode = new LevelLimitations(70, 98304, 3, VideoType.H263, 2,
                Properties.Resources.PerformanceControl_LevelLimitations_Emergency, false);

            _dsLoadLimitations.Add(defaultMode);
            _dsLoadLimitations.Add(balancedMode);
            _dsLoadLimitations.Add(emergencyMode);

            FillPerformanceControl();
        }

        private void FillPerformanceControl()
        {
            foreach (LevelLimitations item in _dsLoadLimitations)
            {
                LevelLimitations maxLimitations;
                LevelLimitations minLimitations;
                GetMinMaxLimitaion(item, out minLimitations, out maxLimitations);

                // A level's control is initialised only when CompareTo does not place its minimum
                // after its maximum; otherwise the control keeps its previous state.
                if (minLimitations.CompareTo(maxLimitations) <= 0)
                {
                    try
                    {
                        // Any exception from the lookup or Init is discarded, including a
                        // LevelNumber with no registered control, so the remaining levels are
                        // still shown.
                        _performanceControls[item.LevelNumber].Init(item, minLimitations, maxLimitations);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public IServerParams ServerParams { get; set; }
        public IParentUserControl ParentUserControl { get; set; }

        public void OnActivated()
        {
        }

        public void OnDeactivated()
        {
        }

        public void Deinit()
        {
        }

        public bool ValidateData()
        {
            return ValidateChildren();
        }

        /// <summary>
        /// Replaces the standard child validation with the three level controls' own checks,
        /// evaluated in order and stopping at the first that fails.
        /// </summary>
        public override bool ValidateChildren()
        {
            return performanceConfigLevel1.Validate() && 
                performanceConfigLevel2.Validate() && 
                performanceConfigLevel3.Validate();
        } 
    }
}
