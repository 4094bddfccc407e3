/*
 * Binds the general settings of a UFilterConfig to this tab's controls, in both directions.
 * FillContent copies a config into the controls, and ClearContent does the same from a newly
 * constructed config. UpdateItem writes the controls back into a config. The nine class
 * sensitivity combos and the stopped-object checkboxes use one fixed index order in every method:
 * person, bike, motorbike, car, truck, bus, boat, train, airplane. Event handlers keep related
 * controls consistent: a class at OFF disables its checkbox, the forwarding mode shows or hides
 * the duration, and the minimum and maximum size inputs limit each other.
 */
using System;
using UFilter.Properties;
using UFilterCommon;

namespace UFilter.Admin
{
    public partial class UFilterUserControl : AbstractUFilterUserControl
    {
        public UFilterUserControl()
        {
            // Creates the controls and wires their change events, so the value assignments in
            // FillContent and ClearContent raise the same handlers as user edits.
            InitializeComponent();
        }

        /// <summary>
        /// Wraps the name text box; UpdateItem stores this text as config.Name.
        /// </summary>
        internal string DisplayName
        {
            get => _nameTextBox.Text;
            set => _nameTextBox.Text = value;
        }

        public override string TabDisplayName => "General";
        public override System.Drawing.Image Image => Resources.GeneralSettingsIcon;

        internal override void FillContent(UFilterConfig config)
        {
            _nameTextBox.Text = config.Name;
            _hostNameTextBox.Text = config.HostName;

            // Each enum value is used directly as the combo index. Sensitivity must therefore
            // follow the item order OFF, Very low, Low, Medium, High, Very high, with OFF at 0,
            // and a value of 6 or more makes the SelectedIndex setter throw. Sensitivities needs
            // at least nine entries.
            _personSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[0];
            _bikeSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[1];
            _motorbikeSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[2];
            _carSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[3];
            _truckSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[4];
            _busSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[5];
            _boatSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[6];
            _trainSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[7];
            _airplaneSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[8];

            // These are set after the combos because each combo change runs
            // _changeExcludedMotionVisibility, which unchecks the box of any class at OFF. With
            // this order, the stored flags are what remain.
            _excludeStoppedPersonCheckBox.Checked = config.ExcludeStoppedObjects[0];
            _excludeStoppedBikeCheckBox.Checked  = config.ExcludeStoppedObjects[1];
            _excludeStoppedMotorbikeCheckBox.Checked = config.ExcludeStoppedObjects[2];
            _excludeStoppedCarCheckBox.Checked  = config.ExcludeStoppedObjects[3];
            _excludeStoppedTruckCheckBox.Checked  = config.ExcludeStoppedObjects[4];
            _excludeStoppedBusCheckBox.Checked  = config.ExcludeStoppedObjects[5];
            _excludeStoppedBoatCheckBox.Checked  = config.ExcludeStoppedObjects[6];
            _excludeStoppedTrainCheckBox.Checked  = config.ExcludeStoppedObjects[7];
            _excludeStoppedAirplaneCheckBox.Checked  = config.ExcludeStoppedObjects[8];

            // The mode handler, which shows or hides the duration input, runs only when this index
            // actually changes.
            _sendingModeCombobox.SelectedIndex = (int)config.ForwardType;
            // Each value must lie inside its input's designer range, or the NumericUpDown setter
            // throws: cooldown 0 to 600, overload cooldown 1 to 600, duration 1 to 3600, frame
            // rate 1 to 10, timeout 1 to 60.
            _coolDownInput.Value = config.CooldownInSec;
            _overloadCooldown.Value = config.OverloadCooldownInSec;
            _durationOnce.Value = config.OnceModeDurationInSec;
            _frameRateInput.Value = config.FrameRate;
            _timeoutInput.Value = config.TimeoutInSec;

            // Limits are set before values so that neither Value assignment falls outside its
            // range. For example, MinSize 20 and MaxSize 300 give the minimum input a ceiling of
            // 300 and the maximum input a floor of 20, and then both values fit.
            _minSizeInput.Minimum = UFilterConfig.MinMinSize;
            _minSizeInput.Maximum = config.MaxSize;
            _maxSizeInput.Minimum = config.MinSize;
            _maxSizeInput.Maximum = UFilterConfig.MaxMaxSize;
            _minSizeInput.Value = config.MinSize;
            _maxSizeInput.Value = config.MaxSize;
        }

