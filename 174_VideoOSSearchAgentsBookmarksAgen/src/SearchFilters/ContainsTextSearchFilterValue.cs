/*
 * A filter value that holds the keyword text and which bookmark part to search, and raises Changed
 * when either one changes. It is stored as the text and the enum's number joined by one separator
 * character. Deserialize also accepts text with no separator, and then defaults the target to
 * HeaderAndDescription.
 */
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.BookmarksAgent.SearchFilters
{
    public class ContainsTextSearchFilterValue : FilterValueBase
    {
        /// <summary>
        /// A separator inside the text itself would split into more than two parts, and Deserialize
        /// would then return false.
        /// </summary>
        private const char _separator = '\u001B';
        
        private string _text;
        private WhereToSearchInEnum _whereToSearchIn;

        public string Text
        {
            set
            {
                // Changed is raised only on a real change, which stops the edit control's UpdateUI
                // round trip from repeating.
                if (_text != value)
                {
                    _text = value;
                    FireChangedEvent();
                }
            }
            get { return _text; }
        }

        public WhereToSearchInEnum WhereToSearchIn
        {
            set
            {
                if (_whereToSearchIn != value)
                {
                    _whereToSearchIn = value;
                    FireChangedEvent();
                }
            }
            get { return _whereToSearchIn; }
        }
        
        public override bool Deserialize(string data)
        {
            var substrings = data.Split(_separator);
            
            if(substrings.Length == 1)
            {
                // if only one substring backwards compatibility applies
                // fallback to default
                _text = substrings[0];
                _whereToSearchIn = WhereToSearchInEnum.HeaderAndDescription;
                FireChangedEvent();
                return true;
            }
            if (substrings.Length == 2) // correct serialized value
            {
                _text = substrings[0];
								if (!int.TryParse(substrings[1], out var whereToSearchIn))
                {
                    return false;
                }
								_whereToSearchIn = (WhereToSearchInEnum) whereToSearchIn;
                // Both fields were assigned directly without their setters, so Changed is raised
                // once here for both.
                FireChangedEvent();
                return true;
            }
            // incorrect serialized value
            return false;
        }

        public override string FallbackDisplayValue()
        {
            // Only the text is shown, not which part is searched.
            return Text;
        }

        public override string Serialize()
        {
            // Text "door" with Description gives "door", the separator, then "2", and a null Text
            // becomes an empty first part.
            return string.Join(_separator.ToString(), Text, (int)WhereToSearchIn);
        }
    }
}
