using System.Collections.Generic;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using static VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper;

namespace VideoOS.Mobile.MetaChannel
{
    /// <summary>
    /// MetaChannel's extension class - CommChannelHelper
    /// </summary>
    public class CommChannelHelper
    {
        /// <summary>
        /// Perform action on or between <paramref name="rights"/> parameter
        /// </summary>
        /// <param name="item">the item</param>
        /// <param name="rights">the right to be checked</param>
        /// <returns> true or false</returns>
        public static bool CheckUserRights(VideoOS.Platform.Item item, string rights)
        {
            // A null item never grants a right. A non-null item grants it by default when the
            // authorization dictionary is null or has no entry for the key.
            bool checkResult = (item != null);
            if (checkResult)
            {
                Dictionary<string, string> authorization = item.Authorization;
                if (authorization != null && authorization.ContainsKey(rights))
                {
                    // Only the exact, case-sensitive value "Yes" grants the right; any other
                    // stored value denies it.
                    checkResult = (authorization[rights] == "Yes");
                }
            }
            return checkResult;
        }

        /// <summary>
        /// Check whether the user has rights to Speak.
        /// </summary>
        /// <param name="item">the item</param>
        /// <returns> true or false</returns>
        public static bool CheckUserRightsSpeak(VideoOS.Platform.Item item)
        {
            bool checkResult = CheckUserRights(item, "Speak");
            return checkResult;
        }

        /// <summary>
        /// Check whether the user has rights to Live.
        /// </summary>
        /// <param name="item">the item</param>
        /// <returns> true or false</returns>
        public static bool CheckUserRightsLive(VideoOS.Platform.Item item)
        {
            bool checkResult = CheckUserRights(item, "Live");
            return checkResult;
        }

        /// <summary>
        /// Check whether the user has rights to Playback.
        /// </summary>
        /// <param name="item">the item</param>
        /// <returns> true or false</returns>
        public static bool CheckUserRightsPlayback(VideoOS.Platform.Item item)
        {
            bool checkResult = CheckUserRights(item, "Playback");
            return checkResult;
        }

        /// <summary>
        /// Check whether the user has rights to PTZ.
        /// </summary>
        /// <param name="item">the item</param>
        /// <returns> true or false</returns>
        public static bool CheckUserRightsPtz(VideoOS.Platform.Item item)
        {
            bool checkResult = CheckUserRights(item, "PTZ");
            return checkResult;
        }

        /// <summary>
        /// Check whether the user has rights to Preset.
        /// </summary>
        /// <param name="item">the item</param>
        /// <returns> true or false</returns>
        public static bool CheckUserRightsPreset(VideoOS.Platform.Item item)
        {
            bool checkResult = CheckUserRights(item, "Preset");
            return checkResult;
        }

        /// <summary>
        /// Check whether the user has rights regarding signal type (Live or Playback).
        /// </summary>
        /// <param name="item">the item</param>
        /// <param name="signalType">the signal type</param>
        /// <returns> true or false</returns>
        public static bool CheckUserRightsStream(VideoOS.Platform.Item item, SignalType signalType)
        {
            // Signal types other than Live and Playback fall through the switch and are always
            // denied.
            bool checkResult = false;

            switch (signalType)
            {
                case SignalType.Live:
                    checkResult = CheckUserRightsLive(item);
                    break;

                case SignalType.Playback:
                    checkResult = CheckUserRightsPlayback(item);
                    break;
            }

            return checkResult;
        }

        /// <summary>
        /// Check item rights to Live, Playback, PTZ, Preset, ExportAvi, ExportDatabase, ExportJpeg, Speak, BookmarkAdd, BookmarkEdit, BookmarkView, BookmarkDelete 
        /// and set it into outParams output dictionary.
        /// </summary>
        /// <param name="outParams">output dictionary</param>
        /// <param name="item">the item</param>
        public static void CheckAuthorizationParams(Dictionary<string, string> outParams, VideoOS.Platform.Item item)
        {
            string[] authorStrings = new string[] { "Live", "Playback", "PTZ", "Preset", "ExportAvi", "ExportDatabase", "ExportJpeg", "Speak", "BookmarkAdd", "BookmarkEdit", "BookmarkView", "BookmarkDelete" };
            // Sequences starts as a copy of the already-combined Playback result and is then
            // narrowed by the item's own GetSequences right. This order matters, because
            // CopyParams does nothing if Playback was never set.
            CheckParams(outParams, item.Authorization, authorStrings);
            CopyParams(outParams, "Playback", "Sequences");
            if (item.Authorization != null)
            {
                CheckParams(outParams, item.Authorization, "Sequences", "GetSequences");
            }
        }

