/*
 * Wraps the server's auto-detect configuration, and the credentials under it, as VMO objects.
 * Properties are read and written by name through the base class. Update saves only the
 * configuration's own properties; credentials are created, changed and deleted one at a time
 * through their own repository calls. After a credential is created or deleted, the collection is
 * reloaded so that it matches the server.
 */
using System;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Whether recording servers detect devices on their own, with the credentials they try on what
    /// they find (the server's AutoDetectConfiguration entity and its DetectedDeviceCredentials).
    /// </summary>
    [EntityName("AutoDetectConfiguration")]
    public class AutoDetectConfiguration : VmoObjectGuidBased, IUpdatable
    {
        /// <summary>
        /// The one configuration's id. This build's own value: the server keeps a single
        /// configuration and answers it under the id it is asked for.
        /// </summary>
        internal static readonly Guid ConfigurationId = new Guid("5c0f6a3e-9d7b-4b1e-8f2a-3e6d1c4b7a90");

        internal AutoDetectConfiguration(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The collection is given LoadCredentials to fetch its items, this configuration as
            // its parent, and the same initialized flag.
            Credentials = new DetectedDeviceCredentialsCollection(LoadCredentials, this, isInitialized);
        }

        private DetectedDeviceCredentials[] LoadCredentials(bool refreshCachedObjects)
        {
            // Credentials are fetched as children of this configuration's Id, and
            // refreshCachedObjects is passed straight through.
            return Repositories.GetObjectsByParentId<AutoDetectConfiguration, DetectedDeviceCredentials>(Id, refreshCachedObjects);
        }

        public DetectedDeviceCredentialsCollection Credentials { get; private set; }

        public bool Enabled
        {
            get => GetPropertyValue<bool>("Enabled");
            set => SetPropertyValue("Enabled", value);
        }

        public void Refresh()
        {
            // Refreshes the configuration first and then reloads the credential list, so both
            // reflect the server afterwards.
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
            Credentials.Refresh(false);
        }

        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            // Saves only this object's own properties, such as Enabled; credential changes need
            // their own calls.
            Repository.UpdateObject(this);
        }

        public void AddCredentials(Guid id, string userName, string password)
        {
            // A new credential starts with an empty internal id and empty property and relation
            // collections, marked as initialized. The caller's id becomes its Id property.
            var credentials = new DetectedDeviceCredentials(String.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), Repositories, true);
            credentials.SetPropertyValue("Id", id.ToString());
            credentials.UserName = userName;
            credentials.Password = password;
            // The credential is created on the server first, and then the list is reloaded so the
            // new entry appears in Credentials.
            credentials.Repository.CreateObject(credentials);
            Credentials.Refresh(false);
        }

        public void UpdateCredentials(Guid id, string userName, string password)
        {
            // First throws InvalidOperationException when no credential has this id; the same
            // holds in DeleteCredentials.
            var credentials = Credentials.First(c => c.Id == id);
            credentials.UserName = userName;
            credentials.Password = password;
            // The list already holds this same object, changed in place, so no reload follows the
            // update.
            credentials.Repository.UpdateObject(credentials);
        }

        public void DeleteCredentials(Guid id)
        {
            var credentials = Credentials.First(c => c.Id == id);
            credentials.Repository.DeleteObject(credentials);
            // Reloads so that the deleted entry leaves the list.
            Credentials.Refresh(false);
        }
    }

    /// <summary>
    /// A user name and password that recording servers try on the devices they detect.
    /// </summary>
    [EntityName("DetectedDeviceCredentials")]
    public class DetectedDeviceCredentials : VmoObjectGuidBased
    {
        internal DetectedDeviceCredentials(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        public string UserName
        {
            get => GetPropertyValue<string>("UserName");
            set => SetPropertyValue("UserName", value);
        }

        public string Password
        {
            get => GetPropertyValue<string>("Password");
            set => SetPropertyValue("Password", value);
        }
    }

    public class DetectedDeviceCredentialsCollection : VmoObjectGuidBasedCollection<DetectedDeviceCredentials>
    {
        /// <summary>
        /// The delegate's Invoke method is passed to the base class as its loader.
        /// </summary>
        internal DetectedDeviceCredentialsCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
}