        internal override void UpdateItem(UFilterConfig config)
        {
            config.Name = DisplayName;
            config.HostName = _hostNameTextBox.Text;

            // Builds a new array in the same class order that FillContent reads, casting each
            // combo index straight back to the enum.
            config.Sensitivities = new[]
            {
                (Sensitivity)_personSensitivityComboBox.SelectedIndex,
                (Sensitivity)_bikeSensitivityComboBox.SelectedIndex,
                (Sensitivity)_motorbikeSensitivityComboBox.SelectedIndex,
                (Sensitivity)_carSensitivityComboBox.SelectedIndex,
                (Sensitivity)_truckSensitivityComboBox.SelectedIndex,
                (Sensitivity)_busSensitivityComboBox.SelectedIndex,
                (Sensitivity)_boatSensitivityComboBox.SelectedIndex,
                (Sensitivity)_trainSensitivityComboBox.SelectedIndex,
                (Sensitivity)_airplaneSensitivityComboBox.SelectedIndex
            };


            config.ExcludeStoppedObjects = new[]
            {
                _excludeStoppedPersonCheckBox.Checked,
                _excludeStoppedBikeCheckBox.Checked,
                _excludeStoppedMotorbikeCheckBox.Checked,

                _excludeStoppedCarCheckBox.Checked,
                _excludeStoppedTruckCheckBox.Checked, 
                _excludeStoppedBusCheckBox.Checked,

                _excludeStoppedBoatCheckBox.Checked, 
                _excludeStoppedTrainCheckBox.Checked,
                _excludeStoppedAirplaneCheckBox.Checked
            };

            // The combo index is cast straight to ForwardType, so the item order "once",
            // "Start-Stop event" must match the values tested in
            // _changeForwardTypeParamVisibility.
            config.ForwardType = (ForwardType) _sendingModeCombobox.SelectedIndex;
            // The duration is stored even when UNTIL_STOPPED hides its input.
            config.OnceModeDurationInSec = (uint)_durationOnce.Value;
            // These decimal-to-integer casts cannot go negative, because every input here has a
            // minimum of zero or more.
            config.CooldownInSec = (uint)_coolDownInput.Value;
            config.FrameRate = (int)_frameRateInput.Value;
            config.TimeoutInSec = (uint) _timeoutInput.Value;
            config.OverloadCooldownInSec = (uint) _overloadCooldown.Value;

            // The size handlers keep the minimum input's ceiling at the maximum's value and the
            // reverse, which holds MinSize at or below MaxSize.
            config.MinSize = (uint) _minSizeInput.Value;
            config.MaxSize = (uint) _maxSizeInput.Value;

            // Re-syncs the duration input's visibility with the selected mode after the values are
            // written.
            _changeForwardTypeParamVisibility();
        }

        internal override void ClearContent()
        {
            // A new config supplies the defaults, so the reset follows the same index and range
            // rules as FillContent, and each default must fit its input's range.
            var config = new UFilterConfig();

            _nameTextBox.Text = config.Name;
            _hostNameTextBox.Text = config.HostName;

            _durationOnce.Value = config.OnceModeDurationInSec;

            _personSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[0];
            _bikeSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[1];
            _motorbikeSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[2];
            _carSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[3];
            _truckSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[4];
            _busSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[5];
            _boatSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[6];
            _trainSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[7];
            _airplaneSensitivityComboBox.SelectedIndex = (int)config.Sensitivities[8];

            _excludeStoppedPersonCheckBox.Checked = config.ExcludeStoppedObjects[0];
            _excludeStoppedBikeCheckBox.Checked = config.ExcludeStoppedObjects[1];
            _excludeStoppedMotorbikeCheckBox.Checked = config.ExcludeStoppedObjects[2];
            _excludeStoppedCarCheckBox.Checked = config.ExcludeStoppedObjects[3];
            _excludeStoppedTruckCheckBox.Checked = config.ExcludeStoppedObjects[4];
            _excludeStoppedBusCheckBox.Checked = config.ExcludeStoppedObjects[5];
            _excludeStoppedBoatCheckBox.Checked = config.ExcludeStoppedObjects[6];
            _excludeStoppedTrainCheckBox.Checked = config.ExcludeStoppedObjects[7];
            _excludeStoppedAirplaneCheckBox.Checked = config.ExcludeStoppedObjects[8];

            _sendingModeCombobox.SelectedIndex = (int)config.ForwardType;

            _frameRateInput.Value = config.FrameRate;
            _timeoutInput.Value = config.TimeoutInSec;
            
            _coolDownInput.Value = config.CooldownInSec;
            _overloadCooldown.Value = config.OverloadCooldownInSec;
            
            // Limits are set before values, in the same order as FillContent and for the same
            // reason.
            _minSizeInput.Minimum = UFilterConfig.MinMinSize;
            _minSizeInput.Maximum = config.MaxSize;
            _maxSizeInput.Minimum = config.MinSize;
            _maxSizeInput.Maximum = UFilterConfig.MaxMaxSize;
            _minSizeInput.Value = config.MinSize;
            _maxSizeInput.Value = config.MaxSize;
        }

