namespace VideoOS.Common.EnvironmentServices.Web
{
    /// <summary>
    /// The headers of an IHttpContent.
    /// </summary>
    public interface IHttpContentHeaders
    {
    }
}