        /// <summary>
        /// Check and set Export rights into output dictionary.
        /// </summary>
        /// <param name="outParams">output dictionary</param>
        /// <param name="exportEnabled"> Export rights</param>
        public static void CheckExportParams(Dictionary<string, string> outParams, bool exportEnabled)
        {
            // The single export switch is folded into all three export kinds. A kind already at
            // "No" stays "No", and with the switch off every kind is forced to "No", or set to
            // "No" if absent.
            string checkValue = exportEnabled ? "Yes" : "No";
            Dictionary<string, string> autorParams = new Dictionary<string, string> { { "Exports", checkValue } };

            string[] authorStrings = new string[] { "ExportAvi", "ExportDatabase", "ExportJpeg" };
            foreach (string authorText in authorStrings)
            {
                CheckParams(outParams, autorParams, authorText, "Exports");
            }
        }

        /// <summary>
        /// Check item PTZ and Preset and set it into output dictionary.
        /// </summary>
        /// <param name="outParams">output dictionary</param>
        /// <param name="item">the item</param>
        public static void CheckCameraParams(Dictionary<string, string> outParams, VideoOS.Platform.Item item)
        {
            string[] authorStrings = new string[] { "PTZ", "Preset" };
            // Each capability is first combined with the item property of the same name. Preset is
            // then combined with PTZ, so Preset survives only when it agrees with PTZ.
            CheckParams(outParams, item.Properties, authorStrings);
            CheckParams(outParams, item.Properties, "Preset", "PTZ");
        }

        /// <summary>
        /// Check <paramref name="authorStrings"/> values in <paramref name="itemParams"/> and set it to output 
        /// <paramref name="outParams"/> Dictionary[key] = "Yes" (default) or "No" (if not found).
        /// </summary>
        /// <param name="outParams">output dictionary</param>
        /// <param name="itemParams">the input array</param>
        /// <param name="authorStrings">the check rules</param>
        public static void CheckParams(Dictionary<string, string> outParams, Dictionary<string, string> itemParams, string[] authorStrings)
        {
            // Unlike the single-key overload, this one tolerates null inputs by doing nothing.
            if (itemParams != null && outParams != null && authorStrings != null)
            {
                foreach (string authorText in authorStrings)
                {
                    CheckParams(outParams, itemParams, authorText, authorText);
                }
            }
        }

        /// <summary>
        /// Check <paramref name="autorItem"/> value in <paramref name="itemParams"/> and set it to output 
        /// <paramref name="outParams"/>Dictionary[authorOut] = "Yes" (default) or "No" (if not found).
        /// </summary>
        /// <param name="outParams">output dictionary</param>
        /// <param name="itemParams">the input array</param>
        /// <param name="authorOut">the output key</param>
        /// <param name="autorItem">the check rule</param>
        public static void CheckParams(Dictionary<string, string> outParams, Dictionary<string, string> itemParams, string authorOut, string autorItem)
        {
            // Throws on null itemParams or outParams. A key missing from itemParams leaves
            // outParams untouched, so an absent source never revokes an existing value.
            if (itemParams.ContainsKey(autorItem))
            {
                string val = itemParams[autorItem];
                // A missing output key counts as "Yes", so the first check just copies the source
                // value. Later checks keep the stored value only when both agree, otherwise they
                // write "No". For example, an existing "Yes" combined with an incoming "No" stores
                // "No".
                string checkVal = "Yes";
                if (outParams.ContainsKey(authorOut))
                {
                    checkVal = outParams[authorOut];
                }
                if (checkVal != val)
                {
                    val = "No";
                }
                outParams[authorOut] = val;
            }
        }

        /// <summary>
        /// Copy action in output dictionary
        /// </summary>
        /// <param name="outParams">output dictionary</param>
        /// <param name="paramNameFrom">the name which want to be copied</param>
        /// <param name="paramNameTo">the name which the copy will be made for</param>
        public static void CopyParams(Dictionary<string, string> outParams, string paramNameFrom, string paramNameTo)
        {
            if (outParams != null && !string.IsNullOrWhiteSpace(paramNameFrom) && !string.IsNullOrWhiteSpace(paramNameTo))
            {
                if (outParams.ContainsKey(paramNameFrom))
                {
                    // Overwrites any existing target value; nothing happens when the source key is
                    // absent.
                    outParams[paramNameTo] = outParams[paramNameFrom];
                }
            }
        }

        /// <summary>
        /// Add positioning information into output dictionary. 
        /// </summary>
        /// <param name="outParams">output dictionary</param>
        /// <param name="positioningInfo">the positioning information</param>
        public static void AddPositioningInfo(Dictionary<string, string> outParams, VideoOS.Platform.PositioningInformation positioningInfo)
        {
            // Add throws if any of these keys already exists, so this must run at most once per
            // dictionary. ToString uses the current culture, so decimal separators may differ
            // between servers.
            if (positioningInfo != null && positioningInfo.IsPointDefined)
            {
                outParams.Add("Latitude", positioningInfo.Latitude.ToString());
                outParams.Add("Longitude", positioningInfo.Longitude.ToString());
                outParams.Add("CoverageDirection", positioningInfo.CoverageDirection.ToString());
                outParams.Add("CoverageDepth", positioningInfo.CoverageDepth.ToString());
                outParams.Add("CoverageFieldOfView", positioningInfo.CoverageFieldOfView.ToString());
            }
        }
    }
}
