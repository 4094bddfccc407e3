/*
 * Point map item with no fields of its own; LinkMapItemData and LegacyLinkMapItemData derive from
 * it.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Item
{
	[ClassDataProperty("PointLinkMapItemData")]
	public class PointLinkMapItemData : PointMapItemData
	{
	}
}
