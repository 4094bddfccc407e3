namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Event handler that is called when challenges are needed
    /// </summary>
    /// <param name="numberOfChallenges">Number of challenges(uint.MaxValue for all)</param>
    /// <param name="addChallenges">Method that is called to add challenges.Challenges are added through reference.</param>
    internal delegate void GetChallenges(uint numberOfChallenges, AddChallenges addChallenges);
}
