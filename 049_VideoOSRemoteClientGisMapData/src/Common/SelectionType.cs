namespace VideoOS.RemoteClient.GisMapData.Common;

/// <summary>
/// NotSet is the default value, so it means no selection type has been chosen yet.
/// </summary>
public enum SelectionType
{
    NotSet,
    SingleItem,
    Batch
}
