using System;
using System.Xml;
using VideoOS.Event.Server.WebService.Map;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// Provides all methods ande properties to cerate a TypeIdStorage object.
    /// <remarks>This type of Objects is used to store references to objects define by type and id.</remarks>
    /// <remarks>It is used to stored references to all elements stored in Database.</remarks>
    /// </summary>
    public interface ITypeIdStorage
    {
        /// <value>
        /// Get or ses the Id for Element.
        /// </value>
        string Id { get; set; }

        /// <value>
        /// Get or ses the Type for Element.
        /// </value>
        Guid Type { get; set; }

        /// <value>
        /// Get or ses the serverId for Element.
        /// </value>
        Guid ServerId { get; set; }

        /// <summary>
        /// Load the TypeId.
        /// </summary>
        /// <param name="node">Node containing the data to be loaded.</param>
        void LoadXml(XmlElement node);

        /// <summary>
        /// Get the TypeId in Xml format.
        /// </summary>
        /// <param name="rootName">Name of the element in the document.</param>
        /// <returns>The TypeId in Xml format.</returns>
        string GetXml(string rootName);
        
        /// <summary>
        /// Get the the WebService TypeId
        /// </summary>
        TypeID ToTypeId();
    }
}
