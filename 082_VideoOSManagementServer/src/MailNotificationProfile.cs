/*
 * Holds a mail notification profile and the request-level operations that query, create, update
 * and delete profiles through a component created per call. Reads require GENERIC_READ and writes
 * require GENERIC_WRITE, both checked before the component is opened. Each write, once the
 * component call returns without throwing, raises a configuration-changed event with the profile
 * id and the matching EventAction.
 */
using System;
using VideoOS.Management.Server.DataObjects;

namespace VideoOS.Management.Server
{
    public sealed class MailNotificationProfile
    {
        internal DateTime LastModified { get; set; }
        internal Guid ProfileId { get; set; }
        internal string Name { get; set; }
        internal string Description { get; set; }
        internal string SettingsXml { get; set; }

        internal static MailNotificationProfile[] QueryProfiles(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            using (var component = requestContext.CreateMailNotificationProfileComponent())
            {
                return component.QueryProfiles();
            }
        }

        internal static MailNotificationProfile QueryProfile(IGeminiRequestContext requestContext, Guid id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            using (var component = requestContext.CreateMailNotificationProfileComponent())
            {
                return component.QueryProfile(id);
            }
        }

        internal static MailNotificationProfile UpdateProfile(IGeminiRequestContext requestContext, Guid id, string name, string description, string settingsXML)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            using (var component = requestContext.CreateMailNotificationProfileComponent())
            {
                var profile = component.UpdateProfile(id, name, description, settingsXML);

                // Raised inside the using block after the update returns, so a failed update
                // raises no event. The event carries the caller-supplied name, not the name on the
                // returned profile.
                Integration.FireConfigurationChanged(requestContext, nameof(MailNotificationProfile), id.ToString(), EventAction.Updated, name);

                return profile;
            }
        }

        internal static MailNotificationProfile CreateProfile(IGeminiRequestContext requestContext, Guid id, string name, string description, string settingsXML)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            using (var component = requestContext.CreateMailNotificationProfileComponent())
            {
                // Besides the caller's id, a new Guid is generated for each call and passed as the
                // last argument.
                var profile = component.CreateProfile(id, name, description, settingsXML, Guid.NewGuid());

                Integration.FireConfigurationChanged(requestContext, nameof(MailNotificationProfile), id.ToString(), EventAction.Added, name);

                return profile;
            }
        }

        internal static void DeleteProfile(IGeminiRequestContext requestContext, Guid id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            using (var component = requestContext.CreateMailNotificationProfileComponent())
            {
                component.DeleteProfile(id);

                // Delete has no profile name to report, so the event is raised with string.Empty
                // in the name slot.
                Integration.FireConfigurationChanged(requestContext, nameof(MailNotificationProfile), id.ToString(), EventAction.Deleted, string.Empty);
            }
        }
    }
}
