/*
 * Checks a ConfigurationItemPath, or a path string against a set of allowed item types and a
 * property key. One ValidateItemListPath overload also returns the parsed path through out.
 */
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Validators
{
    interface ICommonValidator
    {
        void ValidatePath(ConfigurationItemPath path);
        void ValidateItemListPath(string pathString, ISet<string> itemTypes, string propertyKey);
        void ValidateItemListPath(string pathString, ISet<string> itemTypes, string propertyKey, out ConfigurationItemPath path);
    }
}
