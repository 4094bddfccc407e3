namespace VideoOS.RemoteClient.Application.Data.Options;

/// <summary>
/// A possible selection of a CustomOption.
/// </summary>
public class CustomOptionValue
{
    /// <summary>
    /// ValueId is the key that SetValue matches and that is written to XML.
    /// </summary>
    public object Value { get; set; }
    public string DisplayName { get; set; }
    public string ValueId { get; set; }
}
