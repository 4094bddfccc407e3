using TimeConverter = VideoOS.Mobile.Portable.Utilities.TimeConverter;
using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using ExportType = VideoOS.Mobile.Portable.VideoChannel.Params.ExportType;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;
using Math = VideoOS.Mobile.Portable.Utilities.Math;

namespace VideoOS.Mobile.VideoChannel
{
    #region Export Params


    /// <summary>
    /// class for holding all the params for meta channel commands regarding exports
    /// Use for access to meta channel params
    /// </summary>
    /// 
    public class ExportParams
    {
        #region local fields

        /// <summary>
        /// holds information which params are set
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, UpdateExport, or ExportStatus</para>
        private uint _paramMask;
        /// <summary>
        /// camera id for exported object
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, UpdateExport, or ExportStatus</para>
        private System.Guid _cameraId;
        /// <summary>
        /// start time for exported object
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, or UpdateExport</para>
        private System.DateTime _startTime;
        /// <summary>
        /// end time for exported object
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, or UpdateExport</para>
        private System.DateTime _endTime;
        /// <summary>
        /// type of the export object
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, or UpdateExport</para>
        private ExportType _exportType;
        /// <summary>
        /// if of the export
        /// </summary>
        /// <para>Note which meta channel commands uses the params: UpdateExport, GetExportedData, or CloseExport</para>
        private System.Guid _exportId;
        /// <summary>
        /// codec name for export video
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, or UpdateExport</para>
        private string _codecName;
        /// <summary>
        /// name for export video object
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, or UpdateExport</para>
        private string _exportName;
        #endregion

        #region public properties
        /// <summary>
        /// camera id for exported object
        /// a wrapper for _cameraId with turning on it's bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, UpdateExport, or ExportStatus</para>
        public System.Guid CameraId
        {
            get
            {
                return _cameraId;
            }
            set
            {
                _cameraId = value;
                // Setting the property marks the value as given even if it equals the default, so
                // ConvertToCommand writes it and CheckExportParams counts it as present.
                _paramMask |= (uint)ExportParamsHelper.ParamMask.CameraId;
            }
        }

        /// <summary>
        /// start time for exported object
        /// a wrapper for _startTime with turning on it's bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, or UpdateExport</para>
        public System.DateTime StartTime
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
        /// end time for exported object
        /// a wrapper for _endTime with turning on it's bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, or UpdateExport</para>
        public System.DateTime EndTime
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
        /// type of the export object
        /// a wrapper for _exportType with turning on it's bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, or UpdateExport</para>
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
        /// if of the export
        /// a wrapper for _exportId with turning on it's bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: UpdateExport, GetExportedData, or CloseExport</para>
        public System.Guid ExportId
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
        /// codec name for export video
        /// a wrapper for _codecName with turning on it's bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, or UpdateExport</para>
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
        /// name for export video object
        /// a wrapper for _exportName with turning on it's bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: CreateExport, or UpdateExport</para>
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
        /// a wrapper for the internal _paramMask
        /// it's used for access to _paramMask field
        /// </summary>
        /// <returns>current value in _paramMask</returns>
        public uint ParamMask
        {
            get
            {
                return _paramMask;
            }
        }
        #endregion

        /// <summary>
        /// default constructor for ExportParams
        /// </summary>
        public ExportParams()
        {
            InternalInit();
        }

        /// <summary>
        /// constructor uses command for filling all internal fields
        /// </summary>
        /// <param name="tCommand">command structure from message</param>
        /// <param name="unMaskToCheck">filter which parameters to take from command and which to ignore as available</param>
        public ExportParams(Command tCommand, uint unMaskToCheck = (uint)ExportParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        /// <summary>
        /// A helper function that initializes all internal fields to empty values 
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (uint)ExportParamsHelper.ParamMask.Nothing;
            _cameraId = Guid.Empty;
            _exportId = Guid.Empty;
            //The reason for overriding the default enum value(0) is, later there may be added other values
            _exportType = ExportType.Unknown;
        }

        #region inner method

