/*
 * Names the two smart client modes, Simplified and Advanced.
 */
namespace VideoOS.Common.SharedComponent.Options
{
    public enum OptionSmartClientMode
    {
        Simplified,
        Advanced
    }
}
