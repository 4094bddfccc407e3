/// <summary>
/// Groups version and build constants as compile-time strings; being abstract with a protected
/// constructor, it cannot be instantiated directly.
/// </summary>
public abstract class ProductInfo
{
    public const string Major = "10";
    public const string Minor = "1";
    public const string Build = "3100";
    public const string BuildDate = "25-04-2016 17:42:00";
    public const string Revision = "1";

    public const string ProductVersion = "10.1.3100.1";
    public const string CommunicationVersion = "10.1";

    protected ProductInfo() { }
}
