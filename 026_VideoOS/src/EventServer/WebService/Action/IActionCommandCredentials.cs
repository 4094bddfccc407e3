/*
 * Sessionless WCF contract for running a rule action and announcing a rule configuration change,
 * both reporting failure as an ActionServiceFault.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using VideoOS.EventServer.Events.Domain.RuleSystem;

namespace VideoOS.EventServer.WebService.Action
{
    /// <summary>
    /// Clients see this contract as IActionCommand in the given namespace, not by the C# interface
    /// name.
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/2/CentralServerActionCommand", Name = "IActionCommand", SessionMode = SessionMode.NotAllowed)]
    internal interface IActionCommandCredentials
    {
        [OperationContract]
        [FaultContract(typeof(ActionServiceFault))]
        void ExecuteAction(ActionExecutionParams actionParams);

        [OperationContract]
        [FaultContract(typeof(ActionServiceFault))]
        void RuleConfigurationChanged();
    }
}
