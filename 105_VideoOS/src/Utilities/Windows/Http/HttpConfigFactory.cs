using VideoOS.Utilities.Windows.Http.Internal;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Opens http.sys configuration sessions.
    /// </summary>
    public class HttpConfigFactory : IHttpSysConfigFactory
    {
        public static HttpConfigFactory Instance { get; } = new HttpConfigFactory();

        public IHttpSysConfig CreateConfig()
        {
            return new HttpSysConfig();
        }

        public IHttpSysConfigReader CreateConfigReader()
        {
            return new HttpSysConfig();
        }
    }
}
