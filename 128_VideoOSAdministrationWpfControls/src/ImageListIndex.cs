namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// The icons of the advanced threshold tree in the client's image list (whose indices are
    /// <see cref="IconDefinition"/>): servers and disks at the root, camera groups, cameras.
    /// </summary>
    internal enum ImageListIndex
    {
        Root = IconDefinition.Recorder,
        Group = IconDefinition.FolderClosed,
        Camera = IconDefinition.Camera,
    }
}
