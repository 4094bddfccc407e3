/*
 * Holds bookmark request parameters, a video id and a description, and converts them to and from
 * the input dictionary of a metachannel Command. A bit mask records which parameters have been
 * set, either through the property setters or through conversion in InitFromCommand.
 * ConvertToCommand passes that mask to ParamsHelper with each value. CheckForMask reports whether
 * every bit of a given mask is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;
using System.Drawing;

using BookmarkColor =  System.Drawing.Color;
using BookmarkDateTime = System.DateTime;
using BookmarkGuid = System.Guid;
using BookmarkString = System.String;

namespace VideoOS.Mobile.VideoChannel
{
    public class BookmarkParamsHelper
    {
        public enum ParamMask : uint
        {
            Nothing         = 0,
            VideoId         = 1 << 0,
            Description     = 1 << 1,
            /// <summary>
            /// All is 3, which equals VideoId | Description.
            /// </summary>
            All             = 3
        }

    }

    public class BookmarkParams
    {
        private uint _paramMask;
        private Guid _videoId;
        private string _description;


        public Guid VideoId
        {
            get { return _videoId; }
            // Any assignment marks the bit, including Guid.Empty.
            set { _videoId = value; _paramMask |= (uint)BookmarkParamsHelper.ParamMask.VideoId; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; _paramMask |= (uint)BookmarkParamsHelper.ParamMask.Description; }
        }
        public uint ParamMask { get { return _paramMask; } }
        public BookmarkParams()
        {
            InternalInit();
        }

        /// <summary>
        /// unMaskToCheck defaults to All and is forwarded unchanged to ParamsHelper for each
        /// parameter.
        /// </summary>
        public BookmarkParams(Command tCommand, uint unMaskToCheck = (uint)BookmarkParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            // _description is not reset here, so it stays null until set. The Guid starts as Empty
            // with its bit cleared.
            _paramMask = (uint)BookmarkParamsHelper.ParamMask.Nothing;
            _videoId = Guid.Empty;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey,
                                         ref T tOutput, BookmarkParamsHelper.ParamMask tSuccMask,
                                         ParamsHelper.Convertion<T> convFunc,
                                         uint unMaskToCheck, bool bLog = true)
        {
            // Passes this object's _paramMask by ref, so the helper can set the success bit for
            // the parameter.
            ParamsHelper.ConvertParameter<T>(dictInputParams, szKey, ref tOutput, (uint)tSuccMask,
                                             convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        public BookmarkParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)BookmarkParamsHelper.ParamMask.All)
        {
            try
            {
                // The mask is cleared first, so bits set earlier through the property setters do
                // not carry over into the parsed state.
                _paramMask = (uint)BookmarkParamsHelper.ParamMask.Nothing;

                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);
                // Both conversions pass bLog false. Exceptions are caught and logged rather than
                // rethrown, so after a failure the object may hold only the values parsed before
                // it. The instance is returned for chaining.
                ConvertParameter<BookmarkGuid>(dictInputParams, "VideoId", ref _videoId,
                                               BookmarkParamsHelper.ParamMask.VideoId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter<BookmarkString>(dictInputParams, "Description", ref _description,
                                                 BookmarkParamsHelper.ParamMask.Description, ParamsHelper.StringConvertion, unMaskToCheck, false);
            }
            catch (Exception ex) { Log.Log.Error("BookmarkParams.InitFromCommand", ex.Message); }

            return this;
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey,
                                           T input, BookmarkParamsHelper.ParamMask eCheckMask,
                                           ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo<T>(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        public BookmarkParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // The command's inputs are first turned into a dictionary, which is then written
                // to. ConvertFromDictionary runs last so the edits flow back into the command;
                // without that step they would stay only in the dictionary.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo<BookmarkGuid>(dictInputParams, "VideoId", _videoId, BookmarkParamsHelper.ParamMask.VideoId);
                ConvertParameterTo<BookmarkString>(dictInputParams, "Description", _description, BookmarkParamsHelper.ParamMask.Description);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex) { Log.Log.Error("BookmarkParams.ConvertToCommand", ex.Message); }

            return this;
        }

        public bool CheckForMask(BookmarkParamsHelper.ParamMask tMask)
        {
            // Every bit of tMask must be set. For example, All needs both VideoId and Description,
            // and Nothing always returns true because x & 0 == 0.
            return ((ParamMask & (uint)tMask) == (uint)tMask);
        }


    }
}
