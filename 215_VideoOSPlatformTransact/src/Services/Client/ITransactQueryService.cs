namespace VideoOS.Platform.Transact.Services.Client {
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using VideoOS.Platform.Transact.Services.DataContracts;
    
    
    /// <summary>
    /// Transact query service.
    /// </summary>
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://videoos.net/2/TransactService", ConfigurationName="VideoOS.Platform.Transact.Services.Client.ITransactQueryService", SessionMode=SessionMode.NotAllowed)]
    internal interface ITransactQueryService {
        
        /// <summary>
        /// Gets transaction lines for transaction id.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForTransaction", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForTransactionResponse" +
            "")]
        [FaultContractAttribute(typeof(VideoOS.Platform.Transact.Services.DataContracts.QueryServiceFaultDetail), Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForTransactionQueryServiceFaul" +
            "tDetailFault", Name="QueryServiceFaultDetail")]
        VideoOS.Platform.Transact.Services.DataContracts.GetTransactionLinesResult GetLinesForTransaction(string token, VideoOS.Platform.Transact.Services.DataContracts.GetLinesForTransactionParameters parameters);
        
        /// <summary>
        /// Gets transaction lines for transaction id.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForTransaction", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForTransactionResponse" +
            "")]
        Task<VideoOS.Platform.Transact.Services.DataContracts.GetTransactionLinesResult> GetLinesForTransactionAsync(string token, VideoOS.Platform.Transact.Services.DataContracts.GetLinesForTransactionParameters parameters);

        /// <summary>
        /// Get transaction lines.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForSourceByTime", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForSourceByTimeResponse")]
        [FaultContractAttribute(typeof(VideoOS.Platform.Transact.Services.DataContracts.QueryServiceFaultDetail), Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForSourceByTimeQuerySer" +
            "viceFaultDetailFault", Name="QueryServiceFaultDetail")]
        VideoOS.Platform.Transact.Services.DataContracts.GetTransactionLinesResult GetLinesForSourceByTime(string token, VideoOS.Platform.Transact.Services.DataContracts.GetLinesForSourceByTimeParameters parameters);
        
        /// <summary>
        /// Get transaction lines.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForSourceByTime", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForSourceByTimeResponse" +
            "")]
        Task<VideoOS.Platform.Transact.Services.DataContracts.GetTransactionLinesResult> GetLinesForSourceByTimeAsync(string token, VideoOS.Platform.Transact.Services.DataContracts.GetLinesForSourceByTimeParameters parameters);

        /// <summary>
        /// Gets paged and sorted transaction lines contained in time window from beginTime
        /// to endTime (UTC) from a specific source.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForSourceByLineId", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForSourceByLineIdResponse")]
        [FaultContractAttribute(typeof(VideoOS.Platform.Transact.Services.DataContracts.QueryServiceFaultDetail), Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForSourceByLine" +
            "IdQueryServiceFaultDetailFault", Name="QueryServiceFaultDetail")]
        VideoOS.Platform.Transact.Services.DataContracts.GetTransactionLinesResult GetLinesForSourceByLineId(string token, VideoOS.Platform.Transact.Services.DataContracts.GetLinesForSourceByLineIdParameters parameters);
        
        /// <summary>
        /// Gets paged and sorted transaction lines contained in time window from beginTime
        /// to endTime (UTC) from a specific source.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForSourceByLineId", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetLinesForSourceByLineIdResponse" +
            "")]
        Task<VideoOS.Platform.Transact.Services.DataContracts.GetTransactionLinesResult> GetLinesForSourceByLineIdAsync(string token, VideoOS.Platform.Transact.Services.DataContracts.GetLinesForSourceByLineIdParameters parameters);

        /// <summary>
        /// Gets extended transaction lines, that can include lines from more than one
        /// source.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetExtendedTransactionLines", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetExtendedTransactionLin" +
            "esResponse")]
        [FaultContractAttribute(typeof(VideoOS.Platform.Transact.Services.DataContracts.QueryServiceFaultDetail), Action="http://videoos.net/2/TransactService/ITransactQueryService/GetExtendedTransactionL" +
            "inesQueryServiceFaultDetailFault", Name="QueryServiceFaultDetail")]
        VideoOS.Platform.Transact.Services.DataContracts.GetExtendedTransactionLinesResult GetExtendedTransactionLines(string token, VideoOS.Platform.Transact.Services.DataContracts.GetExtendedTransactionLinesParameters parameters);
        
        /// <summary>
        /// Gets extended transaction lines, that can include lines from more than one
        /// source.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetExtendedTransactionLines", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetExtendedTransactionLin" +
            "esResponse")]
        Task<VideoOS.Platform.Transact.Services.DataContracts.GetExtendedTransactionLinesResult> GetExtendedTransactionLinesAsync(string token, VideoOS.Platform.Transact.Services.DataContracts.GetExtendedTransactionLinesParameters parameters);
        
        /// <summary>
        /// Start a new live session, any existing live session with the same sequence id
        /// will be stopped. Adds specified handle value to any logging using this session
        /// id.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/StartLiveSession", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/StartLiveSessionResponse")]
        [FaultContractAttribute(typeof(VideoOS.Platform.Transact.Services.DataContracts.QueryServiceFaultDetail), Action="http://videoos.net/2/TransactService/ITransactQueryService/StartLiveSessionQueryServiceFaul" +
            "tDetailFault", Name="QueryServiceFaultDetail")]
        VideoOS.Platform.Transact.Services.DataContracts.StartLiveSessionResult StartLiveSession(string token, VideoOS.Platform.Transact.Services.DataContracts.StartLiveSessionParameters parameters);
        
        /// <summary>
        /// Start a new live session, any existing live session with the same sequence id
        /// will be stopped. Adds specified handle value to any logging using this session
        /// id.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/StartLiveSession", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/StartLiveSessionResponse")]
        Task<VideoOS.Platform.Transact.Services.DataContracts.StartLiveSessionResult> StartLiveSessionAsync(string token, VideoOS.Platform.Transact.Services.DataContracts.StartLiveSessionParameters parameters);
        
        /// <summary>
        /// Stops a live session. Adds specified handle value to any logging using this
        /// session id.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/StopLiveSession", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/StopLiveSessionResponse")]
        [FaultContractAttribute(typeof(VideoOS.Platform.Transact.Services.DataContracts.QueryServiceFaultDetail), Action="http://videoos.net/2/TransactService/ITransactQueryService/StopLiveSessionQueryServiceFaul" +
            "tDetailFault", Name="QueryServiceFaultDetail")]
        VideoOS.Platform.Transact.Services.DataContracts.StopLiveSessionResult StopLiveSession(string token, VideoOS.Platform.Transact.Services.DataContracts.StopLiveSessionParameters parameters);
        
        /// <summary>
        /// Stops a live session. Adds specified handle value to any logging using this
        /// session id.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/StopLiveSession", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/StopLiveSessionResponse")]
        Task<VideoOS.Platform.Transact.Services.DataContracts.StopLiveSessionResult> StopLiveSessionAsync(string token, VideoOS.Platform.Transact.Services.DataContracts.StopLiveSessionParameters parameters);

        /// <summary>
        /// Gets lines for an active live session. Adds specified handle value to any
        /// logging using this session id.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLiveLines", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetLiveLinesResponse")]
        [FaultContractAttribute(typeof(VideoOS.Platform.Transact.Services.DataContracts.QueryServiceFaultDetail), Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLiveLinesQueryServiceF" +
            "aultDetailFault", Name="QueryServiceFaultDetail")]
        VideoOS.Platform.Transact.Services.DataContracts.GetLiveLinesResult GetLiveLines(string token, VideoOS.Platform.Transact.Services.DataContracts.GetLiveLinesParameters parameters);
        
        /// <summary>
        /// Gets lines for an active live session. Adds specified handle value to any
        /// logging using this session id.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetLiveLines", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetLiveLinesResponse")]
        Task<VideoOS.Platform.Transact.Services.DataContracts.GetLiveLinesResult> GetLiveLinesAsync(string token, VideoOS.Platform.Transact.Services.DataContracts.GetLiveLinesParameters parameters);

        /// <summary>
        /// Returns info for one or more transactions.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetTransactionsInfo", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetTransactionsInfoResponse" +
            "")]
        [FaultContractAttribute(typeof(VideoOS.Platform.Transact.Services.DataContracts.QueryServiceFaultDetail), Action="http://videoos.net/2/TransactService/ITransactQueryService/GetTransactionsInfoQuerySer" +
            "viceFaultDetailFault", Name="QueryServiceFaultDetail")]
        VideoOS.Platform.Transact.Services.DataContracts.GetTransactionsInfoResult GetTransactionsInfo(string token, VideoOS.Platform.Transact.Services.DataContracts.GetTransactionsInfoParameters parameters);
        
        /// <summary>
        /// Returns info for one or more transactions.
        /// </summary>
        [OperationContractAttribute(Action="http://videoos.net/2/TransactService/ITransactQueryService/GetTransactionsInfo", ReplyAction="http://videoos.net/2/TransactService/ITransactQueryService/GetTransactionsInfoResponse" +
            "")]
        Task<VideoOS.Platform.Transact.Services.DataContracts.GetTransactionsInfoResult> GetTransactionsInfoAsync(string token, VideoOS.Platform.Transact.Services.DataContracts.GetTransactionsInfoParameters parameters);
    }
}
