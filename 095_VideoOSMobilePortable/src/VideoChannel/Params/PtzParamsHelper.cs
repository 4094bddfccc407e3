/*
 * Describes PTZ camera commands: mask bits for the command's parameters, the move kinds and
 * directions, and a gesture move. PtzGestureMove converts itself to and from a string dictionary
 * and compares two gestures field by field.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class PtzParamsHelper
    {
        /// <summary>
        /// All (0x1F) is the OR of the five single-bit flags.
        /// </summary>
        public enum ParamMask : uint
        {
            Nothing = 0,
            PtzMoveType = 0x01,
            PtzMove = 0x02,
            PtzGestureMove = 0x04,
            PtzPreset = 0x08,
            CameraId = 0x10,
            All = 0x1F
        }

        public enum PtzMoveTypes
        {
            /// <summary>
            /// Description text is the wire value written by GetDescription in Converter.
            /// </summary>
            [Description("Step")] Step,
            [Description("Swipe")] Swipe,
            [Description("TapAndHold")] TapAndHold,
        }

        public enum PtzMoves
        {
            Unknown = 0,
            [Description("Up")] Up = 1,
            [Description("Down")] Down = 2,
            [Description("Left")] Left = 3,
            [Description("Right")] Right = 4,
            [Description("UpLeft")] UpLeft = 5,
            [Description("UpRight")] UpRight = 6,
            [Description("DownLeft")] DownLeft = 7,
            [Description("DownRight")] DownRight = 8,
            [Description("ZoomIn")] ZoomIn = 9,
            [Description("ZoomOut")] ZoomOut = 10,
            [Description("Home")] Home = 11
        };

        public class PtzGestureMove
        {
            public PtzMoveTypes PtzMoveType { get; set; }
            public double XPercentageChange { get; set; }
            public double YPercentageChange { get; set; }
            public int Duration { get; set; }

            /// <summary>
            /// A null dictionary yields null. Missing keys leave the property defaults, and
            /// non-numeric duration text is skipped by TryParse.
            /// </summary>
            public static T Converter<T>(Dictionary<string, string> szInputs) where T : PtzGestureMove
            {
                if (szInputs == null)
                    return null;
                PtzGestureMove res = new PtzGestureMove();
                if (szInputs.ContainsKey("Type"))
                    res.PtzMoveType = EnumsHelper.EnumConverter<PtzMoveTypes>(szInputs["Type"]);
                if (szInputs.ContainsKey("GestureXPercent"))
                    res.XPercentageChange = ParamsHelper.DoubleConvertion(szInputs["GestureXPercent"]);
                if (szInputs.ContainsKey("GestureYPercent"))
                    res.YPercentageChange = ParamsHelper.DoubleConvertion(szInputs["GestureYPercent"]);
                if (szInputs.ContainsKey("GestureDuration") && int.TryParse(szInputs["GestureDuration"], out int dur))
                    res.Duration = dur;
                // Read after GestureDuration, so when both keys are present the timeout value
                // wins.
                if (szInputs.ContainsKey("GestureTimeout") && int.TryParse(szInputs["GestureTimeout"], out int tout))
                    res.Duration = tout;

                return res as T;
            }

            /// <summary>
            /// Duration goes out under GestureDuration for Swipe and under GestureTimeout for every
            /// other type, matching the keys Converter reads.
            /// </summary>
            public static Dictionary<string, string> Converter<T>(T input) where T : PtzGestureMove
            {
                Dictionary<string, string> res = new Dictionary<string, string>
                {
                    { "Type", EnumsHelper.GetDescription(input.PtzMoveType) },
                    { "GestureXPercent", ParamsHelper.DoubleConvertionTo(input.XPercentageChange) },
                    { "GestureYPercent", ParamsHelper.DoubleConvertionTo(input.YPercentageChange) },
                    { input.PtzMoveType == PtzMoveTypes.Swipe ? "GestureDuration" : "GestureTimeout", input.Duration.ToString() }
                };
                return res;
            }
            /// <summary>
            /// Two nulls compare as 0, and a single null gives -1 whichever side it is on.
            /// Otherwise it compares move type, X, Y and duration, stopping at the first
            /// difference.
            /// </summary>
            public static void Compare(ref int nResult, PtzGestureMove first, PtzGestureMove second)
            {
                if (first == null && second == null)
                {
                    nResult = 0;
                    return;
                }

                if (first == null || second == null)
                {
                    nResult = -1;
                    return;
                }

                Math.CompareE(ref nResult, (int)first.PtzMoveType, (int)second.PtzMoveType);
                if (nResult != 0)
                {
                    return;
                }

                // The percentage changes are compared with a tolerance of 0.001.
                nResult = Math.Compare(first.XPercentageChange, second.XPercentageChange, 0.001);
                if (nResult != 0)
                {
                    return;
                }

                nResult = Math.Compare(first.YPercentageChange, second.YPercentageChange, 0.001);
                if (nResult != 0)
                {
                    return;
                }

                Math.CompareE(ref nResult, first.Duration, second.Duration);
            }
        }
    }
}
