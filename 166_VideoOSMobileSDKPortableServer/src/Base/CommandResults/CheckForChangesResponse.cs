using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.CheckForChangesCmd"/>.
    /// </summary>
    public class CheckForChangesResponse : BaseCommandResponse
    {
        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public CheckForChangesResponse(Command command)
            : base(command)
        {
            // Each missing key leaves its property null, so callers comparing state ids must treat
            // null as "not reported" rather than as a change.
            var retval = command.GetDictionary(Command.ParamsType.Output);
            // The three ids are read independently; one absent key does not affect the others.
            InvestigationsChangesStateId = retval.ContainsKey("InvestigationsChangesStateId") ? retval["InvestigationsChangesStateId"] : null;
            OldExportsChangesStateId = retval.ContainsKey("OldExportsChangesStateId") ? retval["OldExportsChangesStateId"] : null;
            // Compare this value with the one from the previous call; a difference means
            // GetBanners must be called again.
            BannerChangesStateId = retval.ContainsKey("BannerChangesStateId") ? retval["BannerChangesStateId"] : null;
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public CheckForChangesResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }

        /// <summary>
        /// InvestigationsChangesStateId.
        /// </summary>
        public string InvestigationsChangesStateId { get; private set; } = null;
        /// <summary>
        /// OldExportsChangesStateId.
        /// </summary>
        public string OldExportsChangesStateId { get; private set; } = null;

        /// <summary>
        /// This value is used to indicate if banners have been changed.
        /// If the return value is different from the previous returned value, the banners have
        /// been changed and a new call to GetBanners() is needed to retreive them.
        /// </summary>
        public string BannerChangesStateId { get; private set; } = null;
    }
}
