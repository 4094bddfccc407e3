namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// The criteria of an end point's sequences (time bounds, search values), handed through the
    /// cursors to the ISequenceLoader that knows its type.
    /// </summary>
    public interface ISequenceLoaderFilter
    {
    }
}
