/*
 * A cardholder row built from a search result, with the cheap fields copied up front. The full
 * credential holder is fetched only when LoadDetails runs. Setting it goes through SetProperty, so
 * bound views update when the fetch completes.
 */
using System;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /// <summary>
    /// A cardholder found by a search, with its details (picture and properties) once they are fetched.
    /// </summary>
    public class CardholderViewModel : ViewModelBase
    {
        private AccessControlCredentialHolder _credentialHolder;

        public CardholderViewModel(AccessControlCredentialHolderSearchResult searchResult)
        {
            AccessControlSystemId = searchResult.AccessControlSystemId;
            Id = searchResult.AccessControlCredentialHolderId;
            Name = searchResult.Name;
            // A null role list gives an empty string; roles "Staff" and "Guard" give "Staff,
            // Guard".
            Roles = string.Join(", ", searchResult.CredentialHolderRoles ?? new string[0]);
        }

        public Guid AccessControlSystemId { get; }

        public string Id { get; }

        public string Name { get; }

        public string Roles { get; }

        public AccessControlCredentialHolder CredentialHolder
        {
            get => _credentialHolder;
            private set => SetProperty(ref _credentialHolder, value);
        }

        /// <summary>
        /// async void, so the caller cannot wait for it. Each call fetches again, and if two
        /// fetches overlap, whichever completes last sets CredentialHolder.
        /// </summary>
        internal async void LoadDetails(AccessControlManagerCore accessControlManager)
        {
            CredentialHolder = await accessControlManager.GetCredentialHolderAsync(AccessControlSystemId, Id);
        }
    }
}
