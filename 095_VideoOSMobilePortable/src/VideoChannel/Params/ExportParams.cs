using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Holds the parameters of an export request. Each setter also raises its bit in the parameter
    /// mask, so the mask records which values were given, not which are non-default.
    /// </summary>
    public class ExportParams
    {
        #region Private fields
        /// <summary>
        /// One bit per ExportParamsHelper.ParamMask flag. A bit set here means the value was
        /// supplied, either through a setter or read from a command.
        /// </summary>
        private uint _paramMask;

        private readonly List<CameraRelatedIds> _cameras = new List<CameraRelatedIds>();
        private DateTime _startTime;
        private DateTime _endTime;
        private ExportType _exportType;
        private Guid _exportId;
        private Guid _investigationId;
        private Guid _reExportFromId;
        private string _codecName;
        private string _exportName;
        private bool _keepOriginals;
        private bool _includeAudio;
        private string _password;
        private IEnumerable<Guid> _subExportIds;

        #endregion
        #region Public fields

        /// <summary>
        /// A dash will act as a field separator, for instance Seattle-20160911143522
        /// </summary>
        public const char FieldsSeparator = '-';

        /// <summary>
        ///  Hour is a time specifier that indicates the hours in which the event occurred (a number from 0 through 23), minute is a time specifier that indicates the minutes in which the event occurred (a number from 0 through 59), second is a time specifier that indicates the seconds in which the event occurred (a number from 0 through 59), and millisecond is a time specifier that indicates which millisecond will be included.
        /// </summary>
        public const char TimeSeparator = '.';

        /// <summary>
        /// The underscore separator is  used to denote edited string
        /// </summary>
        public const char InvalidCharSeparator = '_';

        /// <summary>
        /// Date interval as string
        /// </summary>
        public const string DateInterval = "dd\\dhh\\hmm\\mss\\s";

        /// <summary>
        /// Hours interval as string
        /// </summary>
        public const string HoursInterval = "hh\\hmm\\mss\\s";

        /// <summary>
        /// Minutes interval as string
        /// </summary>
        public const string MinutesInterval = "mm\\mss\\s";

        /// <summary>
        /// Seconds interval as string
        /// </summary>
        public const string SecondsInterval = "ss\\s";

        /// <summary>
        /// DateTime format used for the name
        /// </summary>
        public static readonly string DateTimeFormat = string.Format("{0}yyyy{1}MM{1}dd{0}HH{1}mm{1}ss", FieldsSeparator, TimeSeparator);
        #endregion
        #region Public properties

        /// <summary>
        /// Gets the cameras linked instance id
        /// </summary>
        /// <value>
        /// The cameras.
        /// </value>
        public IEnumerable<CameraRelatedIds> Cameras
        {
            get
            {
                return _cameras;
            }
        }

        /// <summary>
        /// Sets Cameras collection.
        /// </summary>
        /// <param name="camerasGuids">The primary key association consisting of camera id and some related info<see cref="CameraRelatedIds"/>.</param>
        public void SetCameras(IEnumerable<CameraRelatedIds> camerasGuids)
        {
            // Replaces the list rather than appending to it, so calling this twice leaves only the
            // second set of cameras.
            _cameras.Clear();
            _cameras.AddRange(camerasGuids);
            _paramMask |= (uint)ExportParamsHelper.ParamMask.CameraId;
        }

        /// <summary>
        /// Sets Cameras collection.
        /// </summary>
        /// <param name="camerasGuids">The primary key association consisting of camera id and some related info<see cref="CameraRelatedIds"/>.</param>
        public void SetCameras(IEnumerable<Guid> camerasGuids)
        {
            // Builds the list before clearing the field, so an enumeration that throws part way
            // leaves the old cameras in place.
            var cameraRelatedIdsList = new List<CameraRelatedIds>();
            foreach (var camerasGuid in camerasGuids)
            {
                cameraRelatedIdsList.Add(new CameraRelatedIds { CameraId = camerasGuid });
            }
            _cameras.Clear();
            _cameras.AddRange(cameraRelatedIdsList);
            _paramMask |= (uint)ExportParamsHelper.ParamMask.CameraId;
        }

        /// <summary>
        /// The primary key of the metadata instance, 
        /// </summary>
        public Guid CameraId
        {
            get
            {
                // With no cameras the getter returns Guid.Empty rather than throwing. The first
                // camera in the list counts as the primary one.
                if (_cameras.Count > 0)
                {
                    return _cameras[0].CameraId;
                }
                return Guid.Empty;
            }
            set
            {
                // Setting an id that is already present leaves the list untouched. In that case
                // the getter can still return a different first camera, because the id is not
                // moved to the front.
                var cameraId = _cameras.Find(c => c.CameraId == value);
                if (cameraId == null)
                {
                    // A new id goes in at index 0 so that the CameraId getter returns it.
                    _cameras.Insert(0, new CameraRelatedIds { CameraId = value });
                }
                // The mask bit is set even when the id was already present.
                _paramMask |= (uint)ExportParamsHelper.ParamMask.CameraId;
            }
        }
        
        /// <summary>
        /// Gets the related microphone ID.
        /// </summary>
        /// <value>
        /// The related microphone ID.
        /// </value>
        public Guid RelatedMicrophoneId
        {
            get
            {
                // Reads from the same first camera as CameraId, so the microphone and the camera
                // always come from one entry.
                if (_cameras.Count > 0)
                {
                    return _cameras[0].RelatedMicrohponeId;
                }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the related speaker ID.
        /// </summary>
        /// <value>
        /// The related speaker ID.
        /// </value>
        public Guid RelatedSpeakerId
        {
            get
            {
                if (_cameras.Count > 0)
                {
                    return _cameras[0].RelatedSpeakerId;
                }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>
        /// The start time.
        /// </value>
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.StartTime;
            }
        }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        /// <value>
        /// The end time.
        /// </value>
        public DateTime EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                _endTime = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.EndTime;
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public ExportType Type
        {
            get
            {
                return _exportType;
            }
            set
            {
                _exportType = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.ExportType;
            }
        }

        /// <summary>
        /// Gets or sets the export id.
        /// </summary>
        /// <value>
        /// The export id.
        /// </value>
        public Guid ExportId
        {
            get
            {
                return _exportId;
            }
            set
            {
                _exportId = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.ExportId;
            }
        }

        /// <summary>
        /// Gets or sets the name of the codec.
        /// </summary>
        /// <value>
        ///   name of the codec.
        /// </value>
        public string CodecName
        {
            get
            {
                return _codecName;
            }
            set
            {
                _codecName = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.CodecName;
            }
        }

        /// <summary>
        /// Gets or sets the name of the export.
        /// </summary>
        /// <value>
        /// The name of the export.
        /// </value>
        public string ExportName
        {
            get
            {
                return _exportName;
            }
            set
            {
                _exportName = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.ExportName;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [keep original].
        /// </summary>
        /// <value>
        /// <c>true</c> if [keep original]; otherwise, <c>false</c>.
        /// </value>
        public bool KeepOriginals
        {
            get
            {
                return _keepOriginals;
            }
            set
            {
                _keepOriginals = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.KeepOriginals;
            }
        }

        /// <summary>
        /// Gets or sets the investigation id.
        /// </summary>
        /// <value>
        /// The investigation id.
        /// </value>
        public Guid InvestigationId
        {
            get
            {
                return _investigationId;
            }
            set
            {
                _investigationId = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.InvestigationId;
            }
        }


        /// <summary>
        /// Gets or sets the re-export from id.
        /// </summary>
        /// <value>
        /// The re-export from id.
        /// </value>
        public Guid ReExportFromId
        {
            get
            {
                return _reExportFromId;
            }
            set
            {
                _reExportFromId = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.ReExportFromId;
            }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.Password;
            }
        }

        /// <summary>
        /// Gets or sets the sub export ids.
        /// </summary>
        /// <value>
        /// The sub export id.
        /// </value>
        public IEnumerable<Guid> SubExportIds
        {
            get
            {
                return _subExportIds;
            }
            set
            {
                _subExportIds = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.SubExportIds;
            }
        }

        /// <summary>
        /// Gets or sets the include audio.
        /// </summary>
        /// <value>
        /// The include audio.
        /// </value>
        public bool IncludeAudio
        {
            get
            {
                return _includeAudio;
            }
            set
            {
                _includeAudio = value;
                _paramMask |= (uint)ExportParamsHelper.ParamMask.IncludeAudio;
            }
        }

        /// <summary>
        /// Gets the param mask.
        /// </summary>
        /// <value>
        /// The param mask.
        /// </value>
        public uint ParamMask
        {
            get
            {
                return _paramMask;
            }
        }

        #endregion

        #region Constructors, Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportParams"/> class.
        /// </summary>
        public ExportParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportParams"/> class.
        /// </summary>
        /// <param name="tCommand">The command.</param>
        /// <param name="unMaskToCheck">The un mask to check.</param>
        public ExportParams(Command tCommand, uint unMaskToCheck = (uint)ExportParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        /// <summary>
        /// Internals the initialize.
        /// </summary>
        private void InternalInit()
        {
            // Clears the mask so that a new instance reports no parameters as supplied, even
            // though the fields hold default values.
            _paramMask = 0;
            _exportId = Guid.Empty;
            // Unknown marks a type that has not been set. GenerateName uses the type's lowercase
            // name as the file extension.
            _exportType = ExportType.Unknown;
        }
        #endregion
        #region Input Parameters
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput,
                                        ExportParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
        /// Initialize parameters from command.
        /// </summary>
        /// <param name="tCommand">The command.</param>
        /// <param name="unMaskToCheck">The mask to check.</param>
        /// <returns>
        /// The <see cref="ExportParams"/> object
        /// </returns>
        public ExportParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)ExportParamsHelper.ParamMask.All)
        {
            try
            {
                // Resets the mask before reading, so only keys found in this command count as
                // supplied. Cameras already held are not cleared, and the loop below appends to
                // them.
                _paramMask = 0;
                var dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameter(dictInputParams, "StartTime", ref _startTime, ExportParamsHelper.ParamMask.StartTime, TimeConverter.FromString, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "EndTime", ref _endTime, ExportParamsHelper.ParamMask.EndTime, TimeConverter.FromString, unMaskToCheck, false);
                // "Type" and "ExportType" both fill the same field. When a command carries both
                // keys, ExportType is read second and so takes precedence.
                ConvertParameter(dictInputParams, "Type", ref _exportType, ExportParamsHelper.ParamMask.ExportType, EnumsHelper.EnumConverter<ExportType>, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "ExportType", ref _exportType, ExportParamsHelper.ParamMask.ExportType, EnumsHelper.EnumConverter<ExportType>, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "ExportId", ref _exportId, ExportParamsHelper.ParamMask.ExportId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "CodecName", ref _codecName, ExportParamsHelper.ParamMask.CodecName, ParamsHelper.StringConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "Name", ref _exportName, ExportParamsHelper.ParamMask.ExportName, ParamsHelper.StringConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "KeepOriginals", ref _keepOriginals, ExportParamsHelper.ParamMask.KeepOriginals, ParamsHelper.BoolConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "IncludeAudio", ref _includeAudio, ExportParamsHelper.ParamMask.IncludeAudio, ParamsHelper.BoolConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "InvestigationId", ref _investigationId, ExportParamsHelper.ParamMask.InvestigationId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "ReExportFromId", ref _reExportFromId, ExportParamsHelper.ParamMask.ReExportFromId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "Password", ref _password, ExportParamsHelper.ParamMask.Password, ParamsHelper.StringConvertion, unMaskToCheck, false);

				var id = Guid.Empty;
				List<Guid> subExports = new List<Guid>();
				// Camera and sub-export ids may repeat, so they are read from the raw parameter
				// list rather than the dictionary, which would keep only one value per key.
				foreach (Parameter param in tCommand.InputParams)
				{
					// Cameras are read only when the caller's mask asks for them. Sub-export ids
					// below are read regardless of the mask.
					if ((unMaskToCheck & (uint)ExportParamsHelper.ParamMask.CameraId) == (uint)ExportParamsHelper.ParamMask.CameraId &&
                        string.CompareOrdinal(param.ParamName, "CameraId") == 0
						&& Guid.TryParse(param.ParamValue, out id))
					{
						_cameras.Add(new CameraRelatedIds { CameraId = id });
                        _paramMask |= (uint)ExportParamsHelper.ParamMask.CameraId;
					}

					if (string.CompareOrdinal(param.ParamName, "SubExportId") == 0
						&& Guid.TryParse(param.ParamValue, out id))
					{
						subExports.Add(id);
					}
				}

                // The SubExportIds bit is set only when at least one id parsed. An empty list
                // leaves the previous value and clears the bit.
                if (subExports.Count > 0)
                {
                    _subExportIds = subExports;
                    _paramMask |= (uint)ExportParamsHelper.ParamMask.SubExportIds;
                }
            }
            catch (Exception e)
            {
                // A failure is logged and swallowed, so the object is returned with whatever was
                // read before the exception. Callers should check the mask.
                Logger.Instance.Log(LogContent.Error, "ExportParams.InitFromCommand", e.Message);
            }
            return this;
        }
        #endregion
        #region Output Parameters
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey,
                                           T input, ExportParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }


        /// <summary>
        /// Converts to command.
        /// </summary>
        /// <param name="tCommand">The command.</param>
        /// <returns>
        /// The <see cref="ExportParams"/> object.
        /// </returns>
        public ExportParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // Serialises the enum through its description attribute, not its name, so the wire
                // text can differ from ToString.
                ParamsHelper.ConvToString<ExportType> exporType2String = (x) => x.GetDescription();
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var dict = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(dict, "StartTime", _startTime, ExportParamsHelper.ParamMask.StartTime, TimeConverter.ToMilisecString);
                ConvertParameterTo(dict, "EndTime", _endTime, ExportParamsHelper.ParamMask.EndTime, TimeConverter.ToMilisecString);
                // Writes the type under both keys to match the two names InitFromCommand accepts.
                ConvertParameterTo(dict, "Type", _exportType, ExportParamsHelper.ParamMask.ExportType, exporType2String); 
                ConvertParameterTo(dict, "ExportType", _exportType, ExportParamsHelper.ParamMask.ExportType, exporType2String); 
                ConvertParameterTo(dict, "ExportId", _exportId, ExportParamsHelper.ParamMask.ExportId);
                ConvertParameterTo(dict, "CodecName", _codecName, ExportParamsHelper.ParamMask.CodecName);
                ConvertParameterTo(dict, "Name", _exportName, ExportParamsHelper.ParamMask.ExportName);
                ConvertParameterTo(dict, "KeepOriginals", _keepOriginals, ExportParamsHelper.ParamMask.KeepOriginals, ParamsHelper.BoolConvertionTo);
                ConvertParameterTo(dict, "InvestigationId", _investigationId, ExportParamsHelper.ParamMask.InvestigationId);
                ConvertParameterTo(dict, "ReExportFromId", _reExportFromId, ExportParamsHelper.ParamMask.ReExportFromId);
                ConvertParameterTo(dict, "Password", _password, ExportParamsHelper.ParamMask.Password);
                // Cameras and sub-export ids are not written through the dictionary.
                ConvertParameterTo(dict, "IncludeAudio", _includeAudio, ExportParamsHelper.ParamMask.IncludeAudio, ParamsHelper.BoolConvertionTo);

                // The dictionary is written back before the loops below, because those loops
                // append CameraId and SubExportId entries directly to InputParams, which can
                // repeat a key.
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);

                foreach (var camera in _cameras)
                {
                    tCommand.InputParams.Add(new Parameter(@"CameraId", camera.CameraId.ToString()));
                    // Writing a camera also marks the Cameras bit, so serialising changes
                    // ParamMask.
                    _paramMask |= (uint)ExportParamsHelper.ParamMask.CameraId;
                }

                if (_subExportIds != null)
                {
                    foreach (var guid in _subExportIds)
                    {
                        tCommand.InputParams.Add(new Parameter(@"SubExportId", guid.ToString()));
                        _paramMask |= (uint)ExportParamsHelper.ParamMask.SubExportIds;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "ExportParams.ConvertToCommand", e.Message);
            }
            return this;
        }
        #endregion
        #region Params Validation and Correction
        /// <summary>
        /// Check parameters for mask.
        /// </summary>
        /// <param name="tMask">The mask to check.</param>
        /// <returns>
        ///   true if param mask is setup.
        /// </returns>
        public bool CheckForMask(ExportParamsHelper.ParamMask tMask)
        {
            return ((ParamMask & (uint)tMask) == (uint)tMask);
        }

        /// <summary>
        /// Check the configuration for required parameters.
        /// </summary>
        /// <param name="tMaskToCheck">Mask to check.</param>
        /// <returns>
        /// The <see cref="ErrorCodes"/> object.
        /// </returns>
        public ErrorCodes CheckExportParams(uint tMaskToCheck)
        {
            // Returns the error code from ParamsHelper.CheckParams, comparing the required mask
            // against the bits actually supplied.
            return ParamsHelper.CheckParams(tMaskToCheck, ParamMask);
        }

        /// <summary>
        /// Correct parameters that are incorrect.
        /// </summary>
        public void CorrectParams()
        {
            // One second before the current UTC time is taken as the latest allowed time, so
            // neither end of the range lies in the future. For example, a start time of now plus 5
            // minutes is pulled back to now minus 1 second.
            var now = DateTime.UtcNow.AddSeconds(-1);
            SetMemberMaxValue(ExportParamsHelper.ParamMask.StartTime, ref _startTime, now); 

            // The end time is clamped first, so the start time below is capped by the already
            // corrected end time.
            SetMemberMaxValue(ExportParamsHelper.ParamMask.EndTime, ref _endTime, now); 
            if (CheckForMask(ExportParamsHelper.ParamMask.EndTime))
            {
                // Keeps the start time at or before the end time. A reversed range is collapsed to
                // zero length rather than swapped.
                SetMemberMaxValue(ExportParamsHelper.ParamMask.StartTime, ref _startTime, _endTime);
            }

            if (CheckForMask(ExportParamsHelper.ParamMask.ExportName))
            {
                // Applies only to a name that was supplied. A name made by GenerateName afterwards
                // is not cleaned here.
                _exportName = StringHelper.ReplaceXssAttackChars(_exportName);
                _exportName = StringHelper.ReplaceUrlReservedChars(_exportName);
            }
        }

        /// <summary>
        /// Lowers the member to value only when its mask bit is set. Values that were never
        /// supplied stay at their defaults.
        /// </summary>
        private void SetMemberMaxValue<T>(ExportParamsHelper.ParamMask mask, ref T member, T value) where T : IComparable<T>
        {
            if (CheckForMask(mask) && member.CompareTo(value) > 0)
            {
                member = value;
            }
        }

        /// <summary>
        /// Generates the name.
        /// </summary>
        /// <param name="cameraName">Name of the camera.</param>
        public void GenerateName(string cameraName)
        {
            // A supplied name is kept and only given the extension. Otherwise the name is built as
            // camera name, local start time, duration and type.
            if (!CheckForMask(ExportParamsHelper.ParamMask.ExportName))
            {
                var startString = "";
                var timeInterval = "";

                if (CheckForMask(ExportParamsHelper.ParamMask.StartTime))
                {
                    var tmp = StartTime;
                    // The name uses local time while the stored times are in UTC. For 14:35:22
                    // local time on 11 Sep 2016, startString is "-2016.09.11-14.35.22".
                    tmp = tmp.ToLocalTime();
                    startString = tmp.ToString(DateTimeFormat);
                    if (CheckForMask(ExportParamsHelper.ParamMask.EndTime))
                    {
                        var timeFrame = EndTime - StartTime;
                        // A zero or negative range adds no duration part.
                        if (timeFrame.TotalSeconds > 0)
                        {
                            string usedInterval = "";
                            // Picks the largest non-zero unit. For a range of 1h05m00s this gives
                            // "-01h05m00s". Any days component, such as 2d03h, always gives the
                            // full "02d03h00m00s" form.
                            if (timeFrame.Days > 0)
                            {
                                usedInterval = DateInterval;
                            }
                            else if (timeFrame.Hours > 0)
                            {
                                usedInterval = HoursInterval;
                            }
                            else if (timeFrame.Minutes > 0)
                            {
                                usedInterval = MinutesInterval;
                            }
                            else
                            {
                                usedInterval = SecondsInterval;
                            }

                            timeInterval = string.Format("{0}{1}", FieldsSeparator, timeFrame.ToString(usedInterval));
                        }
                    }
                }

                // The extension is ToString of the enum in lowercase, not its description
                // attribute. This setter also marks ExportName as supplied.
                ExportName = string.Format("{0}{1}{2}.{3}", cameraName, startString, timeInterval, Type.ToString().ToLower());
            }
            else
            {
                // The check compares the end of the name to the extension, case-sensitive and
                // without the dot. For example, a name ending in "myavi" with type Avi is left
                // unchanged.
                if (!ExportName.EndsWith(Type.ToString().ToLower()))
                {
                    ExportName = string.Format("{0}.{1}", ExportName, Type.ToString().ToLower());
                }
            }
        }
        #endregion
    }
}
