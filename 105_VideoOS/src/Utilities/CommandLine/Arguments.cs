using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace VideoOS.Utilities.CommandLine
{
    /// <summary>
    /// Arguments class
    /// </summary>
    public class Arguments : IEnumerable<KeyValuePair<string, string>>
    {
        /// <summary>
        /// Splits off a leading "-", "--" or "/" and the first "=", so "--name=val" yields ["",
        /// "name", "val"] and a bare value yields one part.
        /// </summary>
        private const string SPLIT_REGEX = @"^-{1,2}|^/|=";
        /// <summary>
        /// Strips one optional quote from each end of a value.
        /// </summary>
        private const string REMOVE_REGEX = @"^['""]?(.*?)['""]?$";

        /// <summary>
        /// Initializes a new instance of the <see cref="Arguments"/> class.
        /// </summary>
        /// <param name="args">Arguments as given by system.</param>
        public Arguments(string[] args)
        {
            Parameters = new StringDictionary();

            Regex aSplitRegEx = new Regex(SPLIT_REGEX, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            Regex aRemoveRegEx = new Regex(REMOVE_REGEX, RegexOptions.IgnoreCase | RegexOptions.Compiled);

            string aParamName = null;

            foreach (string anArg in args)
            {
                // The limit of 3 keeps any later "=" inside the value.
                string[] aParts = aParamName != null && !anArg.StartsWith("-") && !anArg.StartsWith("/")
                    ? new[] { anArg }
                    : aSplitRegEx.Split(anArg, 3);
                switch (aParts.Length)
                {
                    // Found a value (for the last parameter found (space seperator))
                    case 1:
                    {
                        if (aParamName != null)
                        {
                            // The first value given for a name wins; later duplicates are dropped.
                            if (!Parameters.ContainsKey(aParamName))
                            {
                                aParts[0] = aRemoveRegEx.Replace(aParts[0], "$1");
                                Parameters.Add(aParamName, aParts[0]);
                            }
                            // A value is consumed once; a further bare value with no name before
                            // it is skipped.
                            aParamName = null;
                        }
                        // else Error: no parameter waiting for a value (skipped)
                        break;
                    }
                    // Found just a parameter ==> set its value to "true"
                    case 2:
                        {
                            // "name=value" without a leading dash or slash is read as "-name=value".
                            if (aParts[0].Length > 0)
                            {
                                aParts = new[] { "", aParts[0], aParts[1] };
                                goto case 3;
                            }
                            // A new name closes the previous one, which had no value, as a switch
                            // set to "true".
                            if (aParamName != null)
                            {
                                if (!Parameters.ContainsKey(aParamName))
                                {
                                    Parameters.Add(aParamName, "true");
                                }
                            }
                            aParamName = aParts[1];
                            break;
                        }
                    // Parameter with value, the simle case where we have value AND parameter
                    case 3:
                        {
                            if (aParamName != null)
                            {
                                if (!Parameters.ContainsKey(aParamName))
                                    Parameters.Add(aParamName, "true");
                            }

                            // The "=" form assigns the value at once and leaves no name waiting.
                            aParamName = aParts[1];

                            if (!Parameters.ContainsKey(aParamName))
                            {
                                aParts[2] = aRemoveRegEx.Replace(aParts[2], "$1");
                                Parameters.Add(aParamName, aParts[2]);
                            }

                            aParamName = null;
                            break;
                        }
                }
            }
            // Catch last parameter without value
            if (aParamName != null)
            {
                if (!Parameters.ContainsKey(aParamName))
                    Parameters.Add(aParamName, "true");
            }
        }

        private Arguments()
        {
            Parameters = new StringDictionary();
        }

        /// <summary>
        /// Only existing keys are copied; a replacement whose key is not already present is not
        /// added.
        /// </summary>
        public Arguments Clone(Dictionary<string, string> replacements)
        {
            Arguments clone = new Arguments();
            foreach (string key in Parameters.Keys)
            {
                if (replacements.ContainsKey(key))
                {
                    clone.Parameters[key] = replacements[key];
                }
                else
                {
                    clone.Parameters[key] = Parameters[key];
                }
            }

            return clone;
        }

        public string this[string parameter]
        {
            get { return (Parameters[parameter]); }
        }

        public string BuildCommandLineArgs(IList includeOnlyKeys = null, IList excludeArguments = null)
        {
            List<string> includeKeys = new List<string>();
            if(includeOnlyKeys != null)
            foreach (string s in includeOnlyKeys)
            {
                // Keys are compared lower-case; StringDictionary already stores keys lower-cased.
                includeKeys.Add(s.ToLower());
            }
            List<string> notIncluded = new List<string>();

            if(excludeArguments != null)
            foreach (string s in excludeArguments)
                notIncluded.Add(s.ToLower());

            StringBuilder sb = new StringBuilder("");

            foreach (string key in Parameters.Keys)
            {
                string lowerKey = key.ToLower();
                // An empty include list means all keys are included; exclusions are then applied.
                if (includeKeys.Count > 0 && !includeKeys.Contains(lowerKey))
                    continue;

                if (notIncluded != null && notIncluded.Contains(lowerKey))
                    continue;
                // Every key is written with one dash and a space. A value containing spaces is
                // quoted, unless a caller already quoted it, so it stays one argument when parsed
                // again.
                string value = Parameters[key];
                if (value != null && value.Contains(" ") && !value.StartsWith("\""))
                    value = "\"" + value + "\"";
                sb.Append("-" + key + " " + value + " ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Stores the Parameters
        /// </summary>
        protected StringDictionary Parameters { get; set; }

        #region Implementation of IEnumerable<out KeyValuePair<string,string>>

        /// <summary>
        /// Returns an enumerator that can iterate through the argument key/value pairs.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return Parameters.Cast<DictionaryEntry>().Select( e => new KeyValuePair<string, string>( e.Key as string, e.Value as string ) ).GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that can iterate through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
