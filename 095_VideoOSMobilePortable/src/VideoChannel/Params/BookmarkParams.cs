/*
 * Carries the parameters of a bookmark request (identifiers, name and description, times, a count
 * and search filters) and converts them to and from a Command's input dictionary. Each setter ORs
 * a BookmarkParamsHelper.ParamMask bit into _paramMask. InitFromCommand rebuilds that mask from
 * zero while it reads each key, and ConvertToCommand hands every key, with its bit and the current
 * mask, to ParamsHelper.ConvertParameterTo. Both conversions catch and log any exception and
 * return the same instance, so calls can be chained. The class has no base class and keeps its own
 * mask.
 */
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
    {
    public class BookmarkParams
        {
        /// <summary>
        /// One bit per property, set by the setters and by InitFromCommand. CheckForMask and
        /// ConvertToCommand read it to tell assigned fields apart from defaults such as Guid.Empty
        /// or DateTime.MinValue.
        /// </summary>
        private uint _paramMask;
        private Guid _bookmarkId;
        private Guid _videoId;
        private Guid _cameraId;
        private string _name;
        private string _description;
        private DateTime _time;
        private DateTime _startTime;
        private DateTime _endTime;
        private int _count;
        private bool _myBookmarks;
        /// <summary>
        /// Kept as a single string; both conversions pass it through StringConvertion or the
        /// default formatting without splitting it.
        /// </summary>
        private string _searchCameraIds;
        private string _keyword;
        private string _reference;

        /// <summary>
        /// Every setter below follows the same pattern: store the value, then OR in its own bit,
        /// even when the value equals the default.
        /// </summary>
        public Guid BookmarkId
            {
            get { return _bookmarkId; }
            set
                {
                _bookmarkId = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.BookmarkId;
                }
            }
        public Guid VideoId
            {
            get { return _videoId; }
            set
                {
                _videoId = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.VideoId;
                }
            }
        public Guid CameraId
            {
            get { return _cameraId; }
            set
                {
                _cameraId = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.CameraId;
                }
            }
        public string Name
            {
            get { return _name; }
            set
                {
                _name = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.Name;
                }
            }
        public string Description
            {
            get { return _description; }
            set
                {
                _description = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.Description;
                }
            }
        public DateTime Time
            {
            get { return _time; }
            set
                {
                _time = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.Time;
                }
            }
        public DateTime StartTime
            {
            get { return _startTime; }
            set
                {
                _startTime = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.StartTime;
                }
            }
        public DateTime EndTime
            {
            get { return _endTime; }
            set
                {
                _endTime = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.EndTime;
                }
            }
        public int Count
            {
            get { return _count; }
            set
                {
                _count = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.Count;
                }
            }
        /// <summary>
        /// Read and written through the matching BoolConvertion and BoolConvertionTo helpers
        /// instead of the default formatting.
        /// </summary>
        public bool MyBookmarks
            {
            get { return _myBookmarks; }
            set
                {
                _myBookmarks = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.MyBookmarks;
                }
            }

        public string SearchCameraIds
            {
            get { return _searchCameraIds; }
            set
                {
                _searchCameraIds = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.SearchCameraIds;
                }
            }
        public string Keyword
            {
            get { return _keyword; }
            set
                {
                _keyword = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.Keyword;
                }
            }
        public string Reference
            {
            get { return _reference; }
            set
                {
                _reference = value;
                _paramMask |= (uint)BookmarkParamsHelper.ParamMask.Reference;
                }
            }
        /// <summary>
        /// Read-only from outside, so external code can add bits only through the setters and can
        /// never clear them.
        /// </summary>
        public uint ParamMask { get { return _paramMask; } }
        public BookmarkParams()
            {
            InternalInit();
            }
        /// <summary>
        /// InternalInit runs first so that the mask and VideoId start from known values before the
        /// command is read.
        /// </summary>
        public BookmarkParams(Command tCommand, uint unMaskToCheck = (uint)BookmarkParamsHelper.ParamMask.All)
            {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
            }
        /// <summary>
        /// Shared by both constructors; the mask starts empty, so no field counts as supplied until
        /// a setter or InitFromCommand marks it.
        /// </summary>
        private void InternalInit()
            {
            _paramMask = 0;
            _videoId = Guid.Empty;
            }

        /// <summary>
        /// Converts the enum bit to uint and binds this instance's mask by reference, so each call
        /// site in InitFromCommand needs only the key, field, bit and converter.
        /// </summary>
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, BookmarkParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true) 
            {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
            }

        /// <summary>
        /// Resets the mask and then reads the thirteen keys in a fixed order, giving each one its
        /// own converter, its bit and unMaskToCheck.
        /// </summary>
        public BookmarkParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)BookmarkParamsHelper.ParamMask.All)
            {
            try
                {
                _paramMask = 0;
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // Every key passes false for the helper's bLog argument, in contrast with the
                // AudioParams calls, which forward bRequest.
                ConvertParameter(dictInputParams, "BookmarkId", ref _bookmarkId, BookmarkParamsHelper.ParamMask.BookmarkId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "VideoId", ref _videoId, BookmarkParamsHelper.ParamMask.VideoId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "CameraId", ref _cameraId, BookmarkParamsHelper.ParamMask.CameraId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "Name", ref _name, BookmarkParamsHelper.ParamMask.Name, ParamsHelper.StringConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "Description", ref _description, BookmarkParamsHelper.ParamMask.Description, ParamsHelper.StringConvertion, unMaskToCheck, false);
                // The three time keys are parsed with TimeConverter.FromStringUtc, and
                // ConvertToCommand writes them with TimeConverter.ToMilisecString.
                ConvertParameter(dictInputParams, "Time", ref _time, BookmarkParamsHelper.ParamMask.Time, TimeConverter.FromStringUtc, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "StartTime", ref _startTime, BookmarkParamsHelper.ParamMask.StartTime, TimeConverter.FromStringUtc, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "EndTime", ref _endTime, BookmarkParamsHelper.ParamMask.EndTime, TimeConverter.FromStringUtc, unMaskToCheck, false);
                // Convert.ToInt32 throws on text that is not an integer. If such an exception
                // leaves the helper, the catch below logs it and the keys after Count are not
                // read.
                ConvertParameter(dictInputParams, "Count", ref _count, BookmarkParamsHelper.ParamMask.Count, Convert.ToInt32, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "MyBookmarks", ref _myBookmarks, BookmarkParamsHelper.ParamMask.MyBookmarks, ParamsHelper.BoolConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "SearchCameraIds", ref _searchCameraIds, BookmarkParamsHelper.ParamMask.SearchCameraIds, ParamsHelper.StringConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "Keyword", ref _keyword, BookmarkParamsHelper.ParamMask.Keyword, ParamsHelper.StringConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "Reference", ref _reference, BookmarkParamsHelper.ParamMask.Reference, ParamsHelper.StringConvertion, unMaskToCheck, false);
                }
            catch (Exception ex)
                {
                // Only the exception message is logged. The method still returns this, so a caller
                // cannot tell a partial read from a full one except through ParamMask.
                Logger.Instance.Log(LogContent.Error, "BookmarkParams.InitFromCommand", ex.Message);
                }
            // Returning the instance lets the constructor-free form new
            // BookmarkParams().InitFromCommand(cmd) be used as an expression.
            return this;
            }
        /// <summary>
        /// Passes the mask by value, so writing a key can never change which fields count as
        /// supplied. A null converter leaves the formatting to ParamsHelper.
        /// </summary>
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, BookmarkParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
            {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
            }

        /// <summary>
        /// Follows the same order as AudioParams: take the dictionary view, write every key, and
        /// then convert the dictionary back into the command.
        /// </summary>
        public BookmarkParams ConvertToCommand(ref Command tCommand)
            {
            try
                {
                // The dictionary must be built from the command's input before GetDictionary, so
                // that the edits below start from the command's current parameters.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(dictInputParams, "BookmarkId", _bookmarkId, BookmarkParamsHelper.ParamMask.BookmarkId);
                ConvertParameterTo(dictInputParams, "VideoId", _videoId, BookmarkParamsHelper.ParamMask.VideoId);
                ConvertParameterTo(dictInputParams, "CameraId", _cameraId, BookmarkParamsHelper.ParamMask.CameraId);
                ConvertParameterTo(dictInputParams, "Name", _name, BookmarkParamsHelper.ParamMask.Name);
                ConvertParameterTo(dictInputParams, "Description", _description, BookmarkParamsHelper.ParamMask.Description);
                // Times are written with ToMilisecString, while Guids, strings and Count use the
                // helper's default formatting.
                ConvertParameterTo(dictInputParams, "Time", _time, BookmarkParamsHelper.ParamMask.Time, TimeConverter.ToMilisecString);
                ConvertParameterTo(dictInputParams, "StartTime", _startTime, BookmarkParamsHelper.ParamMask.StartTime, TimeConverter.ToMilisecString);
                ConvertParameterTo(dictInputParams, "EndTime", _endTime, BookmarkParamsHelper.ParamMask.EndTime, TimeConverter.ToMilisecString);
                ConvertParameterTo(dictInputParams, "Count", _count, BookmarkParamsHelper.ParamMask.Count);
                ConvertParameterTo(dictInputParams, "MyBookmarks", _myBookmarks, BookmarkParamsHelper.ParamMask.MyBookmarks, ParamsHelper.BoolConvertionTo);
                ConvertParameterTo(dictInputParams, "SearchCameraIds", _searchCameraIds, BookmarkParamsHelper.ParamMask.SearchCameraIds);
                ConvertParameterTo(dictInputParams, "Keyword", _keyword, BookmarkParamsHelper.ParamMask.Keyword);
                ConvertParameterTo(dictInputParams, "Reference", _reference, BookmarkParamsHelper.ParamMask.Reference);

                // Called once after all the keys are written, so the command is rebuilt from the
                // final dictionary contents.
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
                }
            catch (Exception ex)
                {
                Logger.Instance.Log(LogContent.Error, "BookmarkParams.ConvertToCommand", ex.Message);
                }
            return this;
            }
        /// <summary>
        /// True only when every requested bit is set: for BookmarkId | VideoId, a mask holding only
        /// BookmarkId gives false.
        /// </summary>
        public bool CheckForMask(BookmarkParamsHelper.ParamMask tMask)
            {
            return (_paramMask & (uint)tMask) == (uint)tMask;
            }
        }
    }
