/*
 * Stored visualization text with a timestamp, XML load and save, and conversion to and from
 * VisualizationState.
 */
using System;
using System.Xml;
using VideoOS.EventServer.Maps.Domain.Dto;

namespace VideoOS.EventServer.Maps.Domain.Status
{
    public interface IVisualizationStateStorage
    {
        void Update(VisualizationState visualizationState);

        string Visualization { get; set; }

        DateTime Timestamp { get; set; }

        void LoadXML(XmlNode node);

        string GetXML(string rootName);

        VisualizationState ToVisualizationState();
    }
}
