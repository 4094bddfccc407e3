namespace VideoOS.Mobile.Portable.ViewGroupItem
{
    /// <summary>
    /// Group and Folder share the value 0, so they cannot be told apart once stored or serialized
    /// as a number. A switch on this enum must list only one of them, and converting 0 to text
    /// yields a single name for both.
    /// </summary>
    public enum ViewItemType
    {
        /// <summary>
        /// Grouping if values are nested in other GroupItems
        /// </summary>
        Group = 0,

        /// <summary>
        /// Folder is an alias for Group
        /// </summary>
        Folder = 0,

        /// <summary>
        /// Layout with defined amount of cameras and placement of them 
        /// </summary>
        View = 1,

        /// <summary>
        /// Camera item
        /// </summary>
        Camera = 2,

        /// <summary>
        /// Carousel Value will contain list of attributes for each state the carousel needs to support.
        /// </summary>
        Carousel = 3,

        /// <summary>
        /// Map value will contain a list of attributes about map like size and positioning within its parent.
        /// Each camera will need a cordinate for it to be displayed
        /// Some attributes might need to be supported but should be determined by the type of map
        /// </summary>
        Map = 4,

        /// <summary>
        /// Microphone Used to interact with server
        /// </summary>
        Microphone = 5,

        /// <summary>
        /// Speaker Used to interact with server
        /// </summary>
        Speaker = 6,

        /// <summary>
        /// Item containing metadata.
        /// </summary>
        Metadata = 7,

        Playlist = 8,

        CaptureProgram = 9,

        MobileServer = 10,

        /// <summary>
        /// A view whose layout the client arranges (no platform kind)
        /// </summary>
        FlexView = 11,

        /// <summary>
        /// A microphone placed in a view item (smart map)
        /// </summary>
        MicrophoneInViewItem = 12,

        /// <summary>
        /// A speaker placed in a view item (smart map)
        /// </summary>
        SpeakerInViewItem = 13
    }
}
