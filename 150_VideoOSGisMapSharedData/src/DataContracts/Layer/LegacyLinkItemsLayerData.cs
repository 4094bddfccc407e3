/*
 * Map layer type with no fields of its own beyond MapLayerData.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
    [ClassDataProperty("LegacyLinkItemsLayerData")]
    public class LegacyLinkItemsLayerData : MapLayerData
    {
    }
}
