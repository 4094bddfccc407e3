namespace VideoOS.ConfigurationAPI
{
    /// <summary>
    /// Contains list with all available UI hints.
    /// </summary>
    public static class UIHints
    {

        /// <summary>
        /// No special
        /// </summary>
        public const string None = "";

        /// <summary>
        /// Used for the Command which will move for vertical (often used for each line in a table with - and + buttons)
        /// </summary>
        public const string DirectionVertical = "DirectionVertical";

        /// <summary>
        /// Used for the Command which will move for horisontal (often used for each line in a table with - and + buttons)
        /// </summary>
        public const string DirectionHorizontal = "DirectionHorizontal";

        /// <summary>
        /// Used for the Array/List type, to state it is a list of items and the Command will move items in a column with and - and + buttons 
        /// </summary>
        public const string ColumnVertical = "ColumnVertical";

        /// <summary>
        /// Used for an invoke result that a client shows as a message box (the management server's (082) task results)
        /// </summary>
        public const string MessageBox = "MessageBox";
    }
}
