/*
 * Try-style parse of a string and colorspace values into a System.Drawing color.
 */
using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    interface IOnvifColorParser
    {
        bool TryParseColor(string s, IEnumerable<string> colorspaceValues, out Color result);
    }
}
