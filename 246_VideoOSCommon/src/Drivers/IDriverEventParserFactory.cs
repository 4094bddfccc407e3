namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Interface used to create the event parser which can convert the binary formatted event buffer to XML
    /// *Note* CreateInstance method must be thread safe.
    /// </summary>
    public interface IDriverEventParserFactory
    {
        /// <summary>
        /// Create an event parser.
        /// </summary>
        /// <returns>The parser.</returns>
        IDriverEventParser CreateInstance();

    }

}
