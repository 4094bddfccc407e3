/*
 * Handles a free-form string setting with no validation: every conversion returns the value as
 * given, including null or empty. Reading needs application read permission and writing needs
 * application write permission. ConvertToClientValue is not virtual, unlike the other members, so
 * a derived manager can change storage, internal conversion and permissions but not the value the
 * client receives.
 */
namespace VideoOS.Management.Server
{
    using VideoOS.Management.Common;

    internal class GenericStringManager : ISystemSettingManager
    {
        public string SettingName { get; private set; }

        public GenericStringManager(string settingName)
        {
            this.SettingName = settingName;
        }

        #region ISystemSettingManager Members

        /// <summary>
        /// No trimming, length check or null check is done, so whatever the client sends is written
        /// as is.
        /// </summary>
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
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
        }

        #endregion ISystemSettingManager Members

        #region ISystemSettingManager Members

        public string ConvertToClientValue(IGeminiRequestContext requestContext, string value)
        {
            return value;
        }

        #endregion
    }
}
