/*
 * Device map item that adds no fields; only its type sets it apart from DeviceMapItemData.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Item
{
    [ClassDataProperty("CameraMapItemData")]
    public class CameraMapItemData : DeviceMapItemData
    {
    }
}
