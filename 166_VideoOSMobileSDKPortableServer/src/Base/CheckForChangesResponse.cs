using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Response class for CheckForChanges command
    /// </summary> 
    public class CheckForChangesResponse : BaseCommandResponse
    {
        public CheckForChangesResponse(Command command) : base(command)
        {
            // Each state id is null when the server leaves its key out. Which properties are set
            // depends on what the answering server sends.
            var dic =  command.GetDictionary(Command.ParamsType.OutputParams);
            //MeltaLio 2018R1, 2019R1, 2019R2 Servers
            InvestigationsChangesStateId = dic.ContainsKey("InvestigationsChangesStateId") ? dic["InvestigationsChangesStateId"] : null;
            OldExportsChangesStateId = dic.ContainsKey("OldExportsChangesStateId") ? dic["OldExportsChangesStateId"]: null;
            //Meltalio 2020R1
            BannerChangesStateId = dic.ContainsKey("BannerChangesStateId") ? dic["BannerChangesStateId"]: null;
        }
        
        /// <summary>
        /// MeltaLio 2018R1, 2019R1, 2019R2 Servers 
        /// </summary>
        public string InvestigationsChangesStateId { get; private set; }

        /// <summary>
        /// MeltaLio 2018R1, 2019R1, 2019R2 Servers
        /// </summary>
        public string OldExportsChangesStateId { get; private set; }

        /// <summary>
        /// Null when the reply has no BannerChangesStateId key.
        /// </summary>
        public string BannerChangesStateId { get; private set; }
    }
}
