/*
 * Turns an argument array into a name-to-value lookup and can rebuild a command-line string from
 * it. The constructor walks the arguments once, keeping a pending parameter name in
 * CurrentParameter until a value or the next name arrives. A name with no value is stored as
 * "true", and the first value given for a name wins. The indexer reads the resulting dictionary,
 * and BuildCommandlineArgs writes it back out as "-name value" pairs, optionally filtered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Text;

namespace VideoOS.Common.Utilities.CommandLine
{
    /// <summary>
    /// Class for parsing command line arguments.
    /// </summary>
    public class Arguments
    {
        /// <summary>
        /// StringDictionary stores keys in lower case, so later lookups are case-insensitive.
        /// </summary>
        protected StringDictionary Parameters;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Args">The array of arguments to parse</param>
        /// Valid formats for parameters are /X, -X, --X and X=Y. The parameter value can be quoted. The matching name and value is stored in the parameters dictionary.
        public Arguments(string[] Args)
        {
            Parameters = new StringDictionary();
            // Splits on a leading "-", "--" or "/" and on "=". For example, "-a=b" becomes ["",
            // "a", "b"], "--v" becomes ["", "v"], "a=b" becomes ["a", "b"] and a plain "x" stays
            // ["x"].
            Regex Spliter = new Regex(@"^-{1,2}|^/|=", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Removes at most one leading and one trailing quote of either kind, so "'abc'"
            // becomes abc.
            Regex Remover = new Regex(@"^['""]?(.*?)['""]?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Holds a name that is still waiting for its value from the next argument.
            string CurrentParameter = null;
            string[] Parts;
            foreach (string ValueString in Args)
            {
                // With a limit of 3, "-a=b=c" gives ["", "a", "b=c"], so only the first "="
                // separates name from value.
                Parts = Spliter.Split(ValueString, 3);
                switch (Parts.Length)
                {
                    case 1:
                        // A bare value with no pending name is dropped.
                        if (CurrentParameter != null)
                        {
                            if (!Parameters.ContainsKey(CurrentParameter))
                            {
                                Parts[0] = Remover.Replace(Parts[0], "$1");
                                Parameters.Add(CurrentParameter, Parts[0]);
                            }
                            CurrentParameter = null;
                        }
                        continue;
                    case 2:
                        // An "a=b" form has no prefix, so it is reshaped into the three-part
                        // layout and handled by the pair code below.
                        if (Parts[0].Length > 0)
                        {
                            Parts = new string[] { "", Parts[0], Parts[1] };
                            break;
                        }
                        // A new prefixed name arrives while another is pending, so the earlier one
                        // becomes a flag. For example, "-x -y" stores x=true and leaves y pending.
                        if (CurrentParameter != null)
                        {
                            if (!Parameters.ContainsKey(CurrentParameter))
                                Parameters.Add(CurrentParameter, "true");
                        }
                        CurrentParameter = Parts[1];
                        continue;
                    case 3:
                        break;
                    default:
                        continue;
                }

                //Find match.
                if (CurrentParameter != null)
                {
                    // A pending name with no value becomes a flag before the new pair is stored.
                    if (!Parameters.ContainsKey(CurrentParameter))
                        Parameters.Add(CurrentParameter, "true");
                }
                CurrentParameter = Parts[1];
                if (!Parameters.ContainsKey(CurrentParameter))
                {
                    Parts[2] = Remover.Replace(Parts[2], "$1");
                    Parameters.Add(CurrentParameter, Parts[2]);
                }
                CurrentParameter = null;
            }
            // A name left pending at the end, as in the single argument "-v", is stored as v=true.
            if (CurrentParameter != null)
            {
                if (!Parameters.ContainsKey(CurrentParameter))
                    Parameters.Add(CurrentParameter, "true");
            }
        }

        /// <summary>
        /// Retrieve a parameter value. Returns null if the parameter does not exist.
        /// </summary>
        public string this[string Param]
        {
            // Returns null for an unknown name. Keys are matched case-insensitively.
            get { return (Parameters[Param]); }
        }

        /// <summary>
        /// Build a commandline arguments string based on the Parameters StringDictionary.
        /// </summary>
        /// <param name="includeOnlyKeys">List of keys. Only parameters whose keys are included in this list will be returned.</param>
        /// <param name="excludeKeys">List of keys. Parameters whose keys are included in this list will NOT be returned.</param>
        /// <returns></returns>
        public string BuildCommandlineArgs(IList includeOnlyKeys, IList excludeKeys)
        {
            // An empty include list means no include filter. Otherwise only the listed keys pass.
            List<string> includeOnly = new List<string>();
            if (includeOnlyKeys != null)
            {
                foreach (string key in includeOnlyKeys)
                    includeOnly.Add(key.ToLower());
            }

            List<string> exclude = new List<string>();
            if (excludeKeys != null)
            {
                foreach (string key in excludeKeys)
                    exclude.Add(key.ToLower());
            }

            StringBuilder s = new StringBuilder("");
            string keyLower;
            foreach (string key in Parameters.Keys)
            {
                keyLower = key.ToLower();
                // Keys are lowercased on both sides, so filtering ignores case.
                if (includeOnly.Count > 0 && !includeOnly.Contains(keyLower))
                    continue;
                if (exclude != null && exclude.Contains(keyLower))
                    continue;

                string value = Parameters[key];
                // Values containing a space are wrapped in double quotes so they stay one
                // argument.
                if (value != null && value.Contains(" "))
                    value = "\"" + value + "\"";
                // Writes each pair with a trailing space. For example, {name="a b", v="true"}
                // yields -name "a b" -v true, in dictionary enumeration order.
                s.Append("-" + key + " " + value + " ");
            }

            return s.ToString();
        }
    }
}
