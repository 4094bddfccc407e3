/*
 * Map layer type with no fields beyond those of MapLayerData.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
	[ClassDataProperty("BuildingLayerData")]
	public class BuildingLayerData : MapLayerData
	{
	}
}
