using System;
using VideoOS.Event.Server.WebService.Map;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// Holds the all methods and properties needed to access VisualElementStorage objects.
    /// </summary>
    public interface IVisualElementStorage
    {
        /// <summary>
        /// Updates the entire object with values provided by a full VisualElement object.
        /// </summary>
        /// <param name="visualElement">A full VisualElement object.</param>
        void Update(VisualElement visualElement);

        /// <summary>
        /// Updates the Bounds object with values provided by a full Bounds object.
        /// </summary>
        /// <param name="bounds">A full Bounds object.</param>
        void UpdateBounds(Bounds bounds);

        /// <summary>
        /// Gets or sets the TypeIdStorage of the Owner of the VisualElementStorage.
        /// <remarks>This means the VisualElementStorage that holds is this VisualElementStorage objects.</remarks>
        /// </summary>
        ITypeIdStorage VisualOwnerID { get; set; }

        /// <summary>
        /// Gets or sets the TypeIdStorage for the VisualElementStorage.
        /// </summary>
        ITypeIdStorage ID { get; set; }

        /// <summary>
        /// Gets or sets the TypeIdStorage for the element connected to the element defined by the TypeIdStorage defined by ID.
        /// <remarks>This could for example be the camera associated with a map.</remarks>
        /// </summary>
        ITypeIdStorage RelationID { get; set; }

        /// <summary>
        /// Get or sets the XML for the VisualElementStorage . 
        /// </summary>
        string DisplayXML { get; set; }

        /// <summary>
        /// Get or sets the Name of the VisualElementStorage.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the IBoundsStorage associated with this VisualElementStorage.
        /// </summary>
        IBoundsStorage Bounds { get; set; }

        /// <summary>
        /// Gets or sets the DateTime of the last update to the VisualElementStorage.
        /// </summary>
        DateTime Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the DateTime of the a chanche of the VisualElementStorage child was added.
        /// </summary>
        DateTime ChildTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the DateTime of the a chanche of the VisualElementStorage child was removed.
        /// </summary>
        DateTime ChildDeletedTimestamp { get; set; }
        
        /// <summary>
        /// Get if the VisualElementStorage is deleted.
        /// </summary>
        bool IsDeleted { get; }

        /// <summary>
        /// Deletes the DisplayXML.
        /// </summary>
        void DeleteDisplayXML();

        /// <summary>
        /// Sets Is Deleted
        /// </summary>
        void MarkAsDeleted();

       
        /// <summary>
        /// Get AccessListStorage for the Element.
        /// </summary>
        IAccessListStorage AccessList { get; }
      

    

        /// <summary>
        /// Load the VisualElementStorage from XML.
        /// </summary>
        /// <param name="node">XMLElement containing the entire VisualElementStorage</param>
        void LoadXML(System.Xml.XmlElement node);

        /// <summary>
        /// Returns the VisualElementStorage as XML.
        /// </summary>
        /// <param name="rootName">Name of the element in the document.</param>
        /// <returns>XML represntation of the VisualElementStorage object.</returns>
        string GetXML(string rootName);

        /// <summary>
        /// Gets a DataContract serializable object.
        /// </summary>
        VisualElement ToVisualElement();

        /// <summary>
        /// Gets a DataContract serializable object with minimal content.
        /// </summary>
        VisualElement ToMinimalVisualElement();


        /// <summary>
        /// Gets a Serialized SimpleVisualElement object.
        /// </summary>
        SimpleVisualElement ToSimpleVisualElement();

    }
}
