namespace VideoOS.GisMapSharedData.CustomHeader
{
    /// <summary>
    /// Used in both the client and server. Lets both parties know how to decypher the header
    /// </summary>
    public static class CustomHeaderNames
    {
        /// <summary>
        /// What the name of the header will be
        /// </summary>
        public const string TokenHeaderName = "Token";

        /// <summary>
        /// Both the server and client now know what namespace to use. That way there can never be an issue where
        /// the server cannot locate the header because the header was specified differently on the client side
        /// </summary>
        public const string HeaderNamespace = "http://gismap.example/2/GisMapCommand";
    }
}
