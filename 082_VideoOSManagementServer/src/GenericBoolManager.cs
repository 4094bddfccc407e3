/*
 * Validates a boolean system setting before it is stored. The database conversion accepts only
 * strings that bool.TryParse can parse and otherwise throws SystemSettingInvalidValueException
 * naming the setting. The server and client conversions pass values through unchanged. Reading
 * requires the GENERIC_READ application permission and writing requires GENERIC_WRITE, both
 * checked by the request's security manager.
 */
namespace VideoOS.Management.Server
{
    /// <summary>
    /// This class will manage assuring bool values in system settings
    /// </summary>
    internal class GenericBoolManager : ISystemSettingManager
    {
        public string SettingName { get; private set; }

        public GenericBoolManager(string settingName)
        {
            SettingName = settingName;
        }

        public string ConvertToDatabaseValue(IGeminiRequestContext requestContext, string value)
        {
            bool val;
            if (!bool.TryParse(value, out val))
            {
                throw new SystemSettingInvalidValueException(SettingName, value);
            }
            // The caller's own string is returned, not the parsed bool, so a value such as "TRUE"
            // is stored with its casing as given.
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

        public string ConvertToClientValue(IGeminiRequestContext requestContext, string value)
        {
            return value;
        }
    }
}
