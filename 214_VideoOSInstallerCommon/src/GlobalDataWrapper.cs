/*
 * Exposes the static GlobalData settings through the IGlobalData interface so they can be handed
 * around as an object, with each member forwarding one-to-one to the matching GlobalData method.
 */
namespace VideoOS.Installer.Common
{
    public class GlobalDataWrapper : IGlobalData
    {
        #region IGlobalData Members

        public System.Collections.Generic.IEnumerable<VideoOS.Installer.Interfaces.IPackageParameter> Settings
        {
            // Returns the live list itself, so values set or removed later show through to anyone
            // holding this sequence.
            get { return GlobalData.Settings; }
        }

        public bool GetValueAsBoolean(string name)
        {
            return Common.GlobalData.GetValueAsBoolean(name);
        }

        public bool? GetValueAsNullableBoolean(string name)
        {
            return Common.GlobalData.GetValueAsNullableBoolean(name);
        }

        public bool HasParameter(string name)
        {
            return Common.GlobalData.HasParameter(name);
        }

        public void RemoveValue(string name)
        {
            // Unlike the other lookups, which ignore case, removal compares names with exact case.
            Common.GlobalData.RemoveValue(name);
        }

        public void SetValue(string name, string value, string location)
        {
            Common.GlobalData.SetValue(name, value, location);
        }

        public bool TryGetValue(string name, out string value)
        {
            return Common.GlobalData.TryGetValue(name, out value);
        }

        #endregion
    }
}
