using System.Collections.Generic;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Raises GetChallenges when challenges are needed; the handler returns new ones through the
    /// AddChallenges callback.
    /// </summary>
    internal interface IChallengesManager
    {
        /// <summary>
        /// Gets next challenge
        /// </summary>
        /// <returns>Next challenge</returns>
        ChallengePair GetNextChallenge();

        /// <summary>
        /// Adds challenges
        /// </summary>
        void AddChallenges(IEnumerable<string> challenges);

        /// <summary>
        /// Event handler that is called when challenges are needed.
        /// </summary>
        GetChallenges GetChallenges { get; set; }
    }
}
