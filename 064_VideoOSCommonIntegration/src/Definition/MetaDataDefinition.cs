using System.Collections.ObjectModel;
using System.Diagnostics;

using VideoOS.Common.Integration.Definition.Schema;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Collection of <see cref="MetaDataDefinition"/>.
    /// </summary>
    public class MetaDataCollection : KeyedCollection<string, MetaDataDefinition>
    {
        #region Private fields

        MainDefinition mainDefinition;
        metadataentryType[] metaData;

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaDataCollection"/> class.
        /// </summary>
        /// <param name="mainDefinition">The main definition.</param>
        /// <param name="metaData">The meta data.</param>
        public MetaDataCollection(MainDefinition mainDefinition, metadataentryType[] metaData)
        {
            this.mainDefinition = mainDefinition;
            this.metaData = metaData;
            // A null metadata array gives an empty collection.
            if (this.metaData != null)
            {
                foreach (metadataentryType metaEntry in this.metaData)
                {
                    // Keyed by name, so two entries with the same name make construction throw
                    // ArgumentException.
                    Add(new MetaDataDefinition(this.mainDefinition, metaEntry));
                }
            }
        }

        #endregion

        #region Overrriden public methods

        /// <summary>
        /// When implemented in a derived class, extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>
        /// The key for the specified element.
        /// </returns>
        protected override string GetKeyForItem(MetaDataDefinition item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }
            // A null name cannot be used as a KeyedCollection key, so such an entry fails when
            // added.
            return item.Name;
        }
        #endregion
    }

    /// <summary>
    /// Access to a <see cref="metadataentryType"/> (part of the driver definition).
    /// </summary>
    public class MetaDataDefinition
    {
        #region Private fields

        private MainDefinition mainDefinition;
        private metadataentryType entry;

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaDataDefinition"/> class.
        /// </summary>
        /// <param name="mainDefinition">The main definition.</param>
        /// <param name="entry">The entry.</param>
        internal MetaDataDefinition(MainDefinition mainDefinition, metadataentryType entry)
        {
            this.mainDefinition = mainDefinition;
            this.entry = entry;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            [DebuggerStepThrough]
            get { return entry.name; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
            // Enum values are returned as their member names, not as the text from the XML.
            [DebuggerStepThrough]
            get { return entry.type.ToString(); }
        }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public string DataType
        {
            [DebuggerStepThrough]
            get { return entry.datatype.ToString(); }
        }

        #endregion
    }
}
