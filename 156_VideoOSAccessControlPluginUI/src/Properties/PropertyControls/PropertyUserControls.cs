/*
 * Provides one WPF editor per property value type, all built on a common base. The base Init
 * stores the definition, sets the tooltip and then hands the stored text to the subclass's
 * SetValue, so SetValue can rely on the definition being set. Each subclass turns its control back
 * into a string through Value and raises ValueChanged when the user edits it. Length and range
 * limits are read from the definition's value type properties as invariant-culture integers, and a
 * limit that is missing or unparsable leaves that bound open.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.AccessControl.Plugin.UI.Properties.PropertyControls
{
    /// <summary>
    /// The editors of the property value types (AccessControlValueTypes). The limits a plug-in
    /// gives come as the definition's value type properties (AccessControlValueTypeProperties).
    /// </summary>
    public abstract class PropertyUserControlBase : UserControl, IPropertyUserControl
    {
        public AccessControlPropertyDefinition AccessControlPropertyDefinition { get; private set; }

        public abstract string Value { get; }

        public event EventHandler ValueChanged;

        public void Init(AccessControlPropertyDefinition accessControlPropertyDefinition, string value)
        {
            AccessControlPropertyDefinition = accessControlPropertyDefinition;
            // An empty tooltip becomes null so that no blank tooltip appears.
            ToolTip = string.IsNullOrEmpty(accessControlPropertyDefinition.ToolTip) ? null : accessControlPropertyDefinition.ToolTip;
            // Null is passed on as an empty string, so SetValue never receives null.
            SetValue(value ?? string.Empty);
        }

        public abstract bool Validate(out string errorString);

        protected abstract void SetValue(string value);

        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The integer limit of the given key, or the fallback when the plug-in gives none.
        /// </summary>
        protected int GetLimit(string key, int fallback)
        {
            // The first matching key is used. Null ValueTypeProperties or no matching key gives
            // null text, which fails to parse.
            string text = AccessControlPropertyDefinition.ValueTypeProperties?.FirstOrDefault(property => property.Key == key)?.Value;
            // A value such as "12" or "-5" parses, while "1,000" does not and gives the fallback
            // instead.
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int limit) ? limit : fallback;
        }

        protected bool ValidateLength(string text, string minKey, string maxKey, out string errorString)
        {
            int min = GetLimit(minKey, 0);
            int max = GetLimit(maxKey, int.MaxValue);
            // Null text counts as length zero, so a minimum of 1 rejects it.
            int length = text == null ? 0 : text.Length;
            // Both ends are inclusive: with min 3 and max 8, "abc" and "abcdefgh" pass and "ab"
            // fails.
            if (length < min || length > max)
            {
                errorString = string.Format(CultureInfo.CurrentCulture, "{0}: the length must be between {1} and {2} characters.", AccessControlPropertyDefinition.DisplayName, min, max);
                return false;
            }
            errorString = string.Empty;
            return true;
        }
    }

    public class StringPropertyUserControl : PropertyUserControlBase
    {
        private readonly TextBox _textBox = new TextBox();

        public StringPropertyUserControl()
        {
            _textBox.TextChanged += (sender, e) => OnValueChanged();
            Content = _textBox;
        }

        public override string Value { get { return _textBox.Text; } }

        protected override void SetValue(string value)
        {
            _textBox.Text = value;
        }

        public override bool Validate(out string errorString)
        {
            return ValidateLength(_textBox.Text, AccessControlValueTypeProperties.StringTypeMinLength, AccessControlValueTypeProperties.StringTypeMaxLength, out errorString);
        }
    }

    /// <summary>
    /// A password is never shown. A stored password stays as it is until the user presses the
    /// change button and types a new one.
    /// </summary>
    public class PasswordStringPropertyUserControl : PropertyUserControlBase
    {
        private readonly PasswordBox _passwordBox = new PasswordBox();
        private readonly Button _changePasswordButton = new Button { Content = StringResources.PasswordStringPropertyUserControl_ChangePasswordButtonContent, Margin = new Thickness(5, 0, 0, 0) };
        /// <summary>
        /// Value returns _storedValue until the first PasswordChanged sets _changed.
        /// </summary>
        private string _storedValue;
        private bool _changed;

        public PasswordStringPropertyUserControl()
        {
            // Any edit, even typing and then deleting everything, marks the value as changed, and
            // from then on Value returns the box's text, which may be empty.
            _passwordBox.PasswordChanged += (sender, e) => { _changed = true; OnValueChanged(); };
            _changePasswordButton.Click += (sender, e) =>
            {
                // Enabling the box only allows typing. The stored value is still returned until
                // the box's content changes.
                _passwordBox.IsEnabled = true;
                _passwordBox.Focus();
            };
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(_changePasswordButton, Dock.Right);
            panel.Children.Add(_changePasswordButton);
            panel.Children.Add(_passwordBox);
            Content = panel;
        }

        public override string Value { get { return _changed ? _passwordBox.Password : _storedValue; } }

        protected override void SetValue(string value)
        {
            _storedValue = value;
            bool hasStoredValue = !string.IsNullOrEmpty(value);
            // With no stored password the box is open for typing and the change button is hidden.
            // With a stored password the box stays locked until the button is pressed.
            _passwordBox.IsEnabled = !hasStoredValue;
            _changePasswordButton.Visibility = hasStoredValue ? Visibility.Visible : Visibility.Collapsed;
            // Reset so that a reload returns the stored value again.
            _changed = false;
        }

        public override bool Validate(out string errorString)
        {
            // An untouched stored password is accepted without being checked against the length
            // limits.
            if (!_changed && !string.IsNullOrEmpty(_storedValue))
            {
                errorString = string.Empty;
                return true;
            }
            return ValidateLength(_passwordBox.Password, AccessControlValueTypeProperties.PasswordStringTypeMinLength, AccessControlValueTypeProperties.PasswordStringTypeMaxLength, out errorString);
        }
    }

    public class BoolPropertyUserControl : PropertyUserControlBase
    {
        private readonly CheckBox _checkBox = new CheckBox { VerticalAlignment = VerticalAlignment.Center };

        public BoolPropertyUserControl()
        {
            _checkBox.Checked += (sender, e) => OnValueChanged();
            _checkBox.Unchecked += (sender, e) => OnValueChanged();
            Content = _checkBox;
        }

        /// <summary>
        /// An indeterminate checkbox counts as false. The text is bool.ToString, which is "True" or
        /// "False".
        /// </summary>
        public override string Value { get { return _checkBox.IsChecked.GetValueOrDefault().ToString(); } }

        protected override void SetValue(string value)
        {
            // bool.TryParse ignores case, so "true" and "TRUE" both check the box, and anything
            // unparsable leaves it unchecked.
            _checkBox.IsChecked = bool.TryParse(value, out bool isChecked) && isChecked;
        }

        public override bool Validate(out string errorString)
        {
            errorString = string.Empty;
            return true;
        }
    }

    public class IntPropertyUserControl : PropertyUserControlBase
    {
        private readonly TextBox _textBox = new TextBox();

        public IntPropertyUserControl()
        {
            _textBox.TextChanged += (sender, e) => OnValueChanged();
            Content = _textBox;
        }

        /// <summary>
        /// Trimmed so that spaces around a number are neither stored nor rejected.
        /// </summary>
        public override string Value { get { return _textBox.Text.Trim(); } }

        protected override void SetValue(string value)
        {
            _textBox.Text = value;
        }

        public override bool Validate(out string errorString)
        {
            int min = GetLimit(AccessControlValueTypeProperties.IntTypeMinValue, int.MinValue);
            int max = GetLimit(AccessControlValueTypeProperties.IntTypeMaxValue, int.MaxValue);
            // Empty text fails to parse, so a value is required. With min 1 and max 100, "0" and
            // "150" fail and "42" passes.
            if (!int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) || number < min || number > max)
            {
                errorString = string.Format(CultureInfo.CurrentCulture, "{0}: the value must be a whole number between {1} and {2}.", AccessControlPropertyDefinition.DisplayName, min, max);
                return false;
            }
            errorString = string.Empty;
            return true;
        }
    }

    /// <summary>
    /// The choices are the value type properties whose keys begin with
    /// EnumTypeValueDisplayNamePrefix_: the rest of the key is the stored value, the property's
    /// value its display name.
    /// </summary>
    public class EnumPropertyUserControl : PropertyUserControlBase
    {
        private readonly ComboBox _comboBox = new ComboBox();

        public EnumPropertyUserControl()
        {
            _comboBox.SelectionChanged += (sender, e) => OnValueChanged();
            Content = _comboBox;
        }

        public override string Value
        {
            // The stored value is the item's Tag, which is the key suffix. With no selection the
            // value is an empty string.
            get { return (_comboBox.SelectedItem as ComboBoxItem)?.Tag as string ?? string.Empty; }
        }

        protected override void SetValue(string value)
        {
            // The choices are rebuilt from the definition on every SetValue.
            _comboBox.Items.Clear();
            string prefix = AccessControlValueTypeProperties.EnumTypeValueDisplayNamePrefix;
            foreach (VideoOS.Platform.Data.Property choice in (AccessControlPropertyDefinition.ValueTypeProperties ?? new VideoOS.Platform.Data.Property[0])
                .Where(property => property.Key != null && property.Key.StartsWith(prefix, StringComparison.Ordinal)))
            {
                // A key made of the prefix followed by "Fast", with the value "Fast mode", becomes
                // an item that shows "Fast mode" and stores "Fast".
                ComboBoxItem item = new ComboBoxItem { Content = choice.Value, Tag = choice.Key.Substring(prefix.Length) };
                _comboBox.Items.Add(item);
                // The comparison is ordinal. A stored value that matches no choice leaves nothing
                // selected, which Validate then refuses.
                if ((string)item.Tag == value)
                {
                    _comboBox.SelectedItem = item;
                }
            }
        }

        public override bool Validate(out string errorString)
        {
            if (_comboBox.SelectedItem == null)
            {
                errorString = StringResources.InvalidEnumValue;
                return false;
            }
            errorString = string.Empty;
            return true;
        }
    }
}
