/*
 * Two quality-of-service contracts. IQoSMethod reacts to upgrades, downgrades and new fps or
 * quality values. IQoSMethodName takes and returns values per ParamType, reports whether the
 * requested quality is matched, and updates with a reset flag.
 */
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    public interface IQoSMethod
    {
        void ActOnUpgrade();
        void ActOnDowngrade(bool rollback);
        void OnNewFPS(double fps);
        void OnNewQuality(double quality);

        bool IsCriticalQuality();
        bool IsNonCriticalQuality();
    }

    public interface IQoSMethodName
    {
        void ActOnUpgrade();
        void ActOnDowngrade(bool rollback);
        void OnNewParam(ParamType type, double paramValue);

        bool IsCriticalQuality();
        bool IsNonCriticalQuality();

        bool RequestedQualityMatched();

        double GetCurrentValue(ParamType type);
        QualityParam GetQualityParam(ParamType paramType);

        bool Update(bool isResetNeeded);
    }
}
