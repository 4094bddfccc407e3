/*
 * A WinForms user control that edits one performance level's LevelLimitations: an enabled flag,
 * CPU and bandwidth thresholds, an FPS limit and a maximum video size. Init copies a level into
 * the controls while _initialization suppresses ValueChanged. From the optional min and max levels
 * it also narrows the allowed ranges: the slider selection ranges, the bandwidth bounds and a
 * range of indexes into _videoTypeNames. WPF sliders are hosted through ElementHost. Slider moves,
 * combo changes and text box validation clamp or reject values against those ranges, write into
 * the shared _current object and raise ValueChanged with that same object. Init must run before
 * user input, since every handler dereferences _current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Utilities;
using WForm = System.Windows.Forms;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Performance
{
    public class PerformanceConfiguration : WForm.UserControl
    {
        /// <summary>
        /// The list order is a ranking, because the combo index and _minVideoLimit/_maxVideoLimit
        /// are positions in this list. The list is also the combo's data source, so the item
        /// indexes match.
        /// </summary>
        internal static readonly List<VideoTypeDefinition> _videoTypeNames = new List<VideoTypeDefinition>()
        {
            new VideoTypeDefinition()
            {
                // Index 0 means no size limit. Init also falls back to index 0 when the level's
                // video type is not in this list.
                Type = VideoType.None,
                Name = Administrator.Properties.Resources.LimitaionSize_NoLimit,
            },
            new VideoTypeDefinition()
            {
                Type = VideoType.HD1080,
                Name = Administrator.Properties.Resources.LimitaionSize_HD1080,
            },
            new VideoTypeDefinition()
            {
                Type = VideoType.HD720,
                Name = Administrator.Properties.Resources.LimitaionSize_HD720,
            },
            new VideoTypeDefinition()
            {
                Type = VideoType.WSVGA,
                Name = Administrator.Properties.Resources.LimitaionSize_WSVGA,
            },
            new VideoTypeDefinition()
            {
                Type = VideoType.WVGA,
                Name = Administrator.Properties.Resources.LimitaionSize_WVGA,
            },
            new VideoTypeDefinition()
            {
                Type = VideoType.CIF,
                Name = Administrator.Properties.Resources.LimitaionSize_CIF,
            }
        };

        /// <summary>
        /// Handlers receive the very LevelLimitations instance this control edits, not a snapshot.
        /// </summary>
        public event EventHandler<PerformanceConfigurationArgs> ValueChanged;
        /// <summary>
        /// Raised on every text change in the three text boxes, including the text writes Init
        /// makes, because this event is not gated by _initialization.
        /// </summary>
        public event EventHandler BeginEdit;

        protected virtual void OnBeginEdit()
        {
            var handler = BeginEdit;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnValueChanged()
        {
            // Init programmatically sets Checked, slider values and the combo selection, which
            // fire handlers; this gate keeps those writes from reporting a change.
            if (_initialization)
            {
                return;
            }

            var handler = ValueChanged;
            if (handler != null)
            {
                handler(this, new PerformanceConfigurationArgs() { Limitations = _current });
            }
        }

        /// <summary>
        /// Groups controls by limitation flag so that ApplyLimitationType can enable or disable
        /// them together. The CPU and bandwidth controls are not mapped and are never touched by
        /// it.
        /// </summary>
        public PerformanceConfiguration()
        {
            InitializeComponent();
            _controlsPerLimitation =
                new Dictionary<LimitaionType, List<WForm.Control>>
                {
                    {
                        LimitaionType.FPS, new List<WForm.Control>
                                           {
                                               elHostFPSSlider,
                                               tbFPS
                                           }
                    },
                    {LimitaionType.ImageSize, new List<WForm.Control>{cbVideoSize}},
                };

            InitVideoLimits();
            ApplyLimitationType();
        }

        /// <summary>
        /// Tested bitwise against each key in _controlsPerLimitation; a key whose bits do not
        /// overlap this value has its controls disabled.
        /// </summary>
        private const LimitaionType _limitaionType = LimitaionType.All;
        private LevelLimitations _current;

        /// <summary>
        /// Inclusive index range into _videoTypeNames that the combo selection is clamped to; Init
        /// resets it to 0..Count-1 before narrowing.
        /// </summary>
        private int _minVideoLimit;
        private int _maxVideoLimit;

        /// <summary>
        /// True only for the span of Init.
        /// </summary>
        private bool _initialization;

        private Dictionary<LimitaionType, List<WForm.Control>> _controlsPerLimitation;

        public System.Drawing.Color LevelColor
        {
            get { return panHorizLine.BackColor; }
            set
            {
                panHorizLine.BackColor = value;
                panLevelEnabled.BackColor = value;
            }
        }
        public int LevelNumber { get; set; }

        public string LevelName
        {
            get { return cbLevelEnabled.Text; }
            set { cbLevelEnabled.Text = value; }
        }

        public bool ThresholdsVisible
        {
            get { return panThresholds.Visible; }
            set
            {
                panThresholds.Visible = value;
                lcDescription.Visible = !value;
                // When thresholds are hidden, the description takes their place at a fixed
                // position.
                lcDescription.Location = new System.Drawing.Point(34, 50);
            }
        }
        #region Slider

        private Slider _cpuSlider;
        private Slider _fpsSlider;


        /// <summary>
        /// Created on first access, which in practice is Init. Creation also puts the slider into
        /// its host and wires the handler, so the handler is attached exactly once.
        /// </summary>
        private Slider CpuSlider
        {
            get
            {
                if (_cpuSlider == null)
                {
                    _cpuSlider = CreateSlider(0, 90);

                    elHostCPUSlider.Child = _cpuSlider;
                    _cpuSlider.ValueChanged += CPUSliderOnValueChanged;
                }
                return _cpuSlider;
            }
        }

        private Slider FpsSlider
        {
            get
            {
                if (_fpsSlider == null)
                {
                    // FPS range is 1..60; Init later narrows the usable part through
                    // SelectionStart/SelectionEnd.
                    _fpsSlider = CreateSlider(1, 60);

                    elHostFPSSlider.Child = _fpsSlider;
                    _fpsSlider.ValueChanged += FPSSliderOnValueChanged;
                }
                return _fpsSlider;
            }
        }

        /// <summary>
        /// Min/Max give the full scale. The selection range marks the allowed sub-range, which
        /// NormalizeSliderValue enforces. Snapping with a tick frequency of 1 keeps values whole,
        /// so the int casts in the handlers lose nothing.
        /// </summary>
        private Slider CreateSlider(int minValue, int maxvalue)
        {
            Slider slider = new Slider
            {
                Minimum = minValue,
                Maximum = maxvalue,
                IsSelectionRangeEnabled = true,
                IsSnapToTickEnabled = true,
                TickFrequency = 1,
            };
            // Once loaded, the window that hosts the slider is switched to software-only
            // rendering.
            slider.Loaded += delegate (object c, RoutedEventArgs e)
            {
                PresentationSource source = PresentationSource.FromVisual(slider);
                if (source != null)
                {
                    HwndTarget hwndTarget = source.CompositionTarget as HwndTarget;
                    if (hwndTarget != null)
                    {
                        hwndTarget.RenderMode = RenderMode.SoftwareOnly;
                    }
                }
            };
            return slider;
        }
        #endregion

        private int _minValueBandwidth;
        private int _maxValueBandwidth;

        /// <summary>
        /// Resets every range to its default, loads the current values, narrows the ranges by
        /// minValues and maxValues when given, then selects the clamped video size. Either bound
        /// may be null. A missing bound keeps its default: CPU 0..90, FPS 1..60, bandwidth
        /// 0.._maxValueBandwidth, video 0..last index.
        /// </summary>
        public void Init(LevelLimitations current, LevelLimitations minValues, LevelLimitations maxValues)
        {
            _initialization = true;

            // Must precede setting cbLevelEnabled.Checked, because that fires
            // cbLevelEnabled_CheckedChanged, which reads _current.
            _current = current;

            cbLevelEnabled.Checked = current.Enabled;

            // The combo starts with no selection; its handler ignores this because _initialization
            // is set.
            cbVideoSize.SelectedIndex = -1;
            CpuSlider.SelectionStart = 0;
            _minValueBandwidth = 0;
            FpsSlider.SelectionStart = 1;

            CpuSlider.SelectionEnd = 90;
            // Upper bandwidth bound used when maxValues is null or has no bandwidth.
            _maxValueBandwidth = 2097151;
            FpsSlider.SelectionEnd = 60;

            // The value is set against the default selection range, before the min/max narrowing
            // below, so an in-range stored value is not reverted by NormalizeSliderValue here.
            CpuSlider.Value = current.CPUThreshold;
            tbCPU.Text = current.CPUThreshold.ToString();
            tbBandwidth.Text = current.Bandwidth.HasValue ? current.Bandwidth.ToString() : string.Empty;
            FpsSlider.Value = current.FPS;
            tbFPS.Text = current.FPS.ToString();

            _minVideoLimit = 0;
            _maxVideoLimit = (_videoTypeNames.Count - 1);

            if (minValues != null)
            {
                CpuSlider.SelectionStart = minValues.CPUThreshold;
                // A lower bound without bandwidth counts as 0; an upper bound without it keeps
                // the full range.
                _minValueBandwidth = minValues.Bandwidth.HasValue ? minValues.Bandwidth.Value : 0;
                FpsSlider.SelectionStart = minValues.FPS;

                // A bound type that is not in the list leaves the default index unchanged.
                VideoTypeDefinition def = _videoTypeNames.Find(p => p.Type == minValues.VideoTypeLimit);
                if (def != null)
                {
                    _minVideoLimit = _videoTypeNames.IndexOf(def);
                }
            }
            if (maxValues != null)
            {
                CpuSlider.SelectionEnd = maxValues.CPUThreshold;
                _maxValueBandwidth = maxValues.Bandwidth.HasValue ? maxValues.Bandwidth.Value : _maxValueBandwidth;
                FpsSlider.SelectionEnd = maxValues.FPS;

                VideoTypeDefinition def = _videoTypeNames.Find(p => p.Type == maxValues.VideoTypeLimit);
                if (def != null)
                {
                    _maxVideoLimit = _videoTypeNames.IndexOf(def);
                }
            }

            VideoTypeDefinition defCurrent = _videoTypeNames.Find(p => p.Type == current.VideoTypeLimit);

            int indexCurrent = 0;

            if (defCurrent != null)
            {
                indexCurrent = _videoTypeNames.IndexOf(defCurrent);

                // Clamps into [min, max]. Example: the current type HD720 is index 2, and
                // minValues gives WSVGA at index 3, so the selection becomes 3.
                indexCurrent = indexCurrent < _minVideoLimit ? _minVideoLimit : (indexCurrent > _maxVideoLimit ? _maxVideoLimit : indexCurrent);
            }

            // Guards against a combo that holds fewer items than the list, which would make
            // SelectedIndex throw.
            if (indexCurrent < cbVideoSize.Items.Count)
            {
                cbVideoSize.SelectedIndex = indexCurrent;
            }

            InitDisablEnable();

            _initialization = false;
        }

        /// <summary>
        /// The panels follow the level's Enabled flag. This runs from Init and from the enable
        /// checkbox.
        /// </summary>
        public void InitDisablEnable()
        {
            panThresholds.Enabled = _current.Enabled;
            panLimitations.Enabled = _current.Enabled;
        }

        private void InitVideoLimits()
        {
            videoTypeDefinitionBindingSource.DataSource = _videoTypeNames;
        }

        private void ApplyLimitationType()
        {
            foreach (var e in _controlsPerLimitation)
            {
                bool enabled = (e.Key & _limitaionType) != 0;
                foreach (var control in e.Value)
                {
                    control.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Clamps the user's choice into the allowed index range before storing it. Example: the
        /// range is 1..5 and the user picks "no limit" at index 0, so the selection is forced to 1
        /// (HD1080). A SelectedIndex of -1 is also lifted to the minimum.
        /// </summary>
        private void cbVideoSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initialization)
            {
                return;
            }

            if (cbVideoSize.SelectedIndex < _minVideoLimit)
            {
                // Assigning SelectedIndex fires this handler again, now with an in-range index.
                cbVideoSize.SelectedIndex = _minVideoLimit;
            }
            else if (cbVideoSize.SelectedIndex > _maxVideoLimit)
            {
                cbVideoSize.SelectedIndex = _maxVideoLimit;
            }

            if (_current != null)
            {
                _current.VideoTypeLimit = _videoTypeNames[cbVideoSize.SelectedIndex].Type;
            }

            OnValueChanged();
        }

        private void PerformanceConfiguration_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Out-of-range moves are undone by NormalizeSliderValue; only accepted values reach
        /// _current, the text box and ValueChanged.
        /// </summary>
        private void CPUSliderOnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (NormalizeSliderValue(CpuSlider, e.NewValue, e.OldValue))
            {
                _current.CPUThreshold = (int)e.NewValue;
                tbCPU.Text = ((int)e.NewValue).ToString();
                OnValueChanged();
            }
        }

        /// <summary>
        /// Returns false and restores oldValue when newValue falls outside the selection range.
        /// Example: SelectionEnd is 50 and a drag reaches 55, so Value goes back to the previous
        /// value. Restoring Value raises the slider's ValueChanged again with the old value.
        /// </summary>
        private bool NormalizeSliderValue(Slider slider, double newValue, double oldValue)
        {
            bool normalized = true;
            if (newValue > slider.SelectionEnd)
            {
                slider.Value = oldValue;
                normalized = false;
            }
            else if (newValue < slider.SelectionStart)
            {
                slider.Value = oldValue;
                normalized = false;
            }
            return normalized;
        }

        private void FPSSliderOnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (NormalizeSliderValue(FpsSlider, e.NewValue, e.OldValue))
            {
                _current.FPS = (int)e.NewValue;
                tbFPS.Text = ((int)e.NewValue).ToString();
                OnValueChanged();
            }
        }

        /// <summary>
        /// Not gated by _initialization. When Init sets Checked, this writes back the same flag and
        /// the notification is suppressed inside OnValueChanged.
        /// </summary>
        private void cbLevelEnabled_CheckedChanged(object sender, EventArgs e)
        {
            _current.Enabled = cbLevelEnabled.Checked;
            InitDisablEnable();
            OnValueChanged();
        }

        private void tbCPU_TextChanged(object sender, EventArgs e)
        {
            OnBeginEdit();
        }

        private void tbBandwidth_TextChanged(object sender, EventArgs e)
        {
            OnBeginEdit();
        }

        private void tbFPS_TextChanged(object sender, EventArgs e)
        {
            OnBeginEdit();
        }

        /// <summary>
        /// Digits and control characters such as Backspace pass; everything else is swallowed.
        /// Pasted text is not filtered here, and the Validating handlers cover it.
        /// </summary>
        private void tbCPU_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!CheckIfKeyIsNumeric(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void tbBandwidth_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!CheckIfKeyIsNumeric(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void tbFPS_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!CheckIfKeyIsNumeric(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Char.IsDigit accepts any Unicode decimal digit, not only ASCII 0-9.
        /// </summary>
        private bool CheckIfKeyIsNumeric(char keyChar)
        {
            return (Char.IsControl(keyChar) || Char.IsDigit(keyChar));
        }

        /// <summary>
        /// Runs when focus leaves. Parsed values are clamped to the CPU slider's selection range,
        /// so with SelectionEnd 80 a typed 95 stores 80. The text box and slider are not updated
        /// here. Unparseable text, for example a number too large for int, restores the stored
        /// threshold.
        /// </summary>
        private void tbCPU_Validating(object sender, CancelEventArgs e)
        {
            int value;
            if (Int32.TryParse(tbCPU.Text, out value))
            {
                if (value > CpuSlider.SelectionEnd)
                {
                    value = (int)CpuSlider.SelectionEnd;
                }
                else if (value < CpuSlider.SelectionStart)
                {
                    value = (int)CpuSlider.SelectionStart;
                }
                _current.CPUThreshold = value;
                OnValueChanged();
            }
            else
            {
                tbCPU.Text = _current.CPUThreshold.ToString();
            }
        }

        /// <summary>
        /// Same clamping, against _minValueBandwidth/_maxValueBandwidth. Empty or whitespace-only
        /// text clears the bandwidth to null, which Init displays as an empty box. Other
        /// unparseable text restores the previous value.
        /// </summary>
        private void tbBandwidth_Validating(object sender, CancelEventArgs e)
        {
            int value;
            if (Int32.TryParse(tbBandwidth.Text, out value))
            {
                if (value > _maxValueBandwidth)
                {
                    value = _maxValueBandwidth;
                }
                else if (value < _minValueBandwidth)
                {
                    value = _minValueBandwidth;
                }
                _current.Bandwidth = value;
                OnValueChanged();
            }
            else
            {
                if (String.IsNullOrEmpty(tbBandwidth.Text.Trim()))
                {
                    _current.Bandwidth = null;
                }
                else
                {
                    tbBandwidth.Text = _current.Bandwidth.ToString();
                }
            }
        }

        /// <summary>
        /// Clamps to the FPS slider's selection range, by default 1..60. Text that does not parse
        /// falls back to the stored FPS.
        /// </summary>
        private void tbFPS_Validating(object sender, CancelEventArgs e)
        {
            int value;
            if (Int32.TryParse(tbFPS.Text, out value))
            {
                if (value > FpsSlider.SelectionEnd)
                {
                    value = (int)FpsSlider.SelectionEnd;
                }
                else if (value < FpsSlider.SelectionStart)
                {
                    value = (int)FpsSlider.SelectionStart;
                }
                _current.FPS = value;
                OnValueChanged();
            }
            else
            {
                tbFPS.Text = _current.FPS.ToString();
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private WForm.ComboBox cbVideoSize;
        private WForm.GroupBox gbThreshold;
        private WForm.Label label9;
        private WForm.BindingSource videoTypeDefinitionBindingSource;
        internal WForm.CheckBox cbLevelEnabled;
        private WForm.Panel panHorizLine;
        private System.Windows.Forms.Integration.ElementHost elHostFPSSlider;
        private WForm.Label lcApplyVideoLimits;
        private WForm.TextBox tbBandwidth;
        private WForm.Label lbDescription;
        internal WForm.Label lbBandwidthThreshold;
        private WForm.Label label7;
        private WForm.TextBox tbCPU;
        private System.Windows.Forms.Integration.ElementHost elHostCPUSlider;
        internal WForm.Label lcCpuThreshold;
        private WForm.Panel panLevelEnabled;
        private WForm.Panel panLimitations;
        private WForm.TextBox tbFPS;
        private WForm.Panel panThresholds;
        private WForm.Label lcDescription;
        internal WForm.Label lcMaxImageResolution;
        internal WForm.Label lcMaxFPS;

        /// <summary>
        /// Disposes the designer container, which owns the binding source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The combo shows each VideoTypeDefinition's Name and uses its Type as the value;
        /// InitVideoLimits later replaces the binding source's type placeholder with the real list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformanceConfiguration));
            this.cbVideoSize = new WForm.ComboBox();
            this.videoTypeDefinitionBindingSource = new WForm.BindingSource(this.components);
            this.gbThreshold = new WForm.GroupBox();
            this.lcDescription = new WForm.Label();
            this.panThresholds = new WForm.Panel();
            this.lcCpuThreshold = new WForm.Label();
            this.elHostCPUSlider = new System.Windows.Forms.Integration.ElementHost();
            this.tbBandwidth = new WForm.TextBox();
            this.label7 = new WForm.Label();
            this.lbDescription = new WForm.Label();
            this.tbCPU = new WForm.TextBox();
            this.lbBandwidthThreshold = new WForm.Label();
            this.label9 = new WForm.Label();
            this.panLimitations = new WForm.Panel();
            this.tbFPS = new WForm.TextBox();
            this.elHostFPSSlider = new System.Windows.Forms.Integration.ElementHost();
            this.lcApplyVideoLimits = new WForm.Label();
            this.panLevelEnabled = new WForm.Panel();
            this.cbLevelEnabled = new WForm.CheckBox();
            this.panHorizLine = new WForm.Panel();
            this.lcMaxImageResolution = new WForm.Label();
            this.lcMaxFPS = new WForm.Label();
            ((System.ComponentModel.ISupportInitialize)(this.videoTypeDefinitionBindingSource)).BeginInit();
            this.gbThreshold.SuspendLayout();
            this.panThresholds.SuspendLayout();
            this.panLimitations.SuspendLayout();
            this.panLevelEnabled.SuspendLayout();
            this.SuspendLayout();
            // 
            // lcMaxImageResolution
            // 
            resources.ApplyResources(this.lcMaxImageResolution, "lcMaxImageResolution");
            this.lcMaxImageResolution.Name = "lcMaxImageResolution";
            // 
            // lcMaxFPS
            // 
            resources.ApplyResources(this.lcMaxFPS, "lcMaxFPS");
            this.lcMaxFPS.Name = "lcMaxFPS";
            // 
            // cbVideoSize
            // 
            this.cbVideoSize.DataSource = this.videoTypeDefinitionBindingSource;
            this.cbVideoSize.DisplayMember = "Name";
            this.cbVideoSize.DropDownStyle = WForm.ComboBoxStyle.DropDownList;
            this.cbVideoSize.DropDownWidth = 120;
            this.cbVideoSize.FormattingEnabled = true;
            resources.ApplyResources(this.cbVideoSize, "cbVideoSize");
            this.cbVideoSize.Name = "cbVideoSize";
            this.cbVideoSize.ValueMember = "Type";
            this.cbVideoSize.SelectedIndexChanged += new System.EventHandler(this.cbVideoSize_SelectedIndexChanged);
            // 
            // videoTypeDefinitionBindingSource
            // 
            this.videoTypeDefinitionBindingSource.DataSource = typeof(VideoTypeDefinition);
            // 
            // gbThreshold
            // 
            this.gbThreshold.Controls.Add(this.lcDescription);
            this.gbThreshold.Controls.Add(this.panThresholds);
            this.gbThreshold.Controls.Add(this.panLimitations);
            this.gbThreshold.Controls.Add(this.panLevelEnabled);
            this.gbThreshold.Controls.Add(this.panHorizLine);
            resources.ApplyResources(this.gbThreshold, "gbThreshold");
            this.gbThreshold.Name = "gbThreshold";
            this.gbThreshold.TabStop = false;
            // 
            // lcDescription
            // 
            resources.ApplyResources(this.lcDescription, "lcDescription");
            this.lcDescription.Name = "lcDescription";
            // 
            // panThresholds
            // 
            this.panThresholds.Controls.Add(this.lcCpuThreshold);
            this.panThresholds.Controls.Add(this.elHostCPUSlider);
            this.panThresholds.Controls.Add(this.tbBandwidth);
            this.panThresholds.Controls.Add(this.label7);
            this.panThresholds.Controls.Add(this.lbDescription);
            this.panThresholds.Controls.Add(this.tbCPU);
            this.panThresholds.Controls.Add(this.lbBandwidthThreshold);
            this.panThresholds.Controls.Add(this.label9);
            resources.ApplyResources(this.panThresholds, "panThresholds");
            this.panThresholds.Name = "panThresholds";
            // 
            // lcCpuThreshold
            // 
            resources.ApplyResources(this.lcCpuThreshold, "lcCpuThreshold");
            this.lcCpuThreshold.Name = "lcCpuThreshold";
            // 
            // elHostCPUSlider
            // 
            resources.ApplyResources(this.elHostCPUSlider, "elHostCPUSlider");
            this.elHostCPUSlider.Name = "elHostCPUSlider";
            this.elHostCPUSlider.Child = null;
            // 
            // tbBandwidth
            // 
            resources.ApplyResources(this.tbBandwidth, "tbBandwidth");
            this.tbBandwidth.Name = "tbBandwidth";
            this.tbBandwidth.TextChanged += new System.EventHandler(this.tbBandwidth_TextChanged);
            this.tbBandwidth.KeyPress += new WForm.KeyPressEventHandler(this.tbBandwidth_KeyPress);
            this.tbBandwidth.Validating += new System.ComponentModel.CancelEventHandler(this.tbBandwidth_Validating);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lbDescription
            // 
            this.lbDescription.ForeColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.lbDescription, "lbDescription");
            this.lbDescription.Name = "lbDescription";
            // 
            // tbCPU
            // 
            resources.ApplyResources(this.tbCPU, "tbCPU");
            this.tbCPU.Name = "tbCPU";
            this.tbCPU.TextChanged += new System.EventHandler(this.tbCPU_TextChanged);
            this.tbCPU.KeyPress += new WForm.KeyPressEventHandler(this.tbCPU_KeyPress);
            this.tbCPU.Validating += new System.ComponentModel.CancelEventHandler(this.tbCPU_Validating);
            // 
            // lbBandwidthThreshold
            // 
            resources.ApplyResources(this.lbBandwidthThreshold, "lbBandwidthThreshold");
            this.lbBandwidthThreshold.Name = "lbBandwidthThreshold";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // panLimitations
            // 
            resources.ApplyResources(this.panLimitations, "panLimitations");
            this.panLimitations.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.panLimitations.Controls.Add(this.tbFPS);
            this.panLimitations.Controls.Add(this.elHostFPSSlider);
            this.panLimitations.Controls.Add(this.lcApplyVideoLimits);
            this.panLimitations.Controls.Add(this.lcMaxFPS);
            this.panLimitations.Controls.Add(this.cbVideoSize);
            this.panLimitations.Controls.Add(this.lcMaxImageResolution);
            this.panLimitations.Name = "panLimitations";
            // 
            // tbFPS
            // 
            resources.ApplyResources(this.tbFPS, "tbFPS");
            this.tbFPS.Name = "tbFPS";
            this.tbFPS.TextChanged += new System.EventHandler(this.tbFPS_TextChanged);
            this.tbFPS.KeyPress += new WForm.KeyPressEventHandler(this.tbFPS_KeyPress);
            this.tbFPS.Validating += new System.ComponentModel.CancelEventHandler(this.tbFPS_Validating);
            // 
            // elHostFPSSlider
            // 
            resources.ApplyResources(this.elHostFPSSlider, "elHostFPSSlider");
            this.elHostFPSSlider.Name = "elHostFPSSlider";
            this.elHostFPSSlider.Child = null;
            // 
            // lcApplyVideoLimits
            // 
            resources.ApplyResources(this.lcApplyVideoLimits, "lcApplyVideoLimits");
            this.lcApplyVideoLimits.Name = "lcApplyVideoLimits";
            // 
            // panLevelEnabled
            // 
            this.panLevelEnabled.BackColor = System.Drawing.SystemColors.Highlight;
            this.panLevelEnabled.Controls.Add(this.cbLevelEnabled);
            resources.ApplyResources(this.panLevelEnabled, "panLevelEnabled");
            this.panLevelEnabled.Name = "panLevelEnabled";
            // 
            // cbLevelEnabled
            // 
            resources.ApplyResources(this.cbLevelEnabled, "cbLevelEnabled");
            this.cbLevelEnabled.ForeColor = System.Drawing.Color.White;
            this.cbLevelEnabled.Name = "cbLevelEnabled";
            this.cbLevelEnabled.UseVisualStyleBackColor = true;
            this.cbLevelEnabled.CheckedChanged += new System.EventHandler(this.cbLevelEnabled_CheckedChanged);
            // 
            // panHorizLine
            // 
            resources.ApplyResources(this.panHorizLine, "panHorizLine");
            this.panHorizLine.BackColor = System.Drawing.SystemColors.Highlight;
            this.panHorizLine.Name = "panHorizLine";
            // 
            // PerformanceConfiguration
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = WForm.AutoScaleMode.Font;
            this.Controls.Add(this.gbThreshold);
            this.Name = "PerformanceConfiguration";
            this.Load += new System.EventHandler(this.PerformanceConfiguration_Load);
            ((System.ComponentModel.ISupportInitialize)(this.videoTypeDefinitionBindingSource)).EndInit();
            this.gbThreshold.ResumeLayout(false);
            this.gbThreshold.PerformLayout();
            this.panThresholds.ResumeLayout(false);
            this.panThresholds.PerformLayout();
            this.panLimitations.ResumeLayout(false);
            this.panLimitations.PerformLayout();
            this.panLevelEnabled.ResumeLayout(false);
            this.panLevelEnabled.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// Carries the edited LevelLimitations instance itself to ValueChanged handlers.
    /// </summary>
    public class PerformanceConfigurationArgs : EventArgs
    {
        public LevelLimitations Limitations { get; set; }
    }

    /// <summary>
    /// Pairs a video type with the localized text shown for it in the size combo.
    /// </summary>
    public class VideoTypeDefinition
    {
        public VideoType Type { get; set; }
        public string Name { get; set; }
    }
}
