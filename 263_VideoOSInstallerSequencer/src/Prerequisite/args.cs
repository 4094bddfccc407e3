/*
 * Holds ten text settings with lowercase names, each read and written through a property backed by
 * its own private field. There is no validation, conversion or default, so every value stays null
 * until it is set and is kept exactly as given.
 */
namespace VideoOS.Installer.Sequencer.Prerequisite
{
    /// <summary>
    /// parameter
    /// </summary>
    public class args
    {
        /// <summary>
        /// All ten fields are changed only through their matching property setters.
        /// </summary>
        private string _group;
        private string _product;
        private string _downloadpage;
        private string _language;
        /// <summary>
        /// Kept as raw text. CompareHelper.ConvertVersionToString can parse such a dotted string,
        /// but this class does no parsing.
        /// </summary>
        private string _version;
        private string _referencedfile;
        private string _sourcefiles;
        /// <summary>
        /// Held as a string rather than a bool, so any text is stored unchanged and nothing here
        /// interprets it.
        /// </summary>
        private string _showwithalllanguages;
        /// <summary>
        /// Stored as given. Nothing in this class checks it against platform names or changes its
        /// case.
        /// </summary>
        private string _platform;
        private string _displayname;
        /// <summary>
        /// group
        /// </summary>
        public string group
        {
            // Plain pass-through, like every other property here. A setter stores the value
            // without trimming or null checks.
            get { return _group; }
            set { _group = value; }
        }

        /// <summary>
        /// product
        /// </summary>
        public string product
        {
            get { return _product; }
            set { _product = value; }
        }

        /// <summary>
        /// downloadpage
        /// </summary>
        public string downloadpage
        {
            get { return _downloadpage; }
            set { _downloadpage = value; }
        }

        /// <summary>
        /// language
        /// </summary>
        public string language
        {
            get { return _language; }
            set { _language = value; }
        }

        /// <summary>
        /// version
        /// </summary>
        public string version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// referencedfile
        /// </summary>
        public string referencedfile
        {
            get { return _referencedfile; }
            set { _referencedfile = value; }
        }

        /// <summary>
        /// sourcefiles
        /// </summary>
        public string sourcefiles
        {
            get { return _sourcefiles; }
            set { _sourcefiles = value; }
        }

        /// <summary>
        /// showwithalllanguages
        /// </summary>
        public string showwithalllanguages
        {
            get { return _showwithalllanguages; }
            set { _showwithalllanguages = value; }
        }

        /// <summary>
        /// platform
        /// </summary>
        public string platform
        {
            get { return _platform; }
            set { _platform = value; }
        }

        /// <summary>
        /// displayname
        /// </summary>
        public string displayname
        {
            get { return _displayname; }
            set { _displayname = value; }
        }
    }
}