        /// <summary>
        /// a helper function for  wrapping ParamsHelper.ConvertParameter
        /// it sets the _paramMask set parameter
        /// </summary>
        /// <typeparam name="T">type of the converted field</typeparam>
        /// <param name="dictInputParams">the dictionary converted after reading from config file</param>
        /// <param name="szKey">the name of the field member without underscore </param>
        /// <param name="tOutput">the field member</param>
        /// <param name="tSuccMask">field reference for field mask</param>
        /// <param name="convFunc">the conversion method</param>
        /// <param name="unMaskToCheck">the mask of fields set in command</param>
        /// <param name="bLog">if false nothing will be written into log</param>
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput,
            ExportParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc,
            uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter<T>(dictInputParams, szKey,
                ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
        /// Initialize all field members in the class from command data
        /// using ConvertParameter for each filed member
        /// </summary>
        /// <param name="tCommand">the command string read from drarivel message</param>
        /// <param name="unMaskToCheck">the mask of which field to read</param>
        /// <returns>this for building code</returns>
        public ExportParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)ExportParamsHelper.ParamMask.All)
        {
            try
            {
                // The mask is cleared before reading, so after this call only the values found in
                // this command, and allowed by unMaskToCheck, count as given; fields left over
                // from earlier values keep their data but lose their bit.
                _paramMask = (uint)ExportParamsHelper.ParamMask.Nothing;

                // Only the Input parameters of the command are read; output parameters are never
                // looked at here.
                var dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // Logging is turned off for each value, so a missing or unreadable key leaves its
                // bit clear without writing to the log.
                ConvertParameter<Guid>(dictInputParams, "CameraId", ref _cameraId,
                    ExportParamsHelper.ParamMask.CameraId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter<DateTime>(dictInputParams, "StartTime", ref _startTime,
                    ExportParamsHelper.ParamMask.StartTime, TimeConverter.FromString, unMaskToCheck, false);
                ConvertParameter<DateTime>(dictInputParams, "EndTime", ref _endTime,
                    ExportParamsHelper.ParamMask.EndTime, TimeConverter.FromString, unMaskToCheck, false);
                // The command key is "Type" while the mask bit is ExportType; the key text, not
                // the property name, must match what the command carries.
                ConvertParameter<ExportType>(dictInputParams, "Type", ref _exportType,
                    ExportParamsHelper.ParamMask.ExportType, EnumsHelper.EnumConverter<ExportType>, unMaskToCheck, false);
                ConvertParameter<Guid>(dictInputParams, "ExportId", ref _exportId,
                    ExportParamsHelper.ParamMask.ExportId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter<string>(dictInputParams, "CodecName", ref _codecName,
                    ExportParamsHelper.ParamMask.CodecName, ParamsHelper.StringConvertion, unMaskToCheck, false);
                // The command key is "Name" while the field is _exportName and the bit is
                // ExportName.
                ConvertParameter<string>(dictInputParams, "Name", ref _exportName,
                    ExportParamsHelper.ParamMask.ExportName, ParamsHelper.StringConvertion, unMaskToCheck, false);
            }
            catch (Exception ex)
            {
                // Any exception is only logged, so the object is returned with whatever fields and
                // bits were read before the failure.
                Log.Log.Error("ExportParams.InitFromCommand", ex.Message);
            }
            return this;
        }
        #endregion

        #region outer method
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input,
            ExportParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo<T>(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// Fill the command object sets field dictionary from the class
        /// member fields according to the set parameters mask
        /// using ConvertParameterTo
        /// </summary>
        /// <param name="tCommand">the input-output of the command</param>
        /// <returns>this for building code</returns>
        public ExportParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // The export type goes into the command as its Description text, not its numeric
                // value.
                ParamsHelper.ConvToString<ExportType> convExportTypeTo = (x) => EnumsHelper.GetDescription(x);

                // The command's Input parameters are turned into a dictionary first, so values
                // written below land next to those already in the command.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(dictInputParams, "CameraId", _cameraId, ExportParamsHelper.ParamMask.CameraId);
                // Times are written with TimeConverter.ToMilisecString but read back with
                // TimeConverter.FromString, so the two must stay matched for a value to survive a
                // round trip.
                ConvertParameterTo(dictInputParams, "StartTime", _startTime, ExportParamsHelper.ParamMask.StartTime,
                                                                        TimeConverter.ToMilisecString);
                ConvertParameterTo(dictInputParams, "EndTime", _endTime, ExportParamsHelper.ParamMask.EndTime,
                                                                        TimeConverter.ToMilisecString);
                ConvertParameterTo(dictInputParams, "Type", _exportType, ExportParamsHelper.ParamMask.ExportType,
                                                                        convExportTypeTo);
                ConvertParameterTo(dictInputParams, "ExportId", _exportId, ExportParamsHelper.ParamMask.ExportId);
                ConvertParameterTo(dictInputParams, "CodecName", _codecName, ExportParamsHelper.ParamMask.CodecName);
                ConvertParameterTo(dictInputParams, "Name", _exportName, ExportParamsHelper.ParamMask.ExportName);

                // Without writing the dictionary back, none of the values set above would reach
                // the command.
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Log.Log.Error("ExportParams.ConvertToCommand", ex.Message);
            }

            return this;
        }
        #endregion

        /// <summary>
        /// a wrapper for checking the paramMask
        /// </summary>
        /// <param name="tMask">the specific bit to check</param>
        /// <returns>true if value there in _paramMask</returns>
        public bool CheckForMask(ExportParamsHelper.ParamMask tMask)
        {
            // Every bit in tMask must be set, so passing a combined mask asks whether all of those
            // values were given, not any of them.
            return (ParamMask & (uint)tMask) == (uint)tMask;
        }

        /// <summary>
        /// Check that all required parameters are available and initialized
        /// </summary>
        /// <returns>success or failure code</returns>
        public ErrorCodes CheckExportParams(uint tMaskToCheck)
        {
            // The descriptions come from VideoParamsHelper.ParamMask, not
            // ExportParamsHelper.ParamMask; a bit is named by whatever that enum holds at the same
            // value.
            ParamsHelper.GetDescripton checkExportParamsFunc =
                (x) => EnumsHelper.GetDescription((VideoParamsHelper.ParamMask)x);
            return ParamsHelper.CheckParams(tMaskToCheck, ParamMask, checkExportParamsFunc);
        }

        /// <summary>
        /// Special function for correction the values of some property
        /// e.g. the StartTime limited to current time
        /// </summary>
        public void CorrectParams()
        {
            // One clock reading is used for both limits so that both times are capped against the
            // same moment.
            DateTime tCurTime = DateTime.UtcNow;

            // A start time in the future is pulled back to now, and only if StartTime was given.
            SetMemberMaxValue(ExportParamsHelper.ParamMask.StartTime, ref _startTime, tCurTime);
            SetMemberMaxValue(ExportParamsHelper.ParamMask.EndTime, ref _endTime, tCurTime);
            // The start is capped by the end only after the end has been capped by now; swapping
            // these steps could leave a start later than a capped end. Example: start 12:10, end
            // 12:20, now 12:05 gives end 12:05, then start 12:05.
            if (CheckForMask(ExportParamsHelper.ParamMask.EndTime))
            {
                SetMemberMaxValue(ExportParamsHelper.ParamMask.StartTime, ref _startTime, _endTime);
            }
        }

        #region helper methods

        /// <summary>
        /// Helper function for CorrectParams that makes sure that the member is set to the max value if needed
        /// All time values set to below the max value is invalid
        /// </summary>
        /// <typeparam name="T">type of time value, must be comparable</typeparam>
        /// <param name="mask">the mask of parameter</param>
        /// <param name="member">the field of the params</param>
        /// <param name="value">the max value of the field</param>
        private void SetMemberMaxValue<T>(ExportParamsHelper.ParamMask mask, ref T member, T value) where T : System.IComparable<T>
        {
            // Only a value that was given and is greater than the limit is changed; an equal or
            // smaller value and an unset field stay as they are.
            if (CheckForMask(mask) && (member.CompareTo(value) > 0)) member = value;
        }
        #endregion
    }
    #endregion
}
