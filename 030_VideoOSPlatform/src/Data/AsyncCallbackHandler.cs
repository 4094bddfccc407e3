namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Delegate called when an asynchronous request has completed.
    /// </summary>
    /// <param name="result">Result of the request.</param>
    /// <param name="state">State given by the caller.</param>
    public delegate void AsyncCallbackHandler(object result, object state);
}
