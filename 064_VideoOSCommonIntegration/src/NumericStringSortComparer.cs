namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Compares strings with numbers correctly, e.g. sorting 1,2,3,...19,20,21 as numbers and not 1,10,11,12,... as strings. 
    /// </summary>
    public class NumericStringSortComparer : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(object x, object y)
        {
            // Any argument that is not a string is compared as null.
            return StringLogicalComparer.Compare(x as string, y as string);
        }
    }
}
