using System;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.CreateInvestigationCmd"/>.
    /// </summary>
    public class CreateInvestigationResponse : BaseCommandResponse
    {
        /// <summary>
        /// A <see cref="Guid"/> identifying the created Investigation.
        /// </summary>
        public Guid InvestigationId { get; private set; } = Guid.Empty;

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public CreateInvestigationResponse(Command command)
            : base(command)
        {
            // The id is read from the "ItemId" output parameter, not from a key named after
            // investigations.
            var retval = command.GetDictionary(Command.ParamsType.Output);

            // When the key is missing, InvestigationId stays Guid.Empty, which callers can test
            // for.
            if (retval.ContainsKey("ItemId"))
            {
                // The Guid constructor throws if the value is not a valid Guid string, so a
                // malformed id fails construction.
                InvestigationId = new Guid(retval["ItemId"]);
            }
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public CreateInvestigationResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
