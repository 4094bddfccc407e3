/*
 * Holds a comma-separated include list from the query string. Parts are not trimmed and matching
 * is exact, so "a, b" contains " b" but not "b".
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    [TypeConverter(typeof(StringToIncludeQueryParameterConverter<IncludeQueryParameter>))]
    public class IncludeQueryParameter
    {
        public const string Name = "include";
        readonly string[] _parts;

        public IncludeQueryParameter(): this(null){
        }

        public IncludeQueryParameter(string include) {
            if (include != null) {
                _parts = include.Split(',');
            }
            else {
                _parts = Array.Empty<string>();
            }
        }

        public bool Contains(string part) {
            return _parts.Contains(part);
        }

        public override string ToString() {
            // Null for an empty list lets code that skips null values, as Pagination does, leave
            // the parameter out. An empty input string still gives one empty part.
            return _parts.Length > 0 ? string.Join(",", _parts) : null;
        }
    }
}
