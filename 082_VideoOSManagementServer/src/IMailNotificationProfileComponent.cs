/*
 * Disposable contract for MailNotificationProfile records keyed by Guid, with settings passed as
 * an XML string. Only CreateProfile also takes a separate settingsId Guid, and both create and
 * update return a profile.
 */
using System;

namespace VideoOS.Management.Server
{
    public interface IMailNotificationProfileComponent : IDisposable
    {
        MailNotificationProfile[] QueryProfiles();

        MailNotificationProfile QueryProfile(Guid id);

        MailNotificationProfile UpdateProfile(Guid id, string name, string description, string settingsXML);

        MailNotificationProfile CreateProfile(Guid id, string name, string description, string settingsXML, Guid settingsId);

        void DeleteProfile(Guid id);
    }
}
