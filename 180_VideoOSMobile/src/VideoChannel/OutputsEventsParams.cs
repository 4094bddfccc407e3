using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.VideoChannel
{
    #region Outputs and Events Params
    /// <summary>
    /// A helper class for static values regarding Outputs and Events params
    /// </summary>
    public class OutputsEventsParamsHelper
    {
        /// <summary>
        /// Used as a bit mask to specify if CameraId is part of the data
        /// </summary>
        public enum ParamMask : uint
        {
            /// <summary>
            /// No Parameter
            /// </summary>
            Nothing = 0x00,
            /// <summary>
            /// CameraId, in String format et Guid value
            /// </summary>
            [Description("CameraId")]
            CameraId = 0x01,
            /// <summary>
            /// A wildcard that represent all the bits in use
            /// </summary>
            All = 0x01
        };
    }

    /// <summary>
    /// class for holding all the params for meta channel commands regarding Output and Events
    /// Use for access to meta channel params
    /// </summary>
    /// 
    public class OutputsEventsParams
    {
        #region local fields
        /// <summary>
        /// camera id for exported object
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Outputs All, Events All, Active Events</para>
        private System.Guid _cameraId;
        /// <summary>
        /// holds information which params are set
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Outputs All, Events All, Active Events</para>
        private uint _paramMask;
        #endregion
        
        #region public properties
        /// <summary>
        /// camera id for exported object
        /// a wrapper for _cameraId with turning on it's bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Outputs All, Events All, Active Events</para>
        public Guid CameraId
        {
            get { return _cameraId; }
            set 
            { 
                _cameraId = value;
                // Assigning marks CameraId as given even when the value is Guid.Empty.
                _paramMask |= (uint)OutputsEventsParamsHelper.ParamMask.CameraId;
            }
        }
        #endregion

        /// <summary>
        /// default constructor for OutputsEventsParams
        /// </summary>
        public OutputsEventsParams()
        {
            InternalInit();
        }

        /// <summary>
        /// constructor uses command for filling all internal fields
        /// </summary>
        /// <param name="tCommand">command structure from message</param>
        /// <param name="unMaskToCheck">filter which parameters to take from command and which to ignore as available</param>
        public OutputsEventsParams(Command tCommand, uint unMaskToCheck = (uint)OutputsEventsParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }
        /// <summary>
        /// A helper function that initializes all internal fields to empty values 
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (uint)OutputsEventsParamsHelper.ParamMask.Nothing;
            _cameraId = Guid.Empty;
        }

        #region inner method
        /// <summary>
        /// Initialize all field members in the class from command data
        /// using ConvertParameter for each filed member
        /// </summary>
        /// <param name="tCommand">the command string read from drarivel message</param>
        /// <param name="unMaskToCheck">the mask of which field to read</param>
        /// <returns>this for building code</returns>
        public OutputsEventsParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)OutputsEventsParamsHelper.ParamMask.All)
        {
            try
            {
                // An empty string gives Guid.Empty instead of an exception; any other text that is
                // not a Guid makes the Guid constructor throw, which the catch below logs.
                ParamsHelper.Convertion<Guid> convGuid = (szId) => ((szId != String.Empty) ? new Guid(szId) : Guid.Empty);

                // The mask is cleared first so only a CameraId read from this command counts as
                // given.
                _paramMask = (uint)OutputsEventsParamsHelper.ParamMask.Nothing;

                var dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // The logging flag is false, so a missing CameraId only leaves its bit clear.
                ConvertParameter<Guid>(dictInputParams, "CameraId", ref _cameraId,
                    OutputsEventsParamsHelper.ParamMask.CameraId, convGuid, unMaskToCheck, false);
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the object is still returned; callers find out a
                // value is missing through CheckOutputsAndEventsParams.
                Log.Log.Error("OutputsParams.InitFromCommand", ex.Message);
            }
            return this;
        }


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
            OutputsEventsParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc,
            uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter<T>(dictInputParams, szKey,
                ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }
        #endregion

        /// <summary>
        /// Check that all required parameters are available and initialized
        /// </summary>
        /// <returns>success or failure code</returns>
        public ErrorCodes CheckOutputsAndEventsParams(uint tMaskToCheck)
        {
            ParamsHelper.GetDescripton checkOutputsAndEventsParamsFunc =
                (x) => EnumsHelper.GetDescription((OutputsEventsParamsHelper.ParamMask)x);
            // The descriptions of missing bits come from OutputsEventsParamsHelper.ParamMask,
            // where only CameraId has one.
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask, checkOutputsAndEventsParamsFunc);
        }
    }
    #endregion
}
