namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Interface for asynchronous requests that allows the user to cancel the requests
    /// </summary>
    public interface ICancelableRequest
    {
        /// <summary>
        /// Cancel the current asynchronous request
        /// </summary>
        bool Canceled { get; set; }
    }
}
