using static VideoOS.Platform.AccessControl.Internal.Message;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// Reads what a management server change of an access control system asks of a logged-in client:
    /// a change of the systems, doors or categories takes a new login, a new name or description is
    /// only told, camera mappings and access request rules are fetched again, and a disabled
    /// system (or one whose properties changed with nothing else to do) is marked outdated.
    /// </summary>
    internal class AccessControlChangedDetailsHelper
    {
        private readonly AccessControlSystemConfigurationChangedData _data;
        private readonly bool _isNewSystem;

        public AccessControlChangedDetailsHelper(AccessControlSystemConfigurationChangedData data, bool isNewSystem)
        {
            _data = data ?? new AccessControlSystemConfigurationChangedData();
            _isNewSystem = isNewSystem;
        }

        public bool HasToNotifyUserToLoginAgain()
        {
            return (_data.Enabled && !_data.DoNotNotify) || (!_isNewSystem && (_data.PersonalizedLoginEnabledChanged || _data.SystemConfigurationChanged
                || _data.CategoryMappingChanged || _data.EnabledDoorsChanged || _data.UserDefinedCategoriesChanged));
        }

        public bool HasToNotifyUserNoLoginRequired()
        {
            return _data.NameChanged || _data.DescriptionChanged;
        }

        public bool HasToNotifyCameraMappingUpdated()
        {
            return _data.CameraMappingChanged;
        }

        public bool HasToNotifyUpdateAccessRequestNotification()
        {
            return _data.RuleConfigurationChanged;
        }

        /// <param name="noOtherAction">True when no other change was found, so that changed properties
        /// alone outdate the system.</param>
        public bool HasToNotifyDisabledSystem(bool noOtherAction)
        {
            return (_data.Disabled && !_data.DoNotNotify) || (noOtherAction && _data.PropertiesChanged);
        }
    }
}
