namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Holds client settings required for performing authentication.
    /// </summary>
    public interface IClientTokenSettings
    {
        /// <summary>
        /// The authentication client id.
        /// </summary>
        string ClientId { get; }
    }
}
