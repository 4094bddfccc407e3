/*
 * Limits notifications to sources the device's user is cleared for. Each source line passes only
 * when the access-control permission check accepts the device's user identity together with that
 * line's SourceId.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Server.Service.AccessControl;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// Checks if NotificationSourceLine.SourceId matches with user's Access Control clearances.
    /// </summary>
    class AccessControlRoleFilter : RelevanceFilter
    {
        public AccessControlRoleFilter(NotificationSourceTypesHelper.NotificationSourceType sourceEvent, NotifiedDevice device) : base(sourceEvent, device)
        {}

        public override bool Check(NotificationSourceLine  sourceLine)
        {
            // Only the user identity and SourceId decide the result; the source type given to the
            // constructor is not used in this check.
            return AccessControlAccessFilter.HasAccessControlPermission(Device.UserIdentity, sourceLine.SourceId); 
        }
    }
}
