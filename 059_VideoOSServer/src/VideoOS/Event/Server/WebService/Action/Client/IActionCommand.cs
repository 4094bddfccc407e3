using System;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace VideoOS.Event.Server.WebService.Action.Client
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerActionCommand", ConfigurationName="VideoOS.Event.Server.WebService.Action.Client.IActionCommand", SessionMode=SessionMode.NotAllowed)]
    public interface IActionCommand
    {
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerActionCommand/IActionCommand/ExecuteAction", ReplyAction="http://videoos.net/2/CentralServerActionCommand/IActionCommand/ExecuteActionResponse")]
        [FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Action.Client.ActionServiceFault), Action="http://videoos.net/2/CentralServerActionCommand/IActionCommand/ExecuteActionActionS" +
            "erviceFaultFault", Name="ActionServiceFault")]
        void ExecuteAction(VideoOS.Event.Server.WebService.Action.Client.ActionExecutionParams actionParams);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerActionCommand/IActionCommand/RuleConfigurationChanged", ReplyAction="http://videoos.net/2/CentralServerActionCommand/IActionCommand/RuleConfigurationChangedResponse")]
        [FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Action.Client.ActionServiceFault), Action="http://videoos.net/2/CentralServerActionCommand/IActionCommand/RuleConfigurationChan" +
            "gedActionServiceFaultFault", Name="ActionServiceFault")]
        void RuleConfigurationChanged();
    }
}
