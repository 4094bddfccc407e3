/*
 * Holds the settings of one IIS handler mapping as read-only properties, each set once in the
 * constructor. ResponseBufferLimit is always 0, because the constructor takes no argument for it.
 */
namespace VideoOS.Server.Admin.Utilities {
    /// <summary>
    /// HandlerMapping contains the data needed for IIS 7 to handle a mime-type
    /// </summary>
    public class HandlerMapping
    {
        public string Name { get; }
        public string Path { get; }
        public string Verb { get; }
        public string Module { get; }
        public string ScriptProcessor { get; }
        public string RequireAccess { get; }
        public int ResponseBufferLimit { get; }

        public HandlerMapping(string name, string path, string verbs, string module, string scriptProcessor, string requireAccess)
        {
            Name = name;
            Path = path;
            // The verbs argument is stored unchanged in Verb.
            Verb = verbs;
            Module = module;
            ScriptProcessor = scriptProcessor;
            RequireAccess = requireAccess;
            ResponseBufferLimit = 0;
        }
    }
}
