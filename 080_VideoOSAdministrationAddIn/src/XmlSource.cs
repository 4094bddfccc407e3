/*
 * Two-value enum that tells View apart from Layout, numbered explicitly from zero.
 */
namespace VideoOS.Administration.AddIn
{
    public enum XmlSource
    {
        View = 0,
        Layout = 1
    }
}
