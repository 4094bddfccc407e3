/*
 * Wraps a Data.Group and keeps two parallel structures in step: the underlying group's Groups and
 * Views lists, and this wrapper's own GroupData and ViewData lists. A group is built either from
 * partial XML through CreateFromXMLDefinition, or from an existing Data.Group. In the second case
 * the constructor walks the child groups and views recursively and builds a wrapper for each.
 * Children are added through AddGroupData and AddViewData, which link the child's Item into the
 * underlying group before recording the wrapper. PartialXML turns the group's own properties into
 * XML and back.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Common.SharedComponent.Data;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Class for setting up groups in a ViewGroup and working with views
    /// </summary>
    public class GroupData : ItemDataBase
    {
        /// <summary>
        /// Kept in the same order as the underlying group's Views list. Readers reach it only
        /// through the Views property.
        /// </summary>
        private List<ViewData> _views = new List<ViewData>();
        private List<GroupData> _groups = new List<GroupData>();
        /// <summary>
        /// Guards only the two-list update in AddGroupData.
        /// </summary>
        private object _groupListLock = new object();

        /// <summary>
        /// Sets a Guid as a reference to the SmartClient ID. Used in Admin only.
        /// </summary>
        /// <value>The smart client ID.</value>
        public System.Guid SmartClientId
        {
            // Write-only. The cast relies on _propertyBase being a Data.Group, which every
            // constructor here assigns.
            set
            {
                (this._propertyBase as VideoOS.Common.SharedComponent.Data.Group).SmartClientId = value;
            }
        }

        /// <summary>
        /// Gets the group list as a readonly collection
        /// </summary>
        public ReadOnlyCollection<GroupData> Groups
        {
            get
            {
                // ReadOnlyCollection wraps the live list instead of copying it, so groups added
                // later also show through a collection returned earlier.
                return new ReadOnlyCollection<GroupData>(_groups);
            }
        }

        /// <summary>
        /// Returns a readonly collection of views based on the _views backing list
        /// </summary>
        public ReadOnlyCollection<ViewData> Views
        {
            get
            {
                return new ReadOnlyCollection<ViewData>(_views);
            }
        }

        #region XmlPresets methods

        /// <summary>
        /// Returns the partial xml definition for the item
        /// </summary>
        public override string PartialXML
		{
            get
            {
                //Serializing the property fields
                MemoryStream ms = new MemoryStream();
                XmlWriterSettings settings = new XmlWriterSettings();
                // UTF-8 with no byte-order mark and no XML declaration, so the decoded string
                // starts directly at the fragment's first element.
                settings.Encoding = new UTF8Encoding(false);
                settings.OmitXmlDeclaration = true;

                XmlWriter writer;
                writer = XmlWriter.Create(ms, settings);

                _propertyBase.WriteXmlFragment(writer);
                writer.Flush();
                writer.Close();

                string partialXml = Encoding.UTF8.GetString(ms.ToArray());
                ms.Close();
                ms.Dispose();
                return partialXml;
            }
            set
            {
                // Reads into the existing _propertyBase, overwriting its properties in place. The
                // child wrapper lists are left untouched.
                XmlReader xmlReader = XmlReader.Create(new StringReader(value));
                _propertyBase.ReadXml(xmlReader);
            }
		}

        #endregion

        #region Constructors

        private GroupData(string partialXML)
        {
            // _propertyBase must exist before PartialXML is assigned, because the setter reads
            // into it. The child wrapper lists start empty.
            _propertyBase = new VideoOS.Common.SharedComponent.Data.Group();
            _groups = new List<GroupData>();
            _views = new List<ViewData>();
            this.PartialXML = partialXML;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GroupData()
        {
            _propertyBase = new VideoOS.Common.SharedComponent.Data.Group();
            _groups = new List<GroupData>();
            _views = new List<ViewData>();
        }

        internal GroupData(VideoOS.Common.SharedComponent.Data.Group group)
        {
            _propertyBase = group;
            _groups = new List<GroupData>();
            _views = new List<ViewData>();
            // The recursion builds a wrapper for every nested group and view, so on return the
            // wrapper tree matches the data tree.
            foreach (VideoOS.Common.SharedComponent.Data.Group g in group.Groups)
            {
                _groups.Add(new GroupData(g));
            }
            foreach (VideoOS.Common.SharedComponent.Data.View v in group.Views)
            {
                _views.Add(new ViewData(v));
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Instantiates a Group
        /// </summary>
        /// <param name="partialXML"></param>
        /// <returns>The CreateFromXMLDefinition<see cref="GroupData"/></returns>
        public static GroupData CreateFromXMLDefinition(string partialXML)
        {
            return new GroupData(partialXML);
        }

        /// <summary>
        /// Adds a group data item to the current group
        /// </summary>
        /// <param name="partialXML"></param>
        /// <returns>The AddGroupData<see cref="GroupData"/></returns>
        public GroupData AddGroupData(string partialXML)
        {
            // The child is parsed outside the lock, so only the list updates are serialized.
            GroupData groupData = new GroupData(partialXML);
            // need to be thread safe in case the client is adding groups in multiple threads.
            lock (this._groupListLock)
            {
                (this._propertyBase as VideoOS.Common.SharedComponent.Data.Group).Groups.Add(groupData.Item as VideoOS.Common.SharedComponent.Data.Group);
                // Both adds run under the same lock, so the child lands at the same index in both
                // lists.
                _groups.Add(groupData);
            }
            return groupData;
        }

        /// <summary>
        /// Add a View to the ViewGroup. If no view is added the ViewGroup will not show up.
        /// </summary>
        /// <param name="partialXML"></param>
        /// <returns>The AddViewData<see cref="ViewData"/></returns>
        public ViewData AddViewData(string partialXML)
        {
            // CreateFromXMLDefinition throws SharedComponentException on null or empty XML. It
            // also pads the view with empty items up to its layout's slot count, all before
            // anything is linked into this group.
            ViewData viewData = ViewData.CreateFromXMLDefinition(partialXML);
            (this._propertyBase as VideoOS.Common.SharedComponent.Data.Group).Views.Add(viewData.Item as VideoOS.Common.SharedComponent.Data.View);
            _views.Add(viewData);
            return viewData;
        }

        /// <summary>
        /// Links a ViewData that is already built, without parsing or padding it. It keeps the same
        /// two-list order as the public overload.
        /// </summary>
        internal void AddViewData(ViewData viewData)
        {
            (this._propertyBase as VideoOS.Common.SharedComponent.Data.Group).Views.Add(viewData.Item as VideoOS.Common.SharedComponent.Data.View);
            _views.Add(viewData);
        }

        #endregion
    }
}
