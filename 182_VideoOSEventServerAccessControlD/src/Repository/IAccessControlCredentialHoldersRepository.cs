/*
 * Declares storage operations for access control credential holders: a bulk update, an update of
 * picture data, deletion, and a lookup of the holders that are unreferenced within one system.
 * UpdateCredentialHolders returns picture data records of the same type that
 * UpdateCredentialHolderPictureData accepts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    public interface IAccessControlCredentialHoldersRepository
    {
        ReadOnlyCollection<AccessControlCredentialHolderPictureData> UpdateCredentialHolders(
            IEnumerable<AccessControlCredentialHolder> accessControlCredentialHolders);

        void UpdateCredentialHolderPictureData(
            AccessControlCredentialHolderPictureData accessControlCredentialHolderPictureData);

        void DeleteCredentialHolders(IEnumerable<AccessControlCredentialHolder> credentialHolders);

        IEnumerable<AccessControlCredentialHolder> GetUnreferencedCredentialHolders(System.Guid systemId);
    }
}
