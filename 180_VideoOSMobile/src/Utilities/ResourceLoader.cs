/*
 * Collects one named resource string from every culture that has its own resource set for a type
 * and appends each non-empty value to the list exposed as ResourList. The list keeps growing
 * across calls and is never cleared, so repeated calls, or cultures that share a value, add
 * duplicates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Reflection;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Utilities
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class ResourceLoader
    {
        public List<string> ResourList
        {
            get { return _resourList; }
        }

        
        public void FillResources(Type type, string resourceName)
        {
            var rm = new ResourceManager(type);
            var cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);

            foreach (var ci in cultures)
            {
                try
                {
                    // With tryParents false, a culture without its own resources yields null
                    // instead of falling back to neutral text; the invariant culture is among
                    // AllCultures and contributes the neutral resources.
                    var res = rm.GetResourceSet(ci, true, false);
                    if (res != null)
                    {
                        var resultString = res.GetString(resourceName);
                        if (!string.IsNullOrEmpty(resultString))
                        {
                            ResourList.Add(resultString);
                        }
                    }
                }
                catch (CultureNotFoundException ex)
                {
                    Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }

        private readonly List<string> _resourList = new List<string>();
    }
}
