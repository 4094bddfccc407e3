namespace VideoOS.Common.EnvironmentServices.Web
{
    /// <summary>
    /// The headers of an IHttpResponseMessage.
    /// </summary>
    public interface IHttpResponseHeaders
    {
    }
}
