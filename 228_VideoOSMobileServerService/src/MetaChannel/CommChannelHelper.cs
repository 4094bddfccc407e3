/*
 * Works out client permissions for items from the platform configuration. The CheckUserRights
 * family answers yes or no for one right from an item's Authorization dictionary. The Check*Params
 * methods narrow the flags in a command's OUT dictionary: each flag stays Yes only if both the
 * command side and the item side say Yes, so later calls can only turn flags off. Several steps
 * depend on order, such as Sequences being copied from Playback before it is narrowed.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    internal class CommChannelHelper
    {
        public static bool CheckUserRights(Item item, string rights)
        {
            // A null item is never authorized; an item with no Authorization dictionary, or one
            // without this right, counts as authorized, and otherwise the value must be exactly
            // Yes.
            var isAuthorized = item != null;
            if (isAuthorized)
            {
                var authorization = item.Authorization;
                if (authorization != null && authorization.ContainsKey(rights))
                {
                    isAuthorized = authorization[rights] == "Yes";
                }
            }
            return isAuthorized;
        }
        public static bool CheckUserRightsLive(Item item)
        {
            return CheckUserRights(item, Command.Authorization.Live.ToString());
        }
        public static bool CheckUserRightsPlayback(Item item)
        {
            return CheckUserRights(item, Command.Authorization.Playback.ToString());
        }
        public static bool CheckUserRightsPtz(Item item)
        {
            return CheckUserRights(item, Command.Authorization.PTZ.ToString());
        }

        public static bool CheckUserRightsPreset(Item item)
        {
            return CheckUserRights(item, Command.Authorization.Preset.ToString());
        }

        public static bool CheckUserRightsStream(Item item, VideoParams videoParams)
        {
            var checkFlagByStreamType = false;
            // Signal types other than Live and Playback leave the result false.
            switch (videoParams.SignalType)
            {
                case VideoParamsHelper.SignalType.Live:
                    checkFlagByStreamType = CheckUserRightsLive(item);
                    break;
                case VideoParamsHelper.SignalType.Playback:
                    checkFlagByStreamType = CheckUserRightsPlayback(item);
                    break;
            }
            return checkFlagByStreamType;
        }

        public static void CheckAuthorizationParams(Command tCommand, Item item)
        {
            string[] authorStrings = new string[]
                {
                    Command.Authorization.Live.ToString(),
                    Command.Authorization.Playback.ToString(),
                    Command.Authorization.PTZ.ToString(),
                    Command.Authorization.Preset.ToString(),
                    
                    Command.Authorization.ExportAvi.ToString(),
                    Command.Authorization.ExportDatabase.ToString(),
                    Command.Authorization.ExportJpeg.ToString(),
                };
            // item must not be null, since its Authorization is read directly.
            CheckParams(tCommand.GetDictionary(Command.ParamsType.OUT), item.Authorization, authorStrings);

            // Sequences starts as a copy of the already narrowed Playback flag and is then
            // narrowed again by the item's AuthorizationGetSequences value, so it is Yes only when
            // both are Yes.
            CopyParams(tCommand.GetDictionary(Command.ParamsType.OUT), Command.Authorization.Playback.ToString(), Command.Authorization.Sequences.ToString());
            CheckParams(tCommand.GetDictionary(Command.ParamsType.OUT), item.Authorization, Command.Authorization.Sequences.ToString(), CommunicationCommands.AuthorizationGetSequences);
        }

        public static void CheckExportParams(Command tCommand, bool exportEnabled)
        {
            // The single-entry dictionary lets the generic CheckParams narrow each export flag
            // against one switch; with exports disabled, every export flag ends as No, even one
            // the command lacked.
            string flag = exportEnabled ? "Yes" : "No";

            var item = new Dictionary<string, string>
            {
                {Command.Authorization.Exports.ToString(), flag},
            };

            string[] exportStrings = new string[3]
                {
                    Command.Authorization.ExportAvi.ToString(),
                    Command.Authorization.ExportDatabase.ToString(),
                    Command.Authorization.ExportJpeg.ToString()
                };

            var outParams = tCommand.GetDictionary(Command.ParamsType.OUT);
            foreach (var authorOut in exportStrings)
            {
                CheckParams(outParams, item, authorOut, Command.Authorization.Exports.ToString());
            }           
        }

        public static void CheckCameraParams(Command tCommand, Item item)
        {
            string[] authorStrings = new string[]
                {
                    Command.Authorization.PTZ.ToString(),
                    Command.Authorization.Preset.ToString()
                };
            CheckParams(tCommand.GetDictionary(Command.ParamsType.OUT), item.Properties, authorStrings);
           
            // A second pass narrows Preset by the item's PTZ property, so presets are offered only
            // when PTZ is also Yes, unless that property is missing, which leaves Preset as it is.
            CheckParams(tCommand.GetDictionary(Command.ParamsType.OUT), item.Properties, Command.Authorization.Preset.ToString(), Command.Authorization.PTZ.ToString());
        }

        public static void CheckParams(Dictionary<string, string> outParams, Dictionary<string, string> itemParams, string[] authorStrings)
        {
            // Null inputs skip all work; the four-argument overload below has no such check and
            // needs both dictionaries.
            if (itemParams != null && outParams != null && authorStrings != null)
            {
                foreach (var author in authorStrings)
                {
                    CheckParams(outParams, itemParams, author, author);
                }
            }
        }

        /// <summary>
        /// Acts only when the item has the key. A missing command flag counts as Yes; if the two
        /// values differ the result is No, otherwise it is the shared value: item Yes with command
        /// missing gives Yes, item No with command Yes gives No, item Yes with command No gives No.
        /// </summary>
        public static void CheckParams(Dictionary<string, string> outParams, Dictionary<string, string> itemParams, string authorOut, string autorItem)
        {
            if (itemParams.ContainsKey(autorItem))
            {
                var flag = itemParams[autorItem];
                var saveFlag = Command.Authorization.Yes.ToString();
                if (outParams.ContainsKey(authorOut))
                {
                    saveFlag = outParams[authorOut];
                }
                if (saveFlag != flag)
                {
                    flag = Command.Authorization.No.ToString();
                }
                outParams[authorOut] = flag;
            }
        }

        public static void CopyParams(Dictionary<string, string> outParams, string paramNameFrom, string paramNameTo)
        {
            if (outParams != null && !string.IsNullOrWhiteSpace(paramNameFrom) && !string.IsNullOrWhiteSpace(paramNameTo))
            {
                // A missing source key leaves the target as it was.
                if (outParams.ContainsKey(paramNameFrom))
                {
                    outParams[paramNameTo] = outParams[paramNameFrom];
                }
            }
        }
    }
}
