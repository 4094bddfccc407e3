namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// What the map dialog (CreateMapPopup) is opened for: a new map, a new name, a new background image, the home map,
    /// or the map that a hot zone links to.
    /// </summary>
    internal enum MapChange
    {
        NewMap,
        Rename,
        BackgroundImage,
        HomeMap,
        HotzoneMap,
        /// <summary>The name under which MapSelection's result handling reads a background image change.</summary>
        Image = BackgroundImage
    }
}
