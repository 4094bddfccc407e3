/*
 * Checks an integer system setting against a range set in the constructor and stores the client's
 * text unchanged if it fits. Reads and internal use pass the stored string through as is. Get
 * needs application read permission and set needs application write permission.
 */
namespace VideoOS.Management.Server
{
    using VideoOS.Management.Common;

    internal class GenericMinMaxIntegerManager : ISystemSettingManager
    {
        public int MinValue { get; private set; }
        public int MaxValue { get; private set; }
        public string SettingName { get; private set; }

        public GenericMinMaxIntegerManager(string settingName, int minValue, int maxValue)
        {
            this.SettingName = settingName;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
        }

        #region ISystemSettingManager Members

        public string ConvertToClientValue(IGeminiRequestContext requestContext, string value)
        {
            return value;
        }

        public string ConvertToDatabaseValue(IGeminiRequestContext requestContext, string value)
        {
            int intValue = 0;
            // int.TryParse fails for null, empty, non-numeric or out-of-range Int32 text, so each
            // of these is reported as an invalid value for SettingName.
            if (!int.TryParse(value, out intValue))
            {
                throw new SystemSettingInvalidValueException(this.SettingName, value);
            }

            // Both bounds are inclusive: with MinValue 1 and MaxValue 10, "10" is accepted and
            // "11" is rejected.
            if (intValue < this.MinValue || intValue > this.MaxValue)
            {
                throw new SystemSettingInvalidValueException(this.SettingName, value);
            }

            // The original text is stored, not intValue formatted again, so a form the parse
            // accepts, such as "+5", is saved exactly as sent.
            return value;
        }

        public string ConvertToInternalServerValue(IGeminiRequestContext requestContext, string value)
        {
            return value;
        }

        public void CheckGetPermission(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
        }

        public void CheckSetPermission(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
        }

        #endregion
    }
}
