/*
 * Feed and layout choices; settings read them as integers, so member order matters.
 */
namespace VideoOS.CustomDevelopment.AlarmMatrix.Common
{
    public enum VideoFeeds { AlarmSource, RelatedDevices, AlarmSourceAndRelatedDevices };
    public enum AlarmMatrixItemOrientation { LiveOnLeft, LiveOnTop, LiveOnRight, LiveOnBottom, OnlyLive, NoLive };
}
