/*
 * Declares an empty public class with no members, state or behavior.
 */
namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// Only the implicit public parameterless constructor exists, so instances carry no data.
    /// </summary>
    public class ProductConstants
    {
    }
}
