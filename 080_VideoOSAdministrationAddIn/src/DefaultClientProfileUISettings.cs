/*
 * Builds the dictionary of UI settings that the grid helper displays, from one section
 * specification. Each setting whose feature is empty or licensed becomes either a separator entry
 * or a setting entry with an editor cell picked by its control type and, where locking is offered,
 * a checkbox cell. Settings with an unrecognised control type are left out, and entries are keyed
 * by setting ID in the section's order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.SharedComponent;
using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Utility methods get default UI Settings
    /// </summary>
    public static class DefaultClientProfileUISettings
    {
        /// <summary>
        /// Generic UI Settings for Child ClientProfileSectionSpecification 
        /// Section by Key.
        /// </summary>
        public static Dictionary<string, ClientProfileUISetting> GenericUISettings(ClientProfileSectionSpecification section)
        {
            if (section == null)
                throw new ArgumentNullException("section");

            // These locals are reused on every pass; locked is set on both branches below so a
            // checkbox from an earlier setting is never carried over.
            Dictionary<string, ClientProfileUISetting> _settingCollection = new Dictionary<string, ClientProfileUISetting>();
            string settingDefaultValue = null;
            DataGridViewCell datagridviewcell = null;
            DataGridViewCheckBoxCell locked = null;
            ClientProfileUISetting settingUI = null;

            foreach (ClientProfileSettingSpecification setting in section.Settings)
            {
                // An empty Feature means the setting is shown without any licence check.
                if (string.IsNullOrEmpty(setting.Feature) || App.FeatureManager.IsFeatureLicensed(setting.Feature))
                {
                    if (setting.IsSeperator)
                    {
                        // A separator entry carries only its title, with no key, cell or
                        // specification.
                        settingUI = new ClientProfileUISetting(setting.LocalizedName); // Display: Separator
                    }
                    else
                    {
                        bool skip = false;
                        // The match is on the exact, case-sensitive control type string.
                        switch (setting.Control.ControlType)
                        {
                            case "ComboBox":
                                datagridviewcell = ClientProfileSettingControlHelper.CreateGenericComboBox(setting.Control, setting.DefaultValue);     // Display: Native GenericComboBox
                                break;
                            case "CustomComboBox":
                                datagridviewcell = ClientProfileSettingControlHelper.CreateGenericCustomComboBox(setting.Control);                      // Display: New CustomComboBox
                                break;
                            case "Button":
                                datagridviewcell = ClientProfileSettingControlHelper.CreateGenericButton(setting.Control, setting.DefaultValue);        // Display: Generated Generic Button
                                break;
                            case "TextBox":
                                // The default value is first tried as a resource name; when the
                                // lookup returns null the raw default text is used instead, so a
                                // plain literal default still works.
                                settingDefaultValue = ResourcesUtility.GetResourceString(setting.DefaultValue);
                                if (settingDefaultValue == null)
                                {
                                    settingDefaultValue = setting.DefaultValue;
                                }
                                datagridviewcell = ClientProfileSettingControlHelper.CreateGenericTextBox(setting.Control, settingDefaultValue);       // Display: Editable Normal TextBox
                                break;
                            case "TextBoxButton":
                                settingDefaultValue = ResourcesUtility.GetResourceString(setting.DefaultValue);
                                datagridviewcell = ClientProfileSettingControlHelper.CreateGenericTextBoxButton(setting.Control, setting.DefaultValue); // Display: Editable TextBox [...] Button
                                break;
                            default:
                                // An unknown control type sets skip so the continue below drops
                                // the setting before any entry is made.
                                skip = true;
                                break;
                        }
                        if (skip)
                            continue;

                        if (setting.LockedAvailable)
                        {
                            // The checkbox starts in the specification's default lock state.
                            locked = ClientProfileSettingControlHelper.CreateCheckBox(setting.DefaultLocked);
                        }
                        else
                        {
                            locked = null;
                        }

                        settingUI = new ClientProfileUISetting(setting.ID, setting.LocalizedName, datagridviewcell, locked, setting);
                    }
                    // Add throws on a repeated ID, so IDs must be unique across a section,
                    // separators included.
                    _settingCollection.Add(setting.ID, settingUI);
                }
            }
            return _settingCollection;
        }
    }
}
