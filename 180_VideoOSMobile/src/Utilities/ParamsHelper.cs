/*
 * Moves named string parameters into typed fields and back, tracking which parameters are present
 * with uint bitmasks where each bit stands for one parameter. ConvertParameter parses a value from
 * the dictionary and marks its bit, ConvertParameterTo writes a value back as text, SetField
 * copies a field and records its bit, and CompareCheck runs a comparison only for selected bits.
 * CheckParams then checks that every required bit is present. The Convertion methods supply
 * parsers for string, Guid, double and Yes/No booleans.
 */
using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.MetaChannel;

namespace VideoOS.Mobile.Utilities
{
    public class ParamsHelper
    {
        /// <summary>
        /// A fixed "." separator makes "12.5" parse as twelve and a half whatever the device
        /// culture is.
        /// </summary>
        private static readonly NumberFormatInfo Provider = new NumberFormatInfo()
        {
            NumberDecimalSeparator = "."
        };

        /// <summary>
        /// Converts only when every bit of unSuccMask is in unMaskToCheck; a missing key or bad
        /// value is caught and logged (unless bLog is false), leaving tOutput and paramMask
        /// unchanged.
        /// </summary>
        public static void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, 
            uint unSuccMask, Convertion<T> convFunc, uint unMaskToCheck, ref uint paramMask, bool bLog= true)
        {
            try
            {
                if ((unMaskToCheck & unSuccMask) == unSuccMask)
                {
                    tOutput = convFunc(dictInputParams[szKey]);
                    // The bit is added rather than ORed, which equals OR only while that bit is
                    // still clear: 0b0101 + 0b0010 gives 0b0111.
                    paramMask += unSuccMask;
                }
            }
            catch(Exception ex)
            {
                if(bLog)
                    Log.Log.Error("ParamsHelper.ConvertParameter<T> : " + szKey + " : " + typeof (T).FullName, ex.Message);
            }
        }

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

        public static bool BoolConvertion(string szInput)
        {
            // Only "Yes" in any letter case is true; "No", "1" or any other text is false.
            return szInput.Equals("Yes", StringComparison.InvariantCultureIgnoreCase);
        }

        public delegate T Convertion<T>(string szInput);

        public delegate string ConvToString<T>(T obj);

        /// <summary>
        /// Writes only when paramMask holds every bit of uCheckMask, overwriting any existing key;
        /// without a converter ToString is used, so pass BoolConvertionTo to get the "Yes"/"No"
        /// that BoolConvertion reads back.
        /// </summary>
        public static void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input,
            uint uCheckMask, uint paramMask, ConvToString<T> converter = null)
        {
            try
            {
                if ((paramMask & uCheckMask) == uCheckMask)
                {
                    if (converter != null)
                    {
                        dictInputParams[szKey] = converter(input);
                    }
                    else
                    {
                        dictInputParams[szKey] = input.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.Error("ParamsHelper.ConvertParameterTo<T> : " + szKey + " : " + typeof(T).FullName, ex.Message);
            }
        }

        public static string BoolConvertionTo(bool value)
        {
            return value ? "Yes" : "No";
        }

        public delegate void CopyMethod<T>(ref T tDestination, ref T tSource);

        /// <summary>
        /// Copies only when paramMask holds every bit of tCheckMask, then ORs those bits into
        /// tSetMask; tField is passed by ref only to fit CopyMethod.
        /// </summary>
        public static void SetField<T>(ref T tToSet, ref T tField, uint paramMask, 
            uint tCheckMask, ref uint tSetMask, CopyMethod<T> copyFunc = null)
        {
            if((paramMask & tCheckMask) == tCheckMask)
            {
                if(copyFunc != null)
                    copyFunc(ref tToSet, ref tField);
                else 
                    tToSet = tField;
                tSetMask |= tCheckMask;
            }
        }

        /// <summary>
        /// CopyMethod implementations for rectangle fields passed to SetField.
        /// </summary>
        public static void CopyRects(ref Rectangle tDest, ref Rectangle tSource)
        {
            tDest = new Rectangle(tSource.X, tSource.Y, tSource.Width, tSource.Height);
        }

        public static void CopyFloatRects(ref FloatRectExt tDest, ref FloatRectExt tSource)
        {
            tDest = new FloatRectExt(tSource);
        }

        public delegate void CompareFunc<T>(ref int nResult, T first, T second);

        /// <summary>
        /// Here tMask holds the required bits and unMaskToCheck the available ones, the reverse of
        /// ConvertParameter's order; nResult is passed through so several checks can accumulate one
        /// result.
        /// </summary>
        public static void CompareCheck<T>(ref int nResult, T first, T second, 
            CompareFunc<T> func, uint unMaskToCheck, uint tMask)
        {
            if((tMask & unMaskToCheck) == tMask)
            {
                func(ref nResult, first, second);
            }
        }

        public delegate string GetDescripton(uint index);

        /// <summary>
        /// Returns Ok when paramMask contains every bit of tMaskToCheck, otherwise reports one bit
        /// through descrFunc and returns WrongInputParameter.
        /// </summary>
        public static ErrorCodes CheckParams(uint tMaskToCheck, uint paramMask, GetDescripton descrFunc)
        {
            if((paramMask & tMaskToCheck) != tMaskToCheck)
            {
                uint nMask = tMaskToCheck;
                uint nMaskParam = paramMask;
                if (nMask > 0)
                {
                    uint index = 0;
                    // Walks both masks from bit 0 while their bits agree; for tMaskToCheck 0b0111
                    // and paramMask 0b0011, bits 0 and 1 match and the loop stops at index 2.
                    while (nMask > 0
                           && nMaskParam > 0
                           && (nMask & 1) == (nMaskParam & 1)
                               && (index < 32))
                    {
                        ++index;
                        nMask >>= 1;
                        nMaskParam >>= 1;
                    }
                    // Passes the single bit value, 4 in the example above; the returned
                    // description is not used here.
                    descrFunc(1U << (int) index);
                }

                return ErrorCodes.WrongInputParameter;
            }
            return ErrorCodes.Ok;
        }
    }
}
