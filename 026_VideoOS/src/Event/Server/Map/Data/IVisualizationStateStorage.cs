using System;
using System.Xml;
using VideoOS.Event.Server.WebService.Status;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// Holds the all methods and properties needed to create or modify a VisualizationStateStorage objects.
    /// </summary>
    public interface IVisualizationStateStorage
    {
        /// <summary>
        /// Updates the entire object with values provided by a VisualizationState object.
        /// </summary>
        /// <param name="visualizationState">A VisualizationState object.</param>
        void Update(VisualizationState visualizationState);

        /// <summary>
        /// Gets or sets the Visualization.
        /// </summary>
        string Visualization { get; set; }

        /// <summary>
        /// Gets or sets DateTime of an update.
        /// </summary>
        DateTime Timestamp { get; set; }
        /// <summary>
        /// Loads a VisualizationStateStorage object from XML.
        /// </summary>
        /// <param name="node">XML representation of the VisualizationStateStorage.</param>
        void LoadXML(XmlNode node);

        /// <summary>
        /// Gets the VisualizationStateStorage as XML.
        /// </summary>
        /// <param name="rootName">Name of the element in the document.</param>
        /// <returns>The VisualizationStateStorage as XML.</returns>
        string GetXML(string rootName);

        /// <summary>
        /// Creates and returns a serializable VisualizationState object.
        /// </summary>
        /// <returns>A serializable VisualizationState object.</returns>
        VisualizationState ToVisualizationState();
    }
}
