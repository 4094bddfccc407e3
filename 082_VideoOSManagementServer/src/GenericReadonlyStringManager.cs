/*
 * Exposes a string setting that clients can read but not change. Every conversion returns the
 * value unchanged, and reading needs application read permission. The members are virtual so a
 * derived manager can replace the conversions or the permission rules.
 */
namespace VideoOS.Management.Server
{
    using VideoOS.Management.Common;

    internal class GenericReadonlyStringManager : ISystemSettingManager
    {
        public string SettingName { get; private set; }

        public GenericReadonlyStringManager(string settingName)
        {
            this.SettingName = settingName;
        }

        #region ISystemSettingManager Members

        public virtual string ConvertToClientValue(IGeminiRequestContext requestContext, string value)
        {
            return value;
        }

        public virtual string ConvertToDatabaseValue(IGeminiRequestContext requestContext, string value)
        {
            return value;
        }

        public virtual string ConvertToInternalServerValue(IGeminiRequestContext requestContext, string value)
        {
            return value;
        }

        public virtual void CheckGetPermission(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
        }

        public virtual void CheckSetPermission(IGeminiRequestContext requestContext)
        {
            // Instead of a permission check, any set request throws and names SettingName, so no
            // caller can write the setting through this manager.
            throw new SystemSettingNotSupportedException(this.SettingName);
        }

        #endregion
    }
}
