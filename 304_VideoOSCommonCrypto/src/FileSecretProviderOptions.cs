namespace VideoOS.Common.Crypto;

/// <summary>
/// Options with settings regarding where and how secret data is stored
/// </summary>
public class FileSecretProviderOptions
{
    /// <summary>
    /// Folder path, where secret data must be stored
    /// </summary>
    public string Folder { get; set; } = string.Empty;

    /// <summary>
    /// File name for temporary secrets
    /// </summary>
    public string TemporaryFileName { get; set; } = "idp.tmp";

    /// <summary>
    /// File name for permanent secrets
    /// </summary>
    public string PermanentFileName { get; set; } = "idp.sec";
}
