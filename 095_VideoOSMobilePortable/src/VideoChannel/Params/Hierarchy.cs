/*
 * Which item hierarchy to use: user defined, system defined, or both.
 */
namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public enum Hierarchy {
        Unknown,
        UserDefined,
        SystemDefined,
        Both
    }
}
