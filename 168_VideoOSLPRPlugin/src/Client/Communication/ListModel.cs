using System;
using System.Collections.Generic;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    /// <summary>
    /// Data structure for a license plate list
    /// </summary>
    public class ListModel
    {
        private string _listName;
        private Guid _listId;
        private Guid _siteId;
        /// <summary>
        /// Same type as the PropertyDefinition property below. global:: makes the name resolve from
        /// the root namespace.
        /// </summary>
        private IList<global::VideoOS.LPR.Common.WCF.DataContracts.LicensePlatePropertyDefinition> _propertyDefinitions;

        /// <summary>
        /// Gets or sets the name of the list
        /// </summary>
        public string ListName
        {
            get { return _listName; }
            set { _listName = value; }
        }
        /// <summary>
        /// Gets or sets this plate lists identifier
        /// </summary>
        public Guid ListId
        {
            get { return _listId; }
            set { _listId = value; }
        }

        /// <summary>
        /// Gets or sets the SiteId this plate list belong to
        /// </summary>
        public Guid SiteId
        {
            get { return _siteId; }
            set { _siteId = value; }
        }

        /// <summary>
        /// Gets or sets  the PropertyDefinition
        /// </summary>
        public IList<LicensePlatePropertyDefinition> PropertyDefinition
        {
            get { return _propertyDefinitions; }
            // The setter stores the reference it is given; no copy is made here.
            set { _propertyDefinitions = value; }
        }
    }
}