        /// <summary>
        /// Reports the edit first, then shows the duration input only when ONCE is selected.
        /// </summary>
        private void _sendingModeCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnUserChange(sender, e);
            _changeForwardTypeParamVisibility();
        }

        /// <summary>
        /// Only ONCE uses a duration. Any other index, including -1, throws.
        /// </summary>
        private void _changeForwardTypeParamVisibility()
        {
            // Casting the raw index sends any index that has no matching ForwardType member to the
            // default branch.
            switch ((ForwardType)_sendingModeCombobox.SelectedIndex)
            {
                case ForwardType.ONCE:
                    _sampleCountLabel.Show();
                    _durationOnce.Show();
                    break;
                case ForwardType.UNTIL_STOPPED:
                    _sampleCountLabel.Hide();
                    _durationOnce.Hide();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Runs when any of the nine combos changes and recomputes every class, not only the
        /// sender. Index 0 is OFF, which disables and unchecks that class's checkbox, and the
        /// uncheck raises its CheckedChanged. Example: setting car to OFF clears and greys its box,
        /// and choosing Low again enables the box but leaves it unchecked.
        /// </summary>
        private void _changeExcludedMotionVisibility(object sender, EventArgs e)
        {
            OnUserChange(sender, e);

            _excludeStoppedPersonCheckBox.Enabled = _personSensitivityComboBox.SelectedIndex != 0;
            if (_personSensitivityComboBox.SelectedIndex == 0)
                _excludeStoppedPersonCheckBox.Checked = false;

            _excludeStoppedBikeCheckBox.Enabled = _bikeSensitivityComboBox.SelectedIndex != 0;
            if (_bikeSensitivityComboBox.SelectedIndex == 0)
                _excludeStoppedBikeCheckBox.Checked = false;

            _excludeStoppedMotorbikeCheckBox.Enabled = _motorbikeSensitivityComboBox.SelectedIndex != 0;
            if (_motorbikeSensitivityComboBox.SelectedIndex == 0)
                _excludeStoppedMotorbikeCheckBox.Checked = false;

            _excludeStoppedCarCheckBox.Enabled = _carSensitivityComboBox.SelectedIndex != 0;
            if (_carSensitivityComboBox.SelectedIndex == 0)
                _excludeStoppedCarCheckBox.Checked = false;

            _excludeStoppedTruckCheckBox.Enabled = _truckSensitivityComboBox.SelectedIndex != 0;
            if (_truckSensitivityComboBox.SelectedIndex == 0)
                _excludeStoppedTruckCheckBox.Checked = false;

            _excludeStoppedBusCheckBox.Enabled = _busSensitivityComboBox.SelectedIndex != 0;
            if (_busSensitivityComboBox.SelectedIndex == 0)
                _excludeStoppedBusCheckBox.Checked = false;

            _excludeStoppedBoatCheckBox.Enabled = _boatSensitivityComboBox.SelectedIndex != 0;
            if (_boatSensitivityComboBox.SelectedIndex == 0)
                _excludeStoppedBoatCheckBox.Checked = false;

            _excludeStoppedTrainCheckBox.Enabled = _trainSensitivityComboBox.SelectedIndex != 0;
            if (_trainSensitivityComboBox.SelectedIndex == 0)
                _excludeStoppedTrainCheckBox.Checked = false;

            _excludeStoppedAirplaneCheckBox.Enabled = _airplaneSensitivityComboBox.SelectedIndex != 0;
            if (_airplaneSensitivityComboBox.SelectedIndex == 0)
                _excludeStoppedAirplaneCheckBox.Checked = false;
        }

        /// <summary>
        /// Raising the minimum lifts the maximum input's floor; for example, a minimum of 50 keeps
        /// the maximum from going below 50.
        /// </summary>
        private void minSizeInput_ValueChanged(object sender, EventArgs e)
        {
            OnUserChange(sender, e);
            _maxSizeInput.Minimum = _minSizeInput.Value;
        }

        /// <summary>
        /// Lowering the maximum lowers the minimum input's ceiling; for example, a maximum of 200
        /// caps the minimum at 200.
        /// </summary>
        private void maxSizeInput_ValueChanged(object sender, EventArgs e)
        {
            OnUserChange(sender, e);
            _minSizeInput.Maximum = _maxSizeInput.Value;
        }
    }
}
