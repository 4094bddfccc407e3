/*
 * Holds one object of any type in a settable property visible only inside this assembly.
 */
namespace VideoOS.RemoteClient.Plugin.Map
{
    class SelectRectangleTag
    {
        internal object Tag { get; set; }
    }
}
