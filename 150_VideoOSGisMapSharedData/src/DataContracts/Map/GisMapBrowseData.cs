/*
 * Short map summary with only a Guid, a name and a note; GisMapData builds on it with layers, a
 * position, settings, view points and capabilities.
 */
using System;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Map
{
    [ClassDataProperty("GisMapBrowseData")]
    public class GisMapBrowseData : IUnknownDataProperties
    {
        [DataProperty]
        public Guid Id { get; set; }

        [DataProperty]
        public string Name { get; set; }

        [DataProperty]
        public string Note { get; set; }

        /// <summary>
        /// This property is untagged, so ClassDataPropertyUtil skips it when it lists the
        /// DataProperty members.
        /// </summary>
        public DataProperty[] UnknownData { get; set; }

        IUnknownClassData IUnknownInstance.UnknownInstance => new UnknownGisMapBrowseData();
    }
}
