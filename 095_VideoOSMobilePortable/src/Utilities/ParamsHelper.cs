namespace VideoOS.Mobile.Portable.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Log;
    using Rects;

    /// <summary>
    /// Bit-mask driven conversion between string dictionaries and typed fields. A success mask bit
    /// is set only when its value was actually converted or copied.
    /// </summary>
    public static class ParamsHelper
    {
        public delegate T Convertion<out T>(string szInput);
        public delegate T Convertions<out T>(Dictionary<string, string> szInputs);

        public delegate string ConvToString<in T>(T obj);
        public delegate Dictionary<string, string> ConvToStrings<in T>(T obj);

        public delegate void CompareFunc<T>(ref int nResult, T first, T second);

        public delegate void CopyMethod<T>(ref T tDestination, ref T tSource);

        /// <summary>
        /// Fixed "." decimal separator, so parsing does not depend on the current culture.
        /// </summary>
        private static readonly NumberFormatInfo Provider = new NumberFormatInfo { NumberDecimalSeparator = "." };

        /// <summary>
        /// ConvertParameter key value parameter based on the given convertion method and sets success mask
        /// </summary>
        /// <typeparam name="T">Output type</typeparam>
        /// <param name="dictInputParams">Input dictionary</param>
        /// <param name="szKey">Key to be converted</param>
        /// <param name="tOutput">Output parameter</param>
        /// <param name="unSuccMask">Mask for marking that conversion was successful</param>
        /// <param name="convFunc">Convertion function</param>
        /// <param name="unMaskToCheck">Mask to check parameters</param>
        /// <param name="paramMask">Parameter chechings mask</param>
        /// <param name="bLog">To log or not exceptions</param>
        public static void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, uint unSuccMask, Convertion<T> convFunc, uint unMaskToCheck, ref uint paramMask, bool bLog = true)
        {
            try
            {
                // Every bit of unSuccMask must be requested in unMaskToCheck. A missing key leaves
                // both tOutput and paramMask untouched.
                if ((unMaskToCheck & unSuccMask) == unSuccMask)
                {
                    if (dictInputParams.ContainsKey(szKey))
                    {
                        // If convFunc throws, tOutput is unchanged and the success bit stays
                        // clear. The exception is only logged.
                        tOutput = convFunc(dictInputParams[szKey]);
                        paramMask |= unSuccMask;
                    }
                }
            }
            catch (Exception e)
            {
                if (bLog)
                    Logger.Instance.Log(LogContent.Error, "ParamsHelper.ConvertParameter<T> : " + szKey + " : " + typeof(T).FullName, e.Message);
            }
        }
        /// <summary>
        /// Convert all passed keys and values based on convertion method and set success mask
        /// Note : complete parameter pack must be passed in order for works to be effective
        /// </summary>
        /// <typeparam name="T">Output type</typeparam>
        /// <param name="dictInputParams">Input dictionary</param>
        /// <param name="szKeys">Keys to be converted</param>
        /// <param name="tOutput">Output parameter</param>
        /// <param name="unSuccMask">Mask for marking that conversion was successful</param>
        /// <param name="convFunc">Convertion function</param>
        /// <param name="unMaskToCheck">Mask to check parameters</param>
        /// <param name="paramMask">Parameter chechings mask</param>
        /// <param name="bLog">To log or not exceptions</param>
        public static void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string[] szKeys, ref T tOutput, uint unSuccMask, Convertions<T> convFunc, uint unMaskToCheck, ref uint paramMask, bool bLog = true)
        {
            try
            {
                // All keys must be present; otherwise nothing is converted and no bit is set.
                if ((unMaskToCheck & unSuccMask) == unSuccMask && szKeys.All(k => dictInputParams.ContainsKey(k)))
                {
                    // The converter receives only the listed keys, not the whole input dictionary.
                    tOutput = convFunc(dictInputParams.Where(kvp => szKeys.Contains(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value));
                    paramMask |= unSuccMask;
                }
            }
            catch (Exception e)
            {
                if (bLog)
                    Logger.Instance.Log(LogContent.Error, "ParamsHelper.ConvertParameter<T> : " + szKeys.Aggregate((i, j) => i + " ," + j) + " : " + typeof(T).FullName, e.Message);
            }
        }
        /// <summary>
        /// Convert all passed keys and values based on convertion method and set success mask
        /// </summary>
        /// <typeparam name="T">Output type</typeparam>
        /// <param name="dictInputParams">Input dictionary</param>
        /// <param name="requiredSzKeys">Keys to be converted</param>
        /// <param name="optionalSzKeys">Keys to be optionally converted</param>
        /// <param name="tOutput">Output parameter</param>
        /// <param name="unSuccMask">Mask for marking that conversion was successful</param>
        /// <param name="convFunc">Convertion function</param>
        /// <param name="unMaskToCheck">Mask to check parameters</param>
        /// <param name="paramMask">Parameter chechings mask</param>
        /// <param name="bLog">To log or not exceptions</param>
        public static void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string[] requiredSzKeys, string[] optionalSzKeys, ref T tOutput, uint unSuccMask, Convertions<T> convFunc, uint unMaskToCheck, ref uint paramMask, bool bLog = true)
        {
            try
            {
                if ((unMaskToCheck & unSuccMask) == unSuccMask && requiredSzKeys.All(k => dictInputParams.ContainsKey(k)))
                {
                    // Optional keys are passed along only when present; their absence never blocks
                    // conversion.
                    tOutput = convFunc(dictInputParams.Where(kvp => requiredSzKeys.Contains(kvp.Key) || optionalSzKeys.Contains(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value));
                    paramMask |= unSuccMask;
                }
            }
            catch (Exception e)
            {
                if (bLog)
                    Logger.Instance.Log(LogContent.Error, "ParamsHelper.ConvertParameter<T> : " + requiredSzKeys.Aggregate((i, j) => i + " ," + j) + " : " + typeof(T).FullName, e.Message);
            }
        }

        /// <summary>
        /// Identity conversion, usable as a Convertion&lt;string&gt;.
        /// </summary>
        public static string StringConvertion(string szInput)
        {
            return szInput;
        }

        public static Guid GuidConvertion(string szInput)
        {
            return new Guid(szInput);
        }

        public static double DoubleConvertion(string szInput)
        {
            return Convert.ToDouble(szInput, Provider);
        }

        public static bool BoolConvertion(this string szInput)
        {
            // Only "Yes", in any case, is true; any other text, "true" included, is false. A null
            // input throws, and ConvertParameter logs it.
            return szInput.Equals("Yes", StringComparison.OrdinalIgnoreCase);
        }

        public static TimeSpan TimeSpanConvertion(string szInput)
        {
            // The input is in milliseconds: "1500" gives 1.5 seconds.
            return TimeSpan.FromMilliseconds(Convert.ToDouble(szInput, Provider));
        }

        public static long LongConvertion(string szInput)
        {
            // Unparsable text yields 0 instead of throwing, so ConvertParameter still sets the
            // success bit.
            long.TryParse(szInput, out var n);
            return n;
        }

        /// <summary>
        /// ConvertParameter parameter into input params dictionary if it's present as set in parameter mask
        /// </summary>
        /// <typeparam name="T">Type of converted value</typeparam>
        /// <param name="dictInputParams">Input parameters dict</param>
        /// <param name="szKey">Key and a value of this key to be set</param>
        /// <param name="input">object to be converted</param>
        /// <param name="uCheckMask">Which of success masks need to be set</param>
        /// <param name="paramMask">Actual parameters mask provided by user</param>
        /// <param name="converter">Converter func if any special requirements</param>
        public static void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input,
            uint uCheckMask, uint paramMask, ConvToString<T> converter = null)
        {
            try
            {
                // Here paramMask says which fields the caller filled. A key is written only when
                // all of uCheckMask's bits are present.
                if ((paramMask & uCheckMask) == uCheckMask)
                {
                    // Overwrites any existing value. Without a converter, ToString uses the
                    // current culture for formatting.
                    dictInputParams[szKey] = converter != null ? converter(input) : input.ToString();
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "ParamsHelper.ConvertParameterTo<T> : " + szKey + " : " + typeof(T).FullName, e.Message);
            }
        }

        public static void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string[] szKeys, T input, uint uCheckMask, uint paramMask, ConvToStrings<T> converter)
        {
            try
            {
                // A converter is required. Only keys that are both in szKeys and in the
                // converter's output are written; others are ignored.
                if ((paramMask & uCheckMask) == uCheckMask && converter != null)
                {
                    var parameters = converter(input);
                    if (parameters != null && parameters.Count > 0)
                    {
                        szKeys.Foreach(key =>
                        {
                            if (parameters.ContainsKey(key))
                            {
                                if (dictInputParams.ContainsKey(key))
                                    dictInputParams[key] = parameters[key];
                                else
                                    dictInputParams.Add(key, parameters[key]);
                            }
                        });
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "ParamsHelper.ConvertParameterTo<T> : " + szKeys.Aggregate((i, j) => i + " ," + j) + " : " + typeof(T).FullName, e.Message);
            }
        }

        public static string BoolConvertionTo(this bool value)
        {
            // Produces exactly the text BoolConvertion reads as true or false.
            return value ? "Yes" : "No";
        }

        public static string DoubleConvertionTo(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string TimeSpanConvertionTo(TimeSpan value)
        {
            // Writes milliseconds, the unit TimeSpanConvertion reads.
            return value.TotalMilliseconds.ToString(CultureInfo.InvariantCulture);
        }

        public static string LongConvertionTo(long value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the field of tto in outptut and sets success mask
        /// </summary>
        /// <typeparam name="T">Type object</typeparam>
        /// <param name="tToSet">Object to be param checked</param>
        /// <param name="tField">Field to set</param>
        /// <param name="paramMask">Parameters masks</param>
        /// <param name="tCheckMask">Mask Check mask</param>
        /// <param name="tSetMask">Successful parameter checks mask output paramteter</param>
        /// <param name="copyFunc"></param>
        public static void SetField<T>(ref T tToSet, ref T tField, uint paramMask, uint tCheckMask, ref uint tSetMask, CopyMethod<T> copyFunc = null)
        {
            // Copies only when every bit of tCheckMask is in paramMask, then records those bits in
            // tSetMask.
            if ((paramMask & tCheckMask) == tCheckMask)
            {
                if (copyFunc != null)
                {
                    copyFunc(ref tToSet, ref tField);
                }
                else
                {
                    tToSet = tField;
                }

                tSetMask |= tCheckMask;
            }
        }

        public static void CopyRects(ref IntRect tDest, ref IntRect tSource)
        {
            tDest = new IntRect(tSource.X, tSource.Y, tSource.Width, tSource.Height);
        }

        public static void CopyFloatRects(ref FloatRectExt tDest, ref FloatRectExt tSource)
        {
            tDest = new FloatRectExt(tSource);
        }

        /// <summary>
        /// Runs func only when every bit of tMask is in unMaskToCheck; otherwise nResult keeps its
        /// previous value.
        /// </summary>
        public static void CompareCheck<T>(ref int nResult, T first, T second, CompareFunc<T> func, uint unMaskToCheck, uint tMask)
        {
            if ((tMask & unMaskToCheck) == tMask)
            {
                func(ref nResult, first, second);
            }
        }

        public static MetaChannel.ErrorCodes CheckParams(uint tMaskToCheck, uint paramMask)
        {
            // Every bit of tMaskToCheck must be present in paramMask; extra bits are allowed.
            if ((paramMask & tMaskToCheck) != tMaskToCheck)
                return MetaChannel.ErrorCodes.WrongInputParameter;
            return MetaChannel.ErrorCodes.Ok;
        }
    }
}
