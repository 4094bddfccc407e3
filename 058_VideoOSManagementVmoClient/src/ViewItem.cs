using System;
using System.Globalization;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    ///     A view item represents a specific source type.
    /// </summary>
    [EntityName("ViewItem")]
    public class ViewItem : VmoObjectGuidBased
    {
        /// <summary>
        /// No public constructor: view items come only from the server through their view.
        /// </summary>
        internal ViewItem(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations,
            IVmoRepositories repositories, bool isInitialized) : base(internalId, objectProperties, relations,
            repositories, isInitialized)
        {
        }

        /// <summary>
        ///     Gets/sets the XML string that defines the view item. Used to change source type.
        /// </summary>
        public string DefinitionXml
        {
            get => GetPropertyValue<string>("DefinitionXml");
            set => SetPropertyValue("DefinitionXml", value);
        }

        internal string ViewId => GetPropertyValue<string>("ViewId");

        /// <summary>
        ///     Gets the parent view
        /// </summary>
        public View View => GetObjectById<View>(ViewId);

        /// <summary>
        ///     Clears the viewitem - used for independent viewitems only
        /// </summary>
        public void Clear()
        {
            ThrowIfNotCreatedOrDeleted();
            // Sent straight to the server; local properties are not refreshed afterwards.
            GenericRepositoryFunctions.ClearViewItem(Repositories, this);
        }

        /// <summary>
        ///     Updates the view item - saves changes
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        ///     Refreshes the view item's data from the VMS server
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        ///     Changes the ChangeId property - the 'camera guid' of the viewitem. Allows changing the 'camera' a viewitem views.
        ///     Use ViewItemUpdateException in a try-catch to test validity of the id change.
        /// </summary>
        /// <param name="id">Id value to change to</param>
        public void ChangeId(Guid id)
        {
            ThrowIfNotCreatedOrDeleted();
            // An id already in the local cache is rejected before anything is sent to the server.
            if (Repository.GetVmoObjectFromCache(id.ToString()) != null)
                throw new ViewItemUpdateException(string.Format(CultureInfo.CurrentCulture,
                    VmoResources.VMO60219,
                    id));

            // The server change goes first; the local id and refresh follow only if it succeeds.
            GenericRepositoryFunctions.ChangeViewItemId(Repositories, this, id.ToString(), ViewId);
            SetPropertyValue("Id", id.ToString());
            // Reloads the properties the server changed along with the id.
            Repository.RefreshObject(InternalId, false, false);
        }
    }
}
