/*
 * Layer contract that adds a visibility flag, an Extent rectangle and a level Guid to
 * MapLayerBrowseData. It lists IUnknownInstance again so that its placeholder is an
 * UnknownMapLayerData.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
	[ClassDataProperty("MapLayerData")]
    public class MapLayerData : MapLayerBrowseData, IUnknownInstance 
    {
		[DataProperty]
		[JsonProperty("isVisible")]
		public bool IsVisible { get; set; }

		[DataProperty]
		[JsonProperty("extent")]
		public Rectangle Extent { get; set; }

		[DataProperty]
		[JsonProperty("levelId")]
		public Guid LevelId { get; set; }

        #region IUnknownInstance Members

        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance
        {
            // Each access returns a new UnknownMapLayerData.
            get { return new UnknownMapLayerData(); }
        }

        #endregion
    }
}
