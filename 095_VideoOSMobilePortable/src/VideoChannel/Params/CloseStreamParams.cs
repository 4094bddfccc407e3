using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// 'Token' Class containing all available parameters of the Close Stream command
    /// </summary>
    public class CloseStreamParams
    {
        /// <summary>
        /// The list is readonly; values are only appended and never cleared.
        /// </summary>
        private readonly List<Guid> _videoIds = new List<Guid>();
        public IEnumerable<Guid> VideoIds
        {
            get => _videoIds;
            set
            {
                // Assigning VideoIds appends to the ids already held rather than replacing them;
                // assigning null throws.
                foreach (Guid guid in value)
                {
                    _videoIds.Add(guid);
                }
            }
        }

        /// <summary>
        /// Empty CloseStreamParams constructor
        /// </summary>
        public CloseStreamParams()
        {
        }

        /// <summary>
        /// CloseStreamParams constructor 
        /// </summary>
        /// <param name="tCommand">Command</param>
        public CloseStreamParams(Command tCommand)
        {
            InitFromCommand(tCommand);
        }

        /// <summary>
        /// Read complete command params
        /// </summary>
        /// <param name="tCommand"> Command  </param>
        /// <returns>Reference to this</returns>
        public CloseStreamParams InitFromCommand(Command tCommand)
        {
            try
            {
                // Every "VideoId" input parameter is collected, so a command may close several
                // streams; duplicates are kept.
                foreach (Parameter p in tCommand.InputParams)
                {
                    if (p.ParamName == "VideoId")
                    {
                        try
                        {
                            // A value that is not a valid Guid is logged and skipped, and reading
                            // goes on with the remaining parameters.
                            _videoIds.Add(new Guid(p.ParamValue));
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.Log(LogContent.Error, "CloseStreamParams.InitFromCommand - (0)", ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "CloseStreamParams.InitFromCommand", ex.Message);
            }
            return this;
        }

        /// <summary>
        /// Write complete command params
        /// </summary>
        /// <param name="tCommand"> Command  </param>
        /// <returns>Reference to this</returns>
        public CloseStreamParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                foreach (Guid guid in _videoIds)
                {
                    // Ids are always appended, so calling this twice on the same command writes
                    // each id twice.
                    tCommand.InputParams.Add(new Parameter("VideoId", guid.ToString()));
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "CloseStreamParams.ConvertToCommand", ex.Message);
            }
            return this;
        }

        /// <summary>
        /// Check the Command params are valid
        /// </summary>
        public ErrorCodes CheckParams()
        {
            // Only checks that at least one id was given, not that any id is valid.
            return _videoIds.Count > 0 ? ErrorCodes.Ok : ErrorCodes.MissingInputParameter;
        }
    }
}
