namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// Options grid help topics
    /// </summary>
    public enum OptionGridHelpTopic
    {
        /// <summary>
        ///  Default topic
        /// </summary>
        None = 0,
        /// <summary>
        /// Application options help topic
        /// </summary>
        Application = 519,
        /// <summary>
        /// Panes options help topic
        /// </summary>
        Panes = 620,
        /// <summary>
        /// Functions options help topic
        /// </summary>
        Functions = 622,
        /// <summary>
        /// Advancecd options help topic
        /// </summary>
        Advanced = 639,
        /// <summary>
        /// Time line options help topic
        /// </summary>
        Timeline = 624,
        /// <summary>
        /// Export options help topic
        /// </summary>
        Export = 626
    }
}
