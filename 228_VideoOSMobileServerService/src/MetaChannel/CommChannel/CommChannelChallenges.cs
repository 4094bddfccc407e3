/*
 * Answers a challenges request by reading the requested count from a command's parameters, asking
 * a security challenges manager to generate that many challenges and writing them back into the
 * same command. The static method carries all of this work and reports the outcome as an error
 * code.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using Command = VideoOS.Mobile.Portable.MetaChannel.Command;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal class CommChannelChallenges
    {
        private readonly ISecurityChallengesManager _iChallengesManager;

        public CommChannelChallenges(ISecurityChallengesManager iChallengesManager)
        {
            _iChallengesManager = iChallengesManager;
        }

        public delegate void OnChallengesRequest();

        public static ErrorCodes GenerateChallenges(Command command,
            ISecurityChallengesManager iChallengesManager, OnChallengesRequest onChallengesRequest = null)
        {
            var errorCode = ErrorCodes.NoError;

            try
            {
                var paramsChallenge = new ChallengesParams(command, 7u);
                // When the parameters lack the challenge count, nothing is generated and the
                // result stays NoError.
                if (paramsChallenge.CheckForMask(ChallengesParamsHelper.ParamMask.NumberChallenges))
                {
                    // The callback runs before generation, so it fires even if generation later
                    // fails.
                    onChallengesRequest?.Invoke();

                    IEnumerable<Guid> challenges = null;
                    errorCode = iChallengesManager.GenerateChallenges(paramsChallenge.NumberChallenges, out challenges);
                    // The challenges are written into the command whatever error code the manager
                    // returned.
                    ChallengesHelper.PutChallengesInCommand(command, challenges);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, $"{nameof(CommChannelChallenges)}.{nameof(GenerateChallenges)}");
                // Any exception, including one from parsing the parameters, is logged and turned
                // into GeneralError.
                errorCode = ErrorCodes.GeneralError;
            }

            return errorCode;
        }


        public ErrorCodes ProcessCommandRequestChallenges(Command tCommand, string tChannelId, IInputResponse iResponse)
        {
            // Returns NoError for any arguments without reading them.
            return ErrorCodes.NoError;
        }
    }
}
