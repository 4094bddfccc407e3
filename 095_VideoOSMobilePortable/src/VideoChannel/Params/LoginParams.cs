/*
 * Holds the capability flags a client reports at login and moves them between a Command's input
 * parameters and typed boolean fields. Each flag owns one bit in LoginParamsHelper.ParamMask, and
 * _paramMask records which flags count as supplied. The property setters set those bits directly,
 * and InitFromCommand hands the mask to ParamsHelper by reference while it reads. ConvertToCommand
 * writes every flag back out through ParamsHelper together with the current mask, and CheckParams
 * compares a requested mask against the one recorded. The private ConvertParameter and
 * ConvertParameterTo wrappers pass all dictionary and mask work to ParamsHelper.
 */
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class LoginParamsHelper
    {
        /// <summary>
        /// Each capability has its own bit. For every member except NoNextPlaylistOnDownload, the
        /// Description text matches the key string that InitFromCommand and ConvertToCommand use.
        /// That key is "Footages" for SupportsFootages and "SupportsExtendedResamplingFactor" for
        /// ExtendedResampling.
        /// </summary>
        public enum ParamMask : uint
        {
            Nothing = 0,

            [Description("ProcessingMessage")]
            ProcessingMessage = 1 << 0,

            [Description("SupportsResampling")]
            SupportsResampling = 1 << 1,

            [Description("SupportsExtendedResamplingFactor")]
            ExtendedResampling = 1 << 2,

            [Description("SupportsCarousel")]
            SupportsCarousel = 1 << 3,

            [Description("SupportsMap")]
            SupportsMap = 1 << 4,

            [Description("Footages")]
            SupportsFootages = 1 << 5,

            [Description("SupportsAudioIn")]
            SupportsAudioIn = 1 << 6,

            [Description("SupportsAudioOut")]
            SupportsAudioOut = 1 << 7,

            [Description("SupportsSpeakerAudioIn")]
            SupportsSpeakerAudioIn = 1 << 8,

            [Description("SupportsAdaptiveStreaming")]
            SupportsAdaptiveStreaming = 1 << 9,

            /// <summary>
            /// SupportsSmartMap takes bit 11 (2048). No member here uses bit 10 (1024), so a mask
            /// holding only that bit matches none of these flags.
            /// </summary>
            [Description("SupportsSmartMap")]
            SupportsSmartMap = 1 << 11,

            [Description("NoNextPlaylistOnDownload")]
            NoNextPlaylistOnDownload = 1 << 12,

            /// <summary>
            /// LoginPossible and All both equal 0xFFFF, which is bits 0 through 15. That covers
            /// every flag above as well as bits no member uses. All is the mask the Command
            /// constructor passes as unMaskToCheck.
            /// </summary>
            LoginPossible = 0xFFFF,
            All = 0xFFFF
        }
    }

    public class LoginParams
    {
        /// <summary>
        /// These fields back the flags. A field's value alone does not show whether the flag was
        /// supplied; the matching bit in _paramMask does.
        /// </summary>
        private bool _processingMessages;
        private bool _supportsResampling;
        private bool _extendedResampling;
        private bool _supportsCarousel;
        private bool _supportsMap;
        private bool _supportsFootages;
        private bool _supportsAudioIn;
        private bool _supportsAudioOut;
        private bool _supportsSpeakerAudioIn;
        private bool _supportsAdaptiveStreaming;
        private bool _supportsSmartMap;
        private bool _noNextPlaylistOnDownload;
        /// <summary>
        /// Bit set of flags that were assigned through a setter, or changed through the reference
        /// InitFromCommand gives ParamsHelper. It starts at Nothing.
        /// </summary>
        private uint _paramMask;
        public uint ParamMask => _paramMask;

        /// <summary>
        /// Every setter stores the value and ORs in its flag's bit, so assigning false still marks
        /// that flag as supplied. No setter clears a bit; only InternalInit and InitFromCommand
        /// reset the mask.
        /// </summary>
        public bool ProcessingMessages { get { return _processingMessages; } set { _processingMessages = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.ProcessingMessage; } }        
        public bool SupportsResampling { get { return _supportsResampling; } set { _supportsResampling = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.SupportsResampling; } }
        public bool ExtendedResampling { get { return _extendedResampling; } set { _extendedResampling = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.ExtendedResampling; } }
        public bool SupportsCarousel { get { return _supportsCarousel; } set { _supportsCarousel = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.SupportsCarousel; } }
        public bool SupportsMap { get { return _supportsMap; } set { _supportsMap = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.SupportsMap; } }
        public bool SupportsFootages { get { return _supportsFootages; } set { _supportsFootages = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.SupportsFootages; } }
        public bool SupportsAudioIn { get { return _supportsAudioIn; } set { _supportsAudioIn = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.SupportsAudioIn; } }
        public bool SupportsAudioOut { get { return _supportsAudioOut; } set { _supportsAudioOut = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.SupportsAudioOut; } }
        public bool SupportsSpeakerAudioIn { get { return _supportsSpeakerAudioIn; } set { _supportsSpeakerAudioIn = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.SupportsSpeakerAudioIn; } }
        public bool SupportsAdaptiveStreaming { get { return _supportsAdaptiveStreaming; } set { _supportsAdaptiveStreaming = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.SupportsAdaptiveStreaming; } }
        public bool SupportsSmartMap { get { return _supportsSmartMap; } set { _supportsSmartMap = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.SupportsSmartMap; } }
        public bool NoNextPlaylistOnDownload { get { return _noNextPlaylistOnDownload; } set { _noNextPlaylistOnDownload = value; _paramMask |= (uint)LoginParamsHelper.ParamMask.NoNextPlaylistOnDownload; } }

        public LoginParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Always reads with the full mask (All). Callers who need a narrower mask must use the
        /// default constructor and call InitFromCommand themselves.
        /// </summary>
        public LoginParams(Command tCommand)
        {
            InternalInit();
            InitFromCommand(tCommand, (uint)LoginParamsHelper.ParamMask.All);
        }

        /// <summary>
        /// Sets the defaults: ProcessingMessages is true and every other flag is false. The mask is
        /// Nothing, so none of these defaults counts as supplied.
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (uint)LoginParamsHelper.ParamMask.Nothing;
            _processingMessages = true;
            _supportsResampling = false;
            _extendedResampling = false;
            _supportsCarousel = false;
            _supportsMap = false;
            _supportsFootages = false;
            _supportsAudioIn = false;
            _supportsAudioOut = false;
            _supportsSpeakerAudioIn = false;
            _supportsAdaptiveStreaming = false;
            _supportsSmartMap = false;
            _noNextPlaylistOnDownload = false;
        }

        /// <summary>
        /// Forwards to ParamsHelper.ConvertParameter and adds this instance's _paramMask by
        /// reference. That reference is the only way the helper can change the mask. bLog passes
        /// through and defaults to true.
        /// </summary>
        private void ConvertParameter<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams,
            string szKey, ref T tOutput,
            LoginParamsHelper.ParamMask tSuccMask,
            ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter<T>(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck,
                ref _paramMask, bLog);
        }

        /// <summary>
        /// The mask is cleared before reading, so bits from earlier setters or an earlier call are
        /// discarded. The fields are not reset, so any field the helper does not write keeps its
        /// previous value. Returns this so calls can be chained.
        /// </summary>
        public LoginParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)LoginParamsHelper.ParamMask.All)
        {
            try
            {
                _paramMask = (uint)LoginParamsHelper.ParamMask.Nothing;

                var dictLoginParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // Each call pairs a key, the field to fill, that flag's bit and BoolConvertion.
                // The keys are read in the same order ConvertToCommand writes them.
                ConvertParameter<bool>(dictLoginParams, "ProcessingMessage",
                    ref _processingMessages, LoginParamsHelper.ParamMask.ProcessingMessage,
                    ParamsHelper.BoolConvertion, unMaskToCheck);

                ConvertParameter<bool>(dictLoginParams,
                    "SupportsResampling",
                    ref _supportsResampling, LoginParamsHelper.ParamMask.SupportsResampling,
                    ParamsHelper.BoolConvertion, unMaskToCheck);

                ConvertParameter<bool>(dictLoginParams, "SupportsExtendedResamplingFactor",
                    ref _extendedResampling, LoginParamsHelper.ParamMask.ExtendedResampling,
                    ParamsHelper.BoolConvertion, unMaskToCheck);

                ConvertParameter<bool>(dictLoginParams, "SupportsCarousel",
                    ref _supportsCarousel, LoginParamsHelper.ParamMask.SupportsCarousel, ParamsHelper.BoolConvertion,
                    unMaskToCheck);

                ConvertParameter<bool>(dictLoginParams, "SupportsMap",
                    ref _supportsMap, LoginParamsHelper.ParamMask.SupportsMap, ParamsHelper.BoolConvertion,
                    unMaskToCheck);

                ConvertParameter<bool>(dictLoginParams, "Footages",
                    ref _supportsFootages, LoginParamsHelper.ParamMask.SupportsFootages, ParamsHelper.BoolConvertion,
                    unMaskToCheck);

                ConvertParameter<bool>(dictLoginParams, "SupportsAudioIn",
                    ref _supportsAudioIn, LoginParamsHelper.ParamMask.SupportsAudioIn, ParamsHelper.BoolConvertion,
                    unMaskToCheck);

                ConvertParameter<bool>(dictLoginParams, "SupportsAudioOut",
                    ref _supportsAudioOut, LoginParamsHelper.ParamMask.SupportsAudioOut, ParamsHelper.BoolConvertion,
                    unMaskToCheck);

                ConvertParameter<bool>(dictLoginParams, "SupportsSpeakerAudioIn",
                    ref _supportsSpeakerAudioIn, LoginParamsHelper.ParamMask.SupportsSpeakerAudioIn, ParamsHelper.BoolConvertion,
                    unMaskToCheck);

                ConvertParameter<bool>(dictLoginParams, "SupportsAdaptiveStreaming",
                    ref _supportsAdaptiveStreaming, LoginParamsHelper.ParamMask.SupportsAdaptiveStreaming, ParamsHelper.BoolConvertion,
                    unMaskToCheck);

                ConvertParameter<bool>(dictLoginParams, "SupportsSmartMap",
                    ref _supportsSmartMap, LoginParamsHelper.ParamMask.SupportsSmartMap, ParamsHelper.BoolConvertion,
                    unMaskToCheck);

                // This key comes from CommunicationCommands instead of a literal, so its name on
                // the wire is defined there.
                ConvertParameter<bool>(dictLoginParams, CommunicationCommands.NoNextPlaylistOnDownload,
                    ref _noNextPlaylistOnDownload, LoginParamsHelper.ParamMask.NoNextPlaylistOnDownload, ParamsHelper.BoolConvertion,
                    unMaskToCheck);
            }
            catch (System.Exception ex)
            {
                // Any exception stops the remaining conversions and is only logged. Fields and
                // mask bits already changed before the failure keep those values, and the method
                // still returns this.
                Log.Logger.Instance.Log(Log.LogContent.Error, "LoginParams.InitFromCommand", ex.Message, null);
            }

            return this;
        }

        /// <summary>
        /// Forwards to ParamsHelper.ConvertParameterTo with _paramMask passed by value, so writing
        /// a command can never change which flags count as supplied. converter defaults to null.
        /// </summary>
        private void ConvertParameterTo<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey,
            T input, LoginParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo<T>(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// Writes every flag into tCommand's input parameters, giving ParamsHelper each flag's bit
        /// along with the current mask. Like InitFromCommand, it logs any exception and returns
        /// this.
        /// </summary>
        public LoginParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // The steps run in a fixed order: ConvertToDictionary before GetDictionary, then
                // all twelve keys, then ConvertFromDictionary last. If an exception is thrown
                // partway, ConvertFromDictionary is skipped.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var dictLoginParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo<bool>(dictLoginParams, "ProcessingMessage",
                    _processingMessages, LoginParamsHelper.ParamMask.ProcessingMessage, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams,
                    "SupportsResampling", _supportsResampling,
                    LoginParamsHelper.ParamMask.SupportsResampling, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams, "SupportsExtendedResamplingFactor",
                    _extendedResampling, LoginParamsHelper.ParamMask.ExtendedResampling, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams, "SupportsCarousel",
                    _supportsCarousel, LoginParamsHelper.ParamMask.SupportsCarousel, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams, "SupportsMap",
                    _supportsMap, LoginParamsHelper.ParamMask.SupportsMap, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams, "Footages",
                    _supportsFootages, LoginParamsHelper.ParamMask.SupportsFootages, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams, "SupportsAudioIn",
                    _supportsAudioIn, LoginParamsHelper.ParamMask.SupportsAudioIn, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams, "SupportsAudioOut",
                    _supportsAudioOut, LoginParamsHelper.ParamMask.SupportsAudioOut, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams, "SupportsSpeakerAudioIn",
                    _supportsSpeakerAudioIn, LoginParamsHelper.ParamMask.SupportsSpeakerAudioIn, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams, "SupportsAdaptiveStreaming",
                    _supportsAdaptiveStreaming, LoginParamsHelper.ParamMask.SupportsAdaptiveStreaming, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams, "SupportsSmartMap",
                    _supportsSmartMap, LoginParamsHelper.ParamMask.SupportsSmartMap, ParamsHelper.BoolConvertionTo);

                ConvertParameterTo<bool>(dictLoginParams, CommunicationCommands.NoNextPlaylistOnDownload,
                    _noNextPlaylistOnDownload, LoginParamsHelper.ParamMask.NoNextPlaylistOnDownload, ParamsHelper.BoolConvertionTo);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (System.Exception ex)
            {
                Log.Logger.Instance.Log(Log.LogContent.Error, "LoginParams.ConvertToCommand", ex.Message, null);
            }

            return this;
        }

        /// <summary>
        /// Passes the requested mask and the mask recorded so far to ParamsHelper.CheckParams and
        /// returns its ErrorCodes result unchanged.
        /// </summary>
        public ErrorCodes CheckParams(uint tMaskToCheck)
        {
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }
    }
}
