namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Server-side details of a camera that SerializableInvestigation adds to its item.
    /// </summary>
    public interface IInvestigationCameraParams
    {
        string Name { get; }
        string SrcWidth { get; }
        string SrcHeight { get; }
    }
}
