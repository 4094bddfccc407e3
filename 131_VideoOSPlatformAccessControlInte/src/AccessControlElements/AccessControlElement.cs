using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// All common properties of instances (<see cref="AccessControlInstance"/>) and types (<see cref="AccessControlType"/>)
    /// This is an abstract implementation and children must implement TypeId.
    /// </summary>
    public abstract class AccessControlElement
    {
        /// <summary>
        /// Internal so that only this assembly can derive new element kinds; the id and manager are
        /// fixed for the life of the element.
        /// </summary>
        internal AccessControlElement(Guid id, AccessControlSystemManager accessControlSystemManager)
        {
            Id = id;
            AccessControlSystemManager = accessControlSystemManager;
        }

        /// <summary>
        /// Get the <see cref="AccessControlSystemManager"/> of the element.
        /// </summary>
        public AccessControlSystemManager AccessControlSystemManager { get; private set; }
        
        /// <summary>
        /// Get the type of the element as a Guid. See <see cref="AccessControlElementTypeIds"/> for well known
        /// AccessControlElement types.
        /// </summary>
        public abstract Guid TypeId { get; }

        /// <summary>
        /// Get a Guid identifying the element
        /// </summary>
        public Guid Id { get; private set; }
        
        /// <summary>
        /// Get the name.
        /// </summary>
        public string Name
        {
            // Name, external id, icon and properties are not stored here; each getter asks the
            // configuration again, so two reads may differ if the configuration changes in
            // between.
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetName(this); }
        }

        /// <summary>
        /// Get the external id known by the access control system.
        /// </summary>
        public string ExternalId
        {
            // The external id is the access control system's own key, distinct from Id, which is
            // the Guid used inside the platform.
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetExternalId(this); }
        }

        /// <summary>
        /// Get the icon key identifying the icon of the element.
        /// </summary>
        public Guid IconKey
        {
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetIconKey(this); }
        }

        /// <summary>
        /// Get the icon bitmap.
        /// </summary>
        public Image Icon
        {
            // The configuration returns the bitmap for this element; any caching or sharing of the
            // image is decided there, not here.
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetIconBitmap(this); }
        }

        /// <summary>
        /// Get the properties of the element.
        /// </summary>
        public IEnumerable<Property> Properties
        {
            // This getter needs a non-null manager and configuration; the constructor does not
            // check for either.
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetProperties(this); }
        }
    }
}
