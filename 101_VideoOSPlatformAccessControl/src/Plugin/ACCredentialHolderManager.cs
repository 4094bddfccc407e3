using System;
using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Abstract base class implementing management functionality related to credential holders (as in persons) in the external access control system.
    /// </summary>
    public abstract class ACCredentialHolderManager
    {
        /// <summary>
        /// A value specifying if the external access control system supports credential holder search or not.
        /// </summary>
        public abstract bool CredentialHolderSearchSupported { get; }

        /// <summary>
        /// A value specifying if the external access control system supports overriding the credential holder's built-in image with a custom (external) image.
        /// </summary>
        public abstract bool CredentialHolderImageOverrideEnabled { get; }

        /// <summary>
        /// Will be called when the access control system requires information about a certain credential holder
        /// </summary>
        public abstract ACCredentialHolder GetCredentialHolder(string credentialHolderId);

        /// <summary>
        /// Will be called when the access control system wants the external access control system to do a search for credential holders, and return the result
        /// </summary>
        public abstract ACCredentialHolderSearchResults SearchCredentialHolders(string searchString, int searchLimit);

        /// <summary>
        /// Should be called whenever a credential holder has had the properties Name, Picture, CredentialRoles or Properties changed.
        /// </summary>
        public event EventHandler<ACCredentialHoldersChangedEventArgs> CredentialHoldersChanged = (param0, param1) => { };

        /// <summary>
        /// Should be called whenever a credential holder has been deleted.
        /// </summary>
        public event EventHandler<ACCredentialHoldersInvalidatedEventArgs> CredentialHoldersInvalidated = (param0, param1) => { };


        /// <summary>
        /// Raises the CredentialHoldersChanged event
        /// </summary>
        protected void FireCredentialHoldersChanged(IEnumerable<ACCredentialHolder> acCredentialHolders)
        {
            // The args copy the holders once before the handlers run; null becomes an empty list,
            // so an empty change notification is possible.
            CredentialHoldersChanged(this, new ACCredentialHoldersChangedEventArgs(acCredentialHolders));
        }

        /// <summary>
        /// Raises the CredentialHoldersInvalidated event
        /// </summary>
        protected void FireCredentialHoldersInvalidated(IEnumerable<string> acCredentialHolderIds)
        {
            // Ids are copied the same way; null or an empty sequence still raises the event, with
            // no ids in it.
            CredentialHoldersInvalidated(this, new ACCredentialHoldersInvalidatedEventArgs(acCredentialHolderIds));
        }
    }

    /// <summary>
    /// Event args used by ACCredentialHolderManager.CredentialHoldersChanged event. This event specifies which credential holders that has changed
    ///  (credential holders included in the event has already been created and configured in the access control system through previously triggered
    ///  events (CredentialHoldersChanged) or calls (GetAll))
    /// </summary>
    public sealed class ACCredentialHoldersChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="acCredentialHolders">credential holder classes</param>
        public ACCredentialHoldersChangedEventArgs(IEnumerable<ACCredentialHolder> acCredentialHolders)
        {
            //Ensure not to write the IEnumerable multiple of times
            ACCredentialHolders = new List<ACCredentialHolder>(acCredentialHolders ?? new List<ACCredentialHolder>()).AsReadOnly();
        }

        /// <summary>
        /// Returns the credential holder classes the event refers to
        /// </summary>
        public IEnumerable<ACCredentialHolder> ACCredentialHolders { get; private set; }
    }

    /// <summary>
    /// Event args used by ACCredentialHolderManager.CredentialHoldersInvalidated event
    /// This event specifies which credential holders that has been deleted.
    /// </summary>
    public sealed class ACCredentialHoldersInvalidatedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="acCredentialHolderIds">Credential holder Ids</param>
        public ACCredentialHoldersInvalidatedEventArgs(IEnumerable<string> acCredentialHolderIds)
        {
            //Ensure not to write the IEnumerable multiple of times
            ACCredentialHolderIds = new List<string>(acCredentialHolderIds ?? new List<string>()).AsReadOnly();
        }

        /// <summary>
        /// Returns the credential holder Ids the event refers to
        /// </summary>
        public IEnumerable<string> ACCredentialHolderIds { get; private set; }
    }

    /// <summary>
    /// Value class containing information about a credential holder
    /// </summary>
    public sealed class ACCredentialHolder
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Credential holder ID, only alphanumeric characters allowed</param>
        /// <param name="name">Credential holder name</param>
        /// <param name="credentialHolderRoles">Credential holder roles, as defined in the configuration</param>
        /// <param name="picture">Optional picture. Maximum 160x160.</param>
        /// <param name="properties">Optional collection of credential holder properties. 
        /// These properties will be visualized in the Management Client along with the credential holder properties fetched from the external access control system </param>
        public ACCredentialHolder(string id, string name, IEnumerable<string> credentialHolderRoles, Image picture, IEnumerable<ACProperty> properties)
        {
            // Id and name are stored unchecked. The alphanumeric rule is not enforced here.
            Id = id;
            Name = name;
            // Null roles or properties become empty read-only lists, so callers never see null
            // collections.
            CredentialHolderRoles = new List<string>(credentialHolderRoles ?? new List<string>()).AsReadOnly();
            // The picture is stored by reference, not copied, and its size is not checked against
            // the 160x160 limit. Disposing the Image elsewhere affects this holder, and null means
            // no picture.
            Picture = picture;
            Properties = new List<ACProperty>(properties ?? new List<ACProperty>()).AsReadOnly();
        }

        /// <summary>
        /// Credential holder ID, only alphanumeric characters allowed
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Credential holder name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Credential holder roles, as defined in the configuration
        /// </summary>
        public IEnumerable<string> CredentialHolderRoles { get; private set; }

        /// <summary>
        /// Credential holder image
        /// </summary>
        public Image Picture { get; private set; }

        /// <summary>
        /// Optional collection of credential holder properties. 
        /// These properties will be visualized in the Management Client along with the credential holder properties fetched from the external access control system 
        /// </summary>
        public IEnumerable<ACProperty> Properties { get; private set; }
    }

    /// <summary>
    /// Value class containing result from the people search request
    /// </summary>
    public sealed class ACCredentialHolderSearchResults
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="searchResults">Search results, If Enumerable is null or does not contain any elements, searchResults are considered empty</param>
        /// <param name="partialResult">Value specifying if the search result is complete, or if the access control system decided to stop the search before completing</param>
        public ACCredentialHolderSearchResults(IEnumerable<ACCredentialHolderSearchResult> searchResults, bool partialResult)
        {
            //Ensure not to write the IEnumerable multiple of times
            SearchResults = new List<ACCredentialHolderSearchResult>(searchResults ?? new List<ACCredentialHolderSearchResult>()).AsReadOnly();
            // PartialResult does not depend on the number of results. An empty list with true
            // means the search stopped before finding anything.
            PartialResult = partialResult;
        }

        /// <summary>
        /// Defines the search results
        /// </summary>
        public IEnumerable<ACCredentialHolderSearchResult> SearchResults { get; private set; }

        /// <summary>
        /// A value specifying if the search result is complete, or if the access control system decided to stop the search before completing
        /// </summary>
        public bool PartialResult { get; private set; }
    }

    /// <summary>
    /// Value classmatching the ACCredentialHolder class with the exception that no image or properties are returned in the result
    /// </summary>
    public sealed class ACCredentialHolderSearchResult
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Credential holder id</param>
        /// <param name="name">Credential holder name</param>
        /// <param name="credentialHolderRoles">Credential holder roles, as defined in the configuration</param>
        public ACCredentialHolderSearchResult(string id, string name, IEnumerable<string> credentialHolderRoles)
        {
            Id = id;
            Name = name;
            // Null roles become an empty read-only list, matching ACCredentialHolder.
            CredentialHolderRoles = new List<string>(credentialHolderRoles ?? new List<string>()).AsReadOnly();
        }

        /// <summary>
        /// Credential holder id
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Credential holder name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Credential holder roles, as defined in the configuration
        /// </summary>
        public IEnumerable<string> CredentialHolderRoles { get; private set; }
    }
}
