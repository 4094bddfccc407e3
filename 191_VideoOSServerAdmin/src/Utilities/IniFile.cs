/*
 * Keeps one INI file path and passes each section/key read or write straight to the native
 * profile-string functions in NativeMethods.
 */
using System.Text;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Managed wrapper for Ini file Win32 functions
    /// </summary>
    public class IniFile : IIniFile
    {
        string _fileName;

        public IniFile(string fileName)
        {
            _fileName = fileName;
        }

        public void WriteValue(string section, string key, string value)
        {
            NativeMethods.WritePrivateProfileString(section, key, value, _fileName);
        }

        public string ReadValue(string section, string key)
        {
            StringBuilder temp = new StringBuilder(255);
            // The empty default means a missing section or key yields an empty string rather than
            // null.
            NativeMethods.GetPrivateProfileString(section, key, "", temp, 255, _fileName);
            return temp.ToString();
        }
    }
}
