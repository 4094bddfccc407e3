namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    /// <summary>
    /// This exception should be thrown by the loading of an export when trying to load a bundle containing a Non-Fips compliant export
    /// </summary>
    public class OfflineFipsAlgorithmException : System.InvalidOperationException
    {
        /// <inheritdoc />
        public override string Message { get; } = "While loading an export a non-compliant Fips encrypting algorithm was detected.";
    }
}
