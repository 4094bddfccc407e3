namespace VideoOS.Mobile.ReverseProxy
{
    /// <summary>
    /// Turns the path a client asked the proxy for into the path asked of the service.
    /// </summary>
    public interface IPathMapper
    {
        string Map(string path);
    }

    /// <summary>
    /// The service is asked for the path the client asked for.
    /// </summary>
    public class IdentityPathMapper : IPathMapper
    {
        public string Map(string path)
        {
            return path;
        }
    }

    /// <summary>
    /// The path's source base (compared without regard to case) is replaced by the target base, e.g.
    /// "/api/rest/v1" with ("/api", "/gateway") becomes "/gateway/rest/v1"; other paths stay as they are.
    /// </summary>
    public class PathMapper : IPathMapper
    {
        private readonly string _sourceBase;
        private readonly string _targetBase;

        public PathMapper(string sourceBase, string targetBase)
        {
            _sourceBase = sourceBase.TrimEnd('/');
            _targetBase = targetBase.TrimEnd('/');
        }

        public string Map(string path)
        {
            if (!path.StartsWith(_sourceBase, System.StringComparison.OrdinalIgnoreCase))
                return path;
            return _targetBase + path.Substring(_sourceBase.Length);
        }
    }
}
