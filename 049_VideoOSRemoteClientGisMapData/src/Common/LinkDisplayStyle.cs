/*
 * Chooses whether a link shows its icon with text or alone.
 */
namespace VideoOS.RemoteClient.GisMapData.Common;

public enum LinkDisplayStyle
{
    IconAndText,
    IconOnly
}
