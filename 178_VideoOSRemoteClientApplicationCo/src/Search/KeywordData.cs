/*
 * Keyword data handed out by providers: its text, its visibility and a score weight that the
 * builder adds for each occurrence. The shorter constructors default the weight to 1.0, and the
 * shortest one also defaults to visible.
 */
namespace VideoOS.RemoteClient.Application.Components.Search
{
    public class KeywordData
    {
        public string Text { get; private set; }

        public bool Visible { get; private set; }

        public double ScoreFactor { get; private set; }

        public KeywordData(string text, bool visible, double scoreFactor)
        {
            Text        = text;
            Visible     = visible;
            ScoreFactor = scoreFactor;
        }

        public KeywordData(string text, bool visible) : this(text, visible, 1.0) 
        { }

        public KeywordData(string text) : this(text, true, 1.0)
        { }
        
    }
}
