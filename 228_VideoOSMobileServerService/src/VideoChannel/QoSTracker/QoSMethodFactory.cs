using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    /// <summary>
    /// Makes a stream's QoS method: JPEG quality and frame rate, and the picture size where the client
    /// supports resampling.
    /// </summary>
    internal static class QoSMethodFactory
    {
        public static IQoSMethodName CreateSimple()
        {
            return new QoSMethod(null);
        }

        public static IQoSMethodName CreateResamplingSupported(ResamplingTagWrapper resamplingTagWrapper)
        {
            return new QoSMethod(resamplingTagWrapper);
        }
    }

    /// <summary>
    /// Moves a stream's quality parameters one step at a time: a downgrade lowers JPEG quality, then the
    /// frame rate, then the picture size, each to its minimum; an upgrade raises them back in the other
    /// order up to what the client asked for and the limits allow. A percentage step halves or doubles a
    /// value, an incremental one moves it by one. A value of 0 is one the client did not give: it is left
    /// alone.
    /// </summary>
    internal class QoSMethod : IQoSMethodName
    {
        private class Tracked
        {
            public QualityParam Param;
            public StepType Step;
            public double Requested;
        }

        private readonly Dictionary<ParamType, Tracked> _params = new Dictionary<ParamType, Tracked>();
        private readonly List<ParamType> _downgradeOrder = new List<ParamType> { ParamType.JpegQuality, ParamType.FPS };
        private Tracked _lastUpgraded;
        private double _lastUpgradedFrom;

        public QoSMethod(ResamplingTagWrapper resamplingTagWrapper)
        {
            Add(ParamType.JpegQuality, new QualityParam { MinValue = Constants.MinJpegQuality, MaxValue = double.MaxValue }, StepType.Percentage, 0);
            Add(ParamType.FPS, new QualityParam { MinValue = Constants.MinFPS, MaxValue = double.MaxValue }, StepType.Percentage, 0);
            if (resamplingTagWrapper != null)
            {
                Add(ParamType.ResamplingFactor, new QualityParam
                {
                    MinValue = resamplingTagWrapper.MinValue,
                    MaxValue = resamplingTagWrapper.MaxValue,
                    CurrentValue = resamplingTagWrapper.OriginalValue
                }, resamplingTagWrapper.StepType, resamplingTagWrapper.OriginalValue);
                _downgradeOrder.Add(ParamType.ResamplingFactor);
            }
        }

        private void Add(ParamType type, QualityParam param, StepType step, double requested)
        {
            _params[type] = new Tracked { Param = param, Step = step, Requested = requested };
        }

        private IEnumerable<Tracked> Given => _params.Values.Where(t => t.Param.CurrentValue != 0);

        private static double Upper(Tracked t) => System.Math.Min(t.Requested, t.Param.MaxValue);

        private static double StepDown(Tracked t) => t.Step == StepType.Percentage ? t.Param.CurrentValue / 2 : t.Param.CurrentValue - 1;

        private static double StepUp(Tracked t) => t.Step == StepType.Percentage ? t.Param.CurrentValue * 2 : t.Param.CurrentValue + 1;

        public void ActOnUpgrade()
        {
            foreach (var type in Enumerable.Reverse(_downgradeOrder))
            {
                var t = _params[type];
                if (t.Param.CurrentValue != 0 && t.Param.CurrentValue < Upper(t))
                {
                    _lastUpgraded = t;
                    _lastUpgradedFrom = t.Param.CurrentValue;
                    t.Param.CurrentValue = System.Math.Min(StepUp(t), Upper(t));
                    return;
                }
            }
        }

        public void ActOnDowngrade(bool rollback)
        {
            if (rollback && _lastUpgraded != null)
            {
                _lastUpgraded.Param.CurrentValue = _lastUpgradedFrom;
                _lastUpgraded = null;
                return;
            }
            foreach (var type in _downgradeOrder)
            {
                var t = _params[type];
                if (t.Param.CurrentValue != 0 && !t.Param.IsMinValueReached)
                {
                    t.Param.CurrentValue = System.Math.Max(StepDown(t), t.Param.MinValue);
                    return;
                }
            }
        }

        /// <summary>
        /// The client asked for a value: it is taken within the limits.
        /// </summary>
        public void OnNewParam(ParamType type, double paramValue)
        {
            var t = _params[type];
            t.Requested = paramValue;
            t.Param.CurrentValue = System.Math.Min(paramValue, t.Param.MaxValue);
        }

        public bool IsCriticalQuality()
        {
            return Given.All(t => t.Param.IsMinValueReached);
        }

        public bool IsNonCriticalQuality()
        {
            return !IsCriticalQuality();
        }

        public bool RequestedQualityMatched()
        {
            return Given.All(t => t.Param.CurrentValue >= Upper(t));
        }

        public double GetCurrentValue(ParamType type)
        {
            return _params.TryGetValue(type, out var t) ? t.Param.CurrentValue : 0;
        }

        public QualityParam GetQualityParam(ParamType paramType)
        {
            return _params.TryGetValue(paramType, out var t) ? t.Param : null;
        }

        /// <summary>
        /// A value above a lowered limit comes down to it; a reset takes each value back to what the
        /// client asked for within the limits. True when a value changed.
        /// </summary>
        public bool Update(bool isResetNeeded)
        {
            var changed = false;
            foreach (var t in Given)
            {
                var value = isResetNeeded ? Upper(t) : System.Math.Min(t.Param.CurrentValue, t.Param.MaxValue);
                if (value != t.Param.CurrentValue)
                {
                    t.Param.CurrentValue = value;
                    changed = true;
                }
            }
            return changed;
        }
    }
}
