/*
 * A grid cell that shows a plug-in-provided caption while keeping the real setting string in Tag.
 * Setting SettingValue stores the string and picks the caption from the plug-in, depending on
 * whether the string is empty. Execute opens the plug-in with the stored value, and ExecuteResult
 * reads the plug-in's resulting value back.
 */
using System;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn
{
    public class DataGridViewButtonSettingCell : DataGridViewButtonCell, ISettingCell
    {
        private IClientProfileButtonPlugin _pluginObject;
        DisplayTextType _settingDisplayTextType;

        public DataGridViewButtonSettingCell(bool displayValueAsPicture, IClientProfileButtonPlugin pluginObject)
        {
            // When this is false, the display type keeps the enum's default value.
            if (displayValueAsPicture)
            {
                _settingDisplayTextType = DisplayTextType.Base64EncodePicture;
            }

            _pluginObject = pluginObject;
        }

        #region ISettingCell members

        public string SettingValue
        {
            get
            {
                return (string)Tag;
            }
            set
            {
                // Null is rejected, but an empty string is accepted and shows the plug-in's
                // empty-value caption.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                Tag = value;
                if (value.Length > 0)
                {
                    Value = _pluginObject.DisplayTextForNoneEmptyValue();
                }
                else
                {
                    Value = _pluginObject.DisplayTextForEmptyValue();
                }
            }
        }

        /// <summary>
        /// Returns the plug-in's report value for the setting stored in Tag, not the button caption.
        /// </summary>
        public string SettingDisplayText
        {
            get
            {
                return _pluginObject.GetReportDisplayValue((string)Tag);
            }
        }

        public DisplayTextType SettingDisplayTextType
        {
            get
            {
                return _settingDisplayTextType;
            }
        }

        #endregion

        public DialogResult Execute()
        {
            // Only runs the plug-in. The cell is not changed here, so the caller must read
            // ExecuteResult and assign it to SettingValue.
            return _pluginObject.Execute(SettingValue);
        }

        public string ExecuteResult
        {
            get { return _pluginObject.GetValue(); }

        }
    }
}
