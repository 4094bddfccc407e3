/*
 * Builds DataGridView cells for client profile settings from a ClientProfileControlSpecification
 * and a current string value. Combo boxes are filled either from the specification's Elements or
 * from a combo plugin. Button, text box and text-box-button cells get plugin objects created by
 * class name from the specification's assembly file. Plugin loading goes through CreateInstance,
 * which resolves the assembly path and returns an ObjectHandle; callers unwrap it and cast it to
 * the expected plugin interface. Every method that takes a specification throws
 * ArgumentNullException when it is null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Remoting;

using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Helper class for the control specification
    /// </summary>
    public static class ClientProfileSettingControlHelper
    {
        /// <summary>
        /// Create a new checkbox
        /// </summary>
        /// <param name="value">Is the checkbox checked or unchecked</param>
        public static DataGridViewCheckBoxCell CreateCheckBox(bool value)
        {
            return new DataGridViewCheckBoxCell { Value = value };
        }

        /// <summary>
        /// Create a new comboBox from the specification
        /// </summary>
        public static DataGridViewComboSettingCell CreateGenericComboBox(ClientProfileControlSpecification controlSpecification, string value)
        {
            if (controlSpecification == null)
            {
                throw new ArgumentNullException("controlSpecification");
            }

            var comboBoxItemList = new List<ComboBoxItem>();
            ComboBoxItem comboBoxItemValue = null;
            foreach (var comboBoxValue in controlSpecification.Elements)
            {
                var comboBoxItem = new ComboBoxItem(comboBoxValue.LocalizedName, comboBoxValue.ID);
                comboBoxItemList.Add(comboBoxItem);

                // If several elements share the same ID, the last match wins. If none matches,
                // comboBoxItemValue stays null and the cell is created with no selection.
                if (comboBoxValue.ID == value)
                {
                    comboBoxItemValue = comboBoxItem;
                }
            }

            var cell = DataGridCellHelper.CreateSettingComboBox(comboBoxItemList);
            cell.Value = comboBoxItemValue;
            // The Tag is copied from the selected item, or set to null when nothing matched, which
            // avoids dereferencing a null item.
            cell.Tag = comboBoxItemValue != null ? comboBoxItemValue.Tag : null;
            return cell;
        }

        /// <summary>
        /// Create a new button from the specification
        /// </summary>
        public static DataGridViewButtonSettingCell CreateGenericButton(ClientProfileControlSpecification controlSpecification, string value)
        {
            if (controlSpecification == null)
            {
                throw new ArgumentNullException("controlSpecification");
            }

            // The `as` cast gives null when the created object does not implement
            // IClientProfileButtonPlugin. In that case the cell is built with a null plugin.
            var plugin = CreateInstance(controlSpecification.AssemblyFileName, controlSpecification.ButtonPluginClassName).Unwrap() as IClientProfileButtonPlugin;
            return new DataGridViewButtonSettingCell(controlSpecification.ReportDisplayValueAsPicture, plugin) { SettingValue = value };
        }

        /// <summary>
        /// Create a new textBox from the specification
        /// </summary>
        public static DataGridViewTextBoxSettingCell CreateGenericTextBox(ClientProfileControlSpecification controlSpecification, string value)
        {
            if (controlSpecification == null)
            {
                throw new ArgumentNullException("controlSpecification");
            }

            // The validation plugin is optional. It is only loaded when a class name is given;
            // otherwise the cell gets a null validator.
            if (!String.IsNullOrEmpty(controlSpecification.ValidationPluginClassName))
            {
                var validPlugin = CreateInstance(controlSpecification.AssemblyFileName, controlSpecification.ValidationPluginClassName).Unwrap() as IClientProfileValidatePlugin;
                return new DataGridViewTextBoxSettingCell(value, validPlugin) { Value = value };
            }
            return new DataGridViewTextBoxSettingCell(value, null) { Value = value };
        }

        /// <summary>
        /// Create a new comboBox from the specification
        /// </summary>
        public static DataGridViewComboSettingCell CreateGenericCustomComboBox(ClientProfileControlSpecification controlSpecification)
        {
            if (controlSpecification == null)
            {
                throw new ArgumentNullException("controlSpecification");
            }

            var comboPlugin = CreateInstance(controlSpecification.AssemblyFileName, controlSpecification.ComboBoxPluginClassName).Unwrap() as IClientProfileComboBoxPlugin;
            var comboBoxItemList = new List<ComboBoxItem>();
            ComboBoxItem comboBoxItemValue = null;
            // The first item is selected by default and is then replaced by the item whose key
            // equals the plugin's default key. For example, with keys A, B, C and default B, B is
            // selected; with default X, A stays selected. GetDefaultValueKey is called once per
            // item.
            foreach (var comboBoxValue in comboPlugin.GetValues())
            {
                var comboBoxItem = new ComboBoxItem(comboBoxValue.DisplayName, comboBoxValue.Key);
                if (comboBoxItemValue == null)
                {
                    comboBoxItemValue = comboBoxItem;
                }

                if (comboBoxValue.Key == comboPlugin.GetDefaultValueKey())
                {
                    comboBoxItemValue = comboBoxItem;
                }

                comboBoxItemList.Add(comboBoxItem);
            }
            var cell = DataGridCellHelper.CreateSettingComboBox(comboBoxItemList);
            cell.Value = comboBoxItemValue;
            // When GetValues returns no items, cell.Value is null and reading Tag here throws a
            // NullReferenceException.
            cell.Tag = ((ComboBoxItem)cell.Value).Tag;

            return cell;
        }

        /// <summary>
        /// Create a new textBoxButton from the specification
        /// </summary>
        public static DataGridViewTextBoxButtonCell CreateGenericTextBoxButton(ClientProfileControlSpecification controlSpecification, string value)
        {
            if (controlSpecification == null)
            {
                throw new ArgumentNullException("controlSpecification");
            }

            // The button plugin is always loaded, unlike the validation plugin below. Both come
            // from the same assembly file.
            var buttonPlugin = CreateInstance(controlSpecification.AssemblyFileName, controlSpecification.ButtonPluginClassName).Unwrap() as IClientProfileButtonPlugin;

            IClientProfileValidatePlugin validPlugin = null;
            if (!String.IsNullOrEmpty(controlSpecification.ValidationPluginClassName))
            {
                validPlugin = CreateInstance(controlSpecification.AssemblyFileName, controlSpecification.ValidationPluginClassName).Unwrap() as IClientProfileValidatePlugin;
            }

            return new DataGridViewTextBoxButtonCell(value, buttonPlugin, validPlugin) { SettingValue = value };
        }

        #region Private method

        /// <summary>
        /// Create instance of specific assembly
        /// </summary>
        private static ObjectHandle CreateInstance(string assemblyFileName, string className)
        {
            // A path that exists as given, whether absolute or relative to the current directory,
            // is used directly. Otherwise the name is resolved against the folder of the executing
            // assembly: for example, "Plugin.dll" becomes that folder plus "Plugin.dll".
            if (File.Exists(assemblyFileName))
            {
                return Activator.CreateInstanceFrom(assemblyFileName, className);
            }
            else
            {
                return Activator.CreateInstanceFrom(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), assemblyFileName), className);
            }
        }

        #endregion Private method
    }
}
