namespace VideoOS.RemoteClient.GisMapData.Common;

/// <summary>
/// NotSet is the default value, so it means no selection type has been chosen yet.
/// </summary>
public enum SelectionType
{
    NotSet,
    SingleItem,
    Batch,

    // The same kinds under the names that the Smart Map plug-in (093) selects with: a click or a programmatic selection of
    // items (its selection helper handles them as a fence selection), and a marquee (a rectangle).
    Fence = SingleItem,
    TrySelect = SingleItem,
    Custom = SingleItem,
    Replace = SingleItem,
    SameType = SingleItem,
    Rectangle = Batch,
    NoPoints = Batch
}
