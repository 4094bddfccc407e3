/*
 * Gathers new values for password-type access control properties in a popup and writes them back
 * into a caller-supplied property list. On load, one password control, wrapped in a holder, is
 * added to the stack panel for each definition whose ValueType is "PasswordStringType". Enter
 * validates every control, then copies each entered value into the properties with a matching key.
 * Cancel leaves those properties untouched. PasswordsUpdated tells the caller which happened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.UI.Helpers;
using VideoOS.AccessControl.Plugin.UI.Properties.PropertyControls;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Data;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.AccessControl.Plugin.UI.Properties
{
    /// <summary>
    /// Interaction logic for PasswordsPopupWindow.xaml
    /// </summary>
    public partial class PasswordsPopupWindow
    {
        private IEnumerable<AccessControlPropertyDefinition> _propertyDefinitions;
        /// <summary>
        /// Property objects owned by the caller. Enter sets their Value in place, so the caller
        /// sees the new passwords through its own references.
        /// </summary>
        private IEnumerable<Platform.Data.Property> _emptyPasswordPropertyValues;
        /// <summary>
        /// Pixels added to the window height for each password control, so that, for example, two
        /// password definitions make the window 60 pixels taller.
        /// </summary>
        private const int HeightToIncreaseWhenAddingPasswordControls = 30;
        /// <summary>
        /// True only after a successful Enter; Cancel and closing the window any other way leave it
        /// false.
        /// </summary>
        public bool PasswordsUpdated { get; private set; }

        public PasswordsPopupWindow([NotNull]IEnumerable<AccessControlPropertyDefinition> propertyDefinitions, [NotNull] IEnumerable<Platform.Data.Property> emptyPasswordPropertyValues)
        {
            propertyDefinitions.NullCheck(nameof(propertyDefinitions));
            emptyPasswordPropertyValues.NullCheck(nameof(emptyPasswordPropertyValues));

            _propertyDefinitions = propertyDefinitions;
            _emptyPasswordPropertyValues = emptyPasswordPropertyValues;
            InitializeComponent();
        }

        /// <summary>
        /// Removes the icon from the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        protected void OnSourceInitialized(object sender, EventArgs eventArgs)
        {
            this.RemoveIcon();
        }

        private void ClearUiControls()
        {
            _propertiesStackPanel.Children.Clear();
            _errorTextBlock.Text = string.Empty;
        }

        private void PopulateUiControls()
        {
            foreach (var accessControlPropertyDefinition in _propertyDefinitions)
            {
                var passwordControl = CreatePasswordControl(accessControlPropertyDefinition);

                if (passwordControl != null)
                {
                    passwordControl.Init(accessControlPropertyDefinition, string.Empty);
                    BuildPropertyHolderUserControl(passwordControl);
                }
            }
        }

        /// <summary>
        /// Returns null for any non-password ValueType, which PopulateUiControls skips. Creating a
        /// control also grows the window by one row.
        /// </summary>
        [CanBeNull]
        private IPropertyUserControl CreatePasswordControl([NotNull] AccessControlPropertyDefinition accessControlPropertyDefinition)
        {
            accessControlPropertyDefinition.NullCheck(nameof(accessControlPropertyDefinition));
            IPropertyUserControl passwordControl = null;

            if (accessControlPropertyDefinition.ValueType == "PasswordStringType")
            {
                passwordControl = new PasswordStringPropertyUserControl();
                Height += HeightToIncreaseWhenAddingPasswordControls;
            }

            return passwordControl;
        }

        private void BuildPropertyHolderUserControl([NotNull] IPropertyUserControl passwordControl)
        {
            passwordControl.NullCheck(nameof(passwordControl));

            var newPropertyHolder = new PropertyHolderUserControl();
            newPropertyHolder.PropertyUserControl = passwordControl;
            newPropertyHolder.Margin = new Thickness(0, 0, 0, 5);
            _propertiesStackPanel.Children.Add(newPropertyHolder);
        }

        /// <summary>
        /// Stops at the first control that fails, so errorString holds only that control's message.
        /// On success it holds whatever the last control's Validate wrote, or empty when the panel
        /// has no controls.
        /// </summary>
        public bool Validate(out string errorString)
        {
            errorString = string.Empty;

            // The cast holds because BuildPropertyHolderUserControl adds only
            // PropertyHolderUserControl instances to this panel.
            foreach (PropertyHolderUserControl propertyHolder in _propertiesStackPanel.Children)
            {
                if (!propertyHolder.PropertyUserControl.Validate(out errorString))
                    return false;
            }

            return true;
        }

        private void PasswordsPopupWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            ClearUiControls();
            PopulateUiControls();
        }

        private void EnterButton_OnClick(object sender, RoutedEventArgs e)
        {
            var errorString = string.Empty;
            // On failure the window stays open with the message shown, and no property is changed.
            if (!Validate(out errorString))
            {
                _errorTextBlock.Text = errorString;
                return;
            }

            foreach (PropertyHolderUserControl propertyHolder in _propertiesStackPanel.Children)
            {
                // Every property whose Key matches this control's definition key gets the entered
                // value, including duplicates. Properties with no matching control keep their old
                // value.
                _emptyPasswordPropertyValues.Where(emptyPass => emptyPass.Key == propertyHolder.PropertyUserControl.AccessControlPropertyDefinition.Key).ForEach(x => x.Value = propertyHolder.PropertyUserControl.Value);
            }

            PasswordsUpdated = true;
            Close();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            PasswordsUpdated = false;
            Close();
        }
    }
}
