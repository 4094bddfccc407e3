/*
 * Checks whether a current value meets a needed value under a CompareType, for versions, plain
 * strings and platforms. Compare picks the kind of check: a needed value that contains a dot or
 * parses as an integer is compared as a Version, and any other value is compared as text with a
 * case-insensitive invariant comparison. ConvertVersionToString turns dotted text into the Version
 * that CompareVersions takes. In every comparison each Filter CompareType acts exactly like its
 * plain counterpart, and any CompareType with no case gives false.
 */
using System;
using Microsoft.Installer.ProductConfig;
using VideoOS.Installer.Common;

namespace VideoOS.Installer.Sequencer.Prerequisite
{
    public static class CompareHelper
    {

        public static bool CompareVersions(Version curVersion, Version neededVersion, CompareType compareType)
        {
            // Starts as true, and each case only sets it to false when the relation does not hold,
            // so an empty case list would pass everything.
            bool retVal = true;

            if(curVersion == null)
                return false;

            switch (compareType)
            {
                case CompareType.EqualTo:
                case CompareType.EqualFilter:
                    if (curVersion != neededVersion) retVal = false;
                    break;
                case CompareType.GreaterThan:
                case CompareType.GreaterThanFilter:
                    if (curVersion <= neededVersion) retVal = false;
                    break;
                case CompareType.GreaterThanEqualTo:
                case CompareType.GreaterThanEqualToFilter:
                    if (curVersion < neededVersion) retVal = false;
                    break;
                case CompareType.LessThan:
                case CompareType.LessThanFilter:
                    if (curVersion >= neededVersion) retVal = false;
                    break;
                case CompareType.LessThanEqualTo:
                case CompareType.LessThanEqualToFilter:
                    if (curVersion > neededVersion) retVal = false;
                    break;
                case CompareType.NotEqualTo:
                case CompareType.NotEqualToFilter:
                    if (curVersion == neededVersion) retVal = false;
                    break;
                default:
                    retVal = false;
                    break;
            }

            return retVal;
        }


        /// <summary>
        /// Uses the same relations as CompareVersions, with String.Compare in
        /// InvariantCultureIgnoreCase, so "Abc" EqualTo "aBC" is true. Order is by text, not by
        /// number, which is why Compare sends numeric-looking values to the Version path.
        /// </summary>
        private static bool CompareStrings(string curVersion, string neededVersion, CompareType compareType)
        {
            System.StringComparison comparison = System.StringComparison.InvariantCultureIgnoreCase;

            bool retVal = true;
            switch (compareType)
            {
                case CompareType.EqualTo:
                case CompareType.EqualFilter:
                    if (String.Compare(curVersion, neededVersion, comparison) != 0) retVal = false;
                    break;
                case CompareType.GreaterThan:
                case CompareType.GreaterThanFilter:
                    if (String.Compare(curVersion, neededVersion, comparison) <= 0) retVal = false;
                    break;
                case CompareType.GreaterThanEqualTo:
                case CompareType.GreaterThanEqualToFilter:
                    if (String.Compare(curVersion, neededVersion, comparison) < 0) retVal = false;
                    break;
                case CompareType.LessThan:
                case CompareType.LessThanFilter:
                    if (String.Compare(curVersion, neededVersion, comparison) >= 0) retVal = false;
                    break;
                case CompareType.LessThanEqualTo:
                case CompareType.LessThanEqualToFilter:
                    if (String.Compare(curVersion, neededVersion, comparison) > 0) retVal = false;
                    break;
                case CompareType.NotEqualTo:
                case CompareType.NotEqualToFilter:
                    if (String.Compare(curVersion, neededVersion, comparison) == 0) retVal = false;
                    break;

                default:
                    retVal = false;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Maps the platform enum name to the spelling expected in value: IA64 to "IA64", X64 to
        /// "AMD64" and X86 to "INTEL". Both sides are upper-cased, so "amd64" matches X64. Only
        /// EqualTo and NotEqualTo are handled, and both return false for a platform name outside
        /// these three, so NotEqualTo is not simply the negation of EqualTo.
        /// </summary>
        public static bool ComparePlatform(PlatformType platform, string value, CompareType compareType)
        {
            string systemPlatform = platform.ToString();
            switch (compareType)
            {
                case CompareType.EqualTo:
                    {
                        switch (systemPlatform.ToUpper())
                        {
                            case "IA64":
                                return (value.ToUpper() == "IA64") ? true : false;
                            case "X64":
                                return (value.ToUpper() == "AMD64") ? true : false;
                            case "X86":
                                return (value.ToUpper() == "INTEL") ? true : false;
                            default:
                                return false;
                        }
                    }
                case CompareType.NotEqualTo:
                    {

                        switch (systemPlatform.ToUpper())
                        {
                            case "IA64":
                                return (value.ToUpper() != "IA64") ? true : false;
                            case "X64":
                                return (value.ToUpper() != "AMD64") ? true : false;
                            case "X86":
                                return (value.ToUpper() != "INTEL") ? true : false;
                            default:
                                return false;
                        }
                    }
                default:
                    return false;
            }
        }

        internal static bool Compare(string checkVersion, string propValue, CompareType compareType)
        {
            if (IsVerison(propValue))
            {
                return CompareVersions(ConvertVersionToString(checkVersion), ConvertVersionToString(propValue), compareType);
            }

            return CompareStrings(checkVersion, propValue, compareType);
        }

        /// <summary>
        /// Any dot at all counts as a version, so text such as "a.b" also takes the Version path.
        /// There, Convert.ToInt32 throws FormatException on its non-numeric parts.
        /// </summary>
        private static bool IsVerison(string propValue)
        {
            int dump;
            if (propValue.Contains(".") || Int32.TryParse(propValue, out dump))
                return true;

            return false;
        }

        public static Version ConvertVersionToString(string neededVersion)
        {
            if (neededVersion == null)
            {
                return null; 
            }

            if (neededVersion.Length < 2)
            {
                neededVersion += ".0";
            }
            int major = 0;
            int minor = 0;
            int build = 0;
            int revision = 0;

            int index = neededVersion.IndexOf('.');
            if (index != -1)
            {
                major = Convert.ToInt32(neededVersion.Substring(0, index));

                // Drops the part just parsed and its dot, so the next IndexOf finds the following
                // separator. For "10.2.3", the text goes from "10.2.3" to "2.3" and then to "3".
                neededVersion = neededVersion.Substring(index + 1, neededVersion.Length - index - 1);
                index = neededVersion.IndexOf('.');
                if (index != -1)
                {
                    minor = Convert.ToInt32(neededVersion.Substring(0, index));
                    neededVersion = neededVersion.Substring(index + 1, neededVersion.Length - index - 1);
                    index = neededVersion.IndexOf('.');
                    if (index != -1)
                    {
                        build = Convert.ToInt32(neededVersion.Substring(0, index));
                    }
                    else
                    {
                        build = Convert.ToInt32(neededVersion);
                    }
                }
                else
                {
                    minor = Convert.ToInt32(neededVersion);
                }
            }
            else
            {
                major = (neededVersion == "-1") ? 0 : Convert.ToInt32(neededVersion);
            }
            return new System.Version(major, minor, build, revision);
        }
    }
}
