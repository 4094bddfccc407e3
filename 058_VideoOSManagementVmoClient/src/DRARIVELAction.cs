using System;
using System.Globalization;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents an action plugin registered in the management server and its metadata.<br />
    /// Benefit of DRARIVELActions is that you can receive event when a user attempts to execute an action on an item in the image viewer.
    /// </summary>
    [VideoOS.Management.Common.EntityNameAttribute("DRARIVELAction")]
    public class DRARIVELAction : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Creates a new instance of DRARIVELAction.
        /// </summary>
        /// <param name="managementServer">The ManagementServer connection.</param>
        /// <param name="id">The DRARIVELAction ID</param>
        /// <exception cref="ArgumentNullException">ManagementServer object/ DRARIVELAction ID is not specified</exception>
        /// <exception cref="ArgumentException">DRARIVELAction ID is guid.Empty</exception>
        public DRARIVELAction(ManagementServer managementServer, Guid id)
            : this(managementServer.Repositories)
        {
            if (managementServer == null)
            {
                throw new ArgumentNullException("managementServer");
            }
            if (id == Guid.Empty)
            {
                throw new ArgumentException("ID may not be guid empty", "id");
            }

            // The ID is upper-cased with the invariant culture, so the stored text does not depend
            // on the thread culture. Example: "a1b2…" is stored as "A1B2…". The other GUID
            // properties keep the lower-case form that Guid.ToString produces.
            SetPropertyValue<string>("Id", id.ToString().ToUpper(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Blank object ready to be filled in and created: empty internal ID, empty property and
        /// relation collections, isInitialized true. Only Create sends it to the server.
        /// </summary>
        internal DRARIVELAction(IVmoRepositories repositories)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(),
                              repositories, true)
        {
        }

        internal DRARIVELAction(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations,
            IVmoRepositories repositories,bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {

        }

        /// <summary>
        /// Gets or sets the DRARIVELAction name.
        /// </summary>
        /// <value>
        /// The DRARIVELAction name.
        /// </value>
        public string Name
        {
            get
            {
                return GetPropertyValue<string>("Name");
            }
            set
            {
                SetPropertyValue<string>("Name", value);
            }
        }

        /// <summary>
        /// Gets or sets the plugin id that has defined this DRARIVELAction.<br />
        /// Setting the value is only supported for DRARIVELActions not yet added to server (creation).
        /// </summary>
        /// <value>
        /// The ID of plugin that has defined this DRARIVELAction.
        /// </value>
        public Guid DefiningPluginId
        {
            get
            {
                // new Guid(string) throws ArgumentNullException for null, and FormatException for
                // text that is not a GUID.
                return new Guid(GetPropertyValue<string>("DefiningPluginId"));
            }
            set
            {
                // Stored in Guid.ToString's lower-case form, not upper-cased like Id.
                SetPropertyValue<string>("DefiningPluginId", value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the name of the plugin that defined this DRARIVELAction.
        /// </summary>
        /// <value>
        /// The  name of the plugin that defined this DRARIVELAction.
        /// </value>
        public string DefiningPluginName
        {
            get
            {
                return GetPropertyValue<string>("DefiningPluginName");
            }
            set
            {
                SetPropertyValue<string>("DefiningPluginName", value);
            }
        }

        /// <summary>
        /// Gets or sets the text used to display the text when a matching DRARIVELAction is found.<br />
        /// Can be used in combination with the PickerDefaultText property, that will be displayed if more than one DRARIVELAction is found.
        /// </summary>
        /// <value>
        /// The selection text.
        /// </value>
        public string SelectionText
        {
            get
            {
                return GetPropertyValue<string>("SelectionText");
            }
            set
            {
                SetPropertyValue<string>("SelectionText", value);
            }
        }

        /// <summary>
        /// Gets or sets the text used to display the description for a matching DRARIVELAction.
        /// </summary>
        /// <value>
        /// The description text.
        /// </value>
        public string DescriptionText
        {
            get
            {
                return GetPropertyValue<string>("DescriptionText");
            }
            set
            {
                SetPropertyValue<string>("DescriptionText", value);
            }
        }

        /// <summary>
        /// Gets or sets the text used to display the selection text when two or more DRARIVELAction is found.
        /// </summary>
        /// <value>
        /// The picker default text.
        /// </value>
        public string PickerDefaultText
        {
            get
            {
                return GetPropertyValue<string>("PickerDefaultText");
            }
            set
            {
                SetPropertyValue<string>("PickerDefaultText", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating what item types (kinds) this action applies to.<br />
        /// It specifies which item types (kinds) the DRARIVELAction will be accessible for in the image viewer (context menu).
        /// </summary>
        /// <value>
        /// The DRARIVEL kinds.
        /// </value>
        public DRARIVELKinds DRARIVELKinds
        {
            get
            {
                // Each read builds a new DRARIVELKinds from the stored XML. Changes to the returned
                // object are lost unless it is assigned back.
                return new DRARIVELKinds(GetPropertyValue<string>("DRARIVELKinds"));
            }
            set
            {
                // Null is refused here. DRARIVELKinds2 accepts null instead.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                SetPropertyValue<string>("DRARIVELKinds", value.SaveAsXml());
            }
        }

        /// <summary>
        /// Gets or sets a second text used to display the selection text when two or more DRARIVELActions are found or DRARIVELAction is pinned.
        /// </summary>
        /// <value>
        /// PickerDefaultText2.
        /// </value>
        public string PickerDefaultText2
        {
            get
            {
                return GetPropertyValue<string>("PickerDefaultText2");
            }
            set
            {
                SetPropertyValue<string>("PickerDefaultText2", value);
            }
        }

        /// <summary>
        /// Gets or sets the second set of values for what item types (kind) this DRARIVELAction applies to, used in the specific situation when user pins a Name and Value in DRARIVELObject.
        /// This overrides the property DRARIVELKinds in that context.
        /// </summary>
        /// <value>
        /// The DRARIVEL kinds for pinned pane.
        /// </value>
        public DRARIVELKinds DRARIVELKinds2
        {
            get
            {
                string kinds;
                // If "DRARIVELKinds2" is missing, the getter returns null instead of throwing, so
                // callers must handle null.
                if (TryGetPropertyValue<string>("DRARIVELKinds2", out kinds))
                    return new DRARIVELKinds(kinds);
                return null;
            }
            set
            {
                // Null does not remove the property. It writes an empty DRARIVELKinds as XML, so the
                // property is still present afterwards.
                if (value == null)
                {
                    SetPropertyValue<string>("DRARIVELKinds2", (new DRARIVELKinds()).SaveAsXml());
                    return;
                }
                SetPropertyValue<string>("DRARIVELKinds2", value.SaveAsXml());
            }
        }

        /// <summary>
        /// Gets the created date, set by server when this instance is created.
        /// </summary>
        /// <value>
        /// The date it was created in the management server (UTC time).
        /// </value>
        public DateTime CreatedDate
        {
            get
            {
                // Set by the server. There is no setter.
                return GetPropertyValue<DateTime>("CreatedDate");
            }
        }

        /// <summary>
        /// Gets when the server object was last modified, set by server when this instance is created.
        /// </summary>
        /// <value>
        /// The date it was last modified in the management server (UTC time).
        /// </value>
        public DateTime LastModified
        {
            get
            {
                return GetPropertyValue<DateTime>("LastModified");
            }
        }



        /// <summary>
        /// Refreshes this instance of the DRARIVELAction.<br />
        /// If it has been changed on server, since the instance was created,
        /// any changes to properties on client side will be cleared.
        /// </summary>
        /// <exception cref="VmoException">DRARIVELAction has not been created on server</exception>
        public void Refresh()
        {
            // Only existence is checked. Unlike the metadata types, there is no server version
            // check.
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Deletes this DRARIVELAction from the management server.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            // The action must exist on the server, otherwise the guard above throws first.
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Updates this instance of the DRARIVELAction to the management server.
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            // Sends all pending property changes, including DefiningPluginId. The summary says
            // changing that is meant only before creation.
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Create this instance of the DRARIVELAction on the management server.<br />
        /// This will usually happen once, when the first instance of your plugin is loaded in a management, Smart or image viewer explorer application.<br />
        /// If the DRARIVELAction (with same ID) already exists on the management server,<br />
        /// this instance will be updated (overwritten) with the information in this instance.
        /// </summary>
        public void Create()
        {
            // No existence guard, because this call is what puts a new instance on the server.
            Repository.CreateObject(this);
        }
    }
}
