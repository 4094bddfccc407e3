using VideoOS.Common.SharedComponent.ClientProfile;
using VideoOS.Administration.AddIn.Properties;
using System.Text.RegularExpressions;

namespace VideoOS.Administration.AddIn.ClientProfileAddIn.Plugin
{
    /// <summary>
    /// Plugin implementation for IClientProfileValidatePlugin.
    /// This plugin will be used when someone change the value of the controlled by the setting grid.
    /// This plugin will be invoked by the grid, with the new value.
    /// </summary>
    public class ValidationPluginExportDefaultFilePath: IClientProfileValidatePlugin
    {
        /// <summary>
        /// Return the error text matched with the ErrorCode returned by the method TryValidation .
        /// </summary>
        public string GetErrorText(int errorCode)
        {
            // Only code 1 has a message. Any other code gives an empty string.
            if (errorCode == 1)
            {
                return ClientProfileResources.ErrorFilePathInvalid;
            }
            return string.Empty;
        }

        
        /// <summary>
        /// 1)Validate whether the settingValue is a valid Windows path or path with parameterized parts.
        /// The path must not contains special characters: / : * ? < > |
        /// 2)The method will invoke by the Grid, while the value has been changed.
        /// 3)if the return value is true, the errorCode will always setting to 0.
        /// 4)The most common use to parameterize a path is the environment variables of the Windows, e.g. "%userprofile%", which could help to make an independent path related to the login user.
        /// </summary>
        /// <param name="settingValue">it's the setting value of the setting, that should be check</param>
        /// <param name="errorCode">return an errorCode. This return value is only look at when the return result is false. If return value is true, the value of errorCode will not be used and will always be coerced to 0</param>
        /// <returns>return the result that the string is a valid wanted string</returns>
        public bool TryValidation(string settingValue,out int errorCode)
        {
            // A path must start with a drive letter such as "C:", a single backslash, or one
            // %NAME% variable of letters only. It then needs either a lone backslash or one or
            // more parts, each a backslash followed by a non-backslash character. "C:\" and
            // "%userprofile%\Video" match, while "C:" alone and "Video" do not.
            Regex regex = new Regex(@"^(([a-zA-Z]\:)|(\\)|(%[a-zA-Z]+%))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            
            // A null settingValue makes Regex.IsMatch throw ArgumentNullException instead of
            // returning error code 1.
            if(!regex.IsMatch(settingValue))
            {
                errorCode = 1;
                return false;
            }

            errorCode = 0;
            return true;
        }
    }
}
