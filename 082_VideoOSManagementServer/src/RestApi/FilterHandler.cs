/*
 * Filters which child resources and fields a REST response includes, based on two request strings.
 * SetIncludeChildren parses a list such as "cameras(name,id),hardware" into a map from resource
 * name to field list. SetIncludeFields parses a "(a,b)" list that applies only to the resource
 * named by SetRootResourceName. IncludeResourceName, IncludeField, Any and None then read those
 * three fields. Anything not yet configured is treated as "include everything", so a filter method
 * called before the setters includes all resources and fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace VideoOS.Management.Server.RestApi
{
    public class FilterHandler
    {
        /// <summary>
        /// Null until SetIncludeChildren runs. A key mapped to null means all of that resource's
        /// fields; otherwise the key maps to its listed fields.
        /// </summary>
        private Dictionary<string, Collection<string>> _resourceNameFields;
        /// <summary>
        /// Null means every field of the root resource is included.
        /// </summary>
        private Collection<string> _rootFields;
        private string _rootResourceName;

        internal FilterHandler()
        {
        }
        internal void SetRootResourceName(string rootResourceName)
        {
            _rootResourceName = rootResourceName;
        }

        internal void SetIncludeChildren(string value)
        {
            _resourceNameFields = new Dictionary<string, Collection<string>>();
            // Splits on commas that are not inside parentheses, trimming whitespace around them.
            // For example, "cameras(name,id), hardware" yields "cameras(name,id)" and "hardware".
            string pattern = @"\s*,\s*(?![^(]*\))";
            var matches = Regex.Split(value, pattern);

            foreach (var chidrenSelect in matches)
            {
                if (string.IsNullOrEmpty(chidrenSelect))
                    continue;

                // For "cameras(name,id)" this gives "cameras", "name", "id", "". The trailing
                // empty element comes from the closing ')'.
                var splitted = chidrenSelect.Split(',','(',')');
                if (string.IsNullOrWhiteSpace(splitted[0]))
                    continue;   // Missing resourceature name, just ignore it

                string resourceName = splitted[0];
                // A bare name such as "hardware" has no field list, so it is stored with null to
                // include all its fields.
                if (splitted.Length == 1)
                {
                    _resourceNameFields[resourceName] = null;
                    continue;
                }

                Collection<string> fields = new Collection<string>();
                // The final element must be empty, which holds only when the entry ends with ')'.
                // "cameras(name" or "cameras(name)x" leave a non-empty last element and throw.
                if (!string.IsNullOrEmpty(splitted[splitted.Length - 1]))
                {
                    throw new ArgumentException("Incorrect formatted includeChildren format");
                }
                for (int i = 1; i < splitted.Length-1; i++)
                {
                    fields.Add(splitted[i]);
                }
                // A resource named twice keeps only its last field list.
                _resourceNameFields[resourceName] = fields;
            }
        }

        internal void SetIncludeFields(string paranCommaList)
        {
            // Requires at least one character between the parentheses, so "()" and "name" are both
            // rejected.
            if (paranCommaList.Length < 3 || paranCommaList[0] != '(' || paranCommaList[paranCommaList.Length-1] != ')')
            {
                throw new ArgumentException("Incorrect formatted includeFields value");
            }
            paranCommaList = paranCommaList.Substring(1,paranCommaList.Length-2);
            string[] nameValue = paranCommaList.Split(',');
            _rootFields = new Collection<string>(nameValue);
        }

        internal List<string> ResourceNames
        {
            get
            {
                if (_resourceNameFields == null)
                    return new List<string>();
                return new List<string>(_resourceNameFields.Keys);
            }
        }

        internal bool IncludeResourceName(string resourceName)
        {
            if (_resourceNameFields == null)
                return true;
            
            // Resource names match ignoring case here. The dictionary lookup in IncludeField uses
            // the dictionary's default comparison.
            foreach ( string field in _resourceNameFields.Keys)
            {
                if (string.Compare(resourceName, field, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }
            return false;
        }

        internal bool Any()
        {
            if (_resourceNameFields != null && _resourceNameFields.Any())
                return true;
            return false;
        }

        internal bool None()
        {
            return !Any();
        }

        internal bool IncludeField(string resourceName, string fieldName)
        {
            // The root resource is checked only against includeFields, never against the
            // includeChildren map.
            if (resourceName == _rootResourceName)
            {
                return _rootFields == null || _rootFields.Contains(fieldName);
            }

            if (_resourceNameFields == null)
                return true;
            // A resource absent from the includeChildren map keeps all its fields.
            if (!_resourceNameFields.TryGetValue(resourceName, out var field))
                return true;
            
            return field == null || field.Contains(fieldName);
        }
    }
}
