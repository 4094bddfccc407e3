using VideoOS.Common.Crypto;

namespace VideoOS.GatewayService.Common.Token;

/// <summary>
/// Adds a check that the temporary secret is readable without needing the private secret.
/// </summary>
public class SecretHandlerCheckExt : SecretHandler, ISecretHandlerCheckExt
{
    private readonly ISecretProvider _provider;

    /// <summary>
    /// Creates instance of <see cref="ISecretHandlerCheckExt"/>
    /// </summary>
    /// <param name="provider"></param>
    public SecretHandlerCheckExt(ISecretProvider provider) : base(provider)
    {
        _provider = provider;
    }


    /// <summary>
    /// Check if environment is set up to provide a secret, defined as the temp secret file is correct format.
    /// Note that the private secret does not have to be present.
    /// </summary>
    /// <returns>True if environment is set up for provisioning secret</returns>
    public bool TempSecretExists()
    {
        try
        {
            // A format error surfaces as SecretException and is reported as false rather than
            // thrown.
            return _provider.ReadTempSecret() != null;
        } catch (SecretException)
        {
            return false;
        }
    }
}
