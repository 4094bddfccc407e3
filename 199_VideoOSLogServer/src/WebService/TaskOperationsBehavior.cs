/*
 * A service behaviour that adapts Task-returning operations in two passes. AddBindingParameters
 * first rewrites each reply description from Task<T> to T, so T is what gets serialized.
 * ApplyDispatchBehavior then wraps every synchronous invoker whose contract method returns a Task.
 * The wrapper blocks on the task and returns its result by reflection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading.Tasks;

namespace VideoOS.LogServer.WebService
{
    /// <summary>
    /// Serves the Task-based operations of a service where the WCF runtime takes them for plain
    /// methods (Mono's): such an operation replies with its task's result, or with the fault that the
    /// task ends in. Where the runtime serves Task-based operations itself (.NET Framework, where they
    /// have no plain method) it changes nothing.
    /// </summary>
    internal class TaskOperationsBehavior : IServiceBehavior
    {
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
            // Only generic tasks need a new reply type; a plain Task keeps its description.
            foreach (var operation in endpoints.SelectMany(e => e.Contract.Operations)
                         .Where(o => IsTaskMethod(o.SyncMethod) && o.SyncMethod.ReturnType.IsGenericType))
            {
                // Messages[1] is the reply. A method returning Task<int> is described as replying
                // with int.
                operation.Messages[1].Body.ReturnValue.Type = operation.SyncMethod.ReturnType.GetGenericArguments()[0];
            }
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (var endpoint in serviceHostBase.ChannelDispatchers.OfType<ChannelDispatcher>().SelectMany(c => c.Endpoints))
            {
                // Matches the dispatcher endpoint to its description by contract name. First
                // throws if no endpoint has that name.
                var contract = serviceDescription.Endpoints.First(e => e.Contract.Name == endpoint.ContractName).Contract;
                // Invokers that are already asynchronous are left as they are.
                foreach (var operation in endpoint.DispatchRuntime.Operations.Where(o => o.Invoker != null && o.Invoker.IsSynchronous))
                {
                    // Find returns null for an unknown name, and IsTaskMethod treats null as
                    // false.
                    var method = contract.Operations.Find(operation.Name)?.SyncMethod;
                    if (IsTaskMethod(method))
                    {
                        operation.Invoker = new TaskOperationInvoker(operation.Invoker, method.ReturnType.IsGenericType);
                    }
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        private static bool IsTaskMethod(MethodInfo method)
        {
            // IsAssignableFrom also accepts Task<T> and other Task subclasses.
            return method != null && typeof(Task).IsAssignableFrom(method.ReturnType);
        }

        private class TaskOperationInvoker : IOperationInvoker
        {
            private readonly IOperationInvoker _invoker;
            private readonly bool _hasResult;

            public TaskOperationInvoker(IOperationInvoker invoker, bool hasResult)
            {
                _invoker = invoker;
                _hasResult = hasResult;
            }

            /// <summary>
            /// Reporting synchronous makes the dispatcher call Invoke, never the Begin and End
            /// pair.
            /// </summary>
            public bool IsSynchronous => true;

            public object[] AllocateInputs()
            {
                return _invoker.AllocateInputs();
            }

            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                // The inner invoker calls the method and also fills outputs. Its return value is
                // the method's task.
                var task = (Task)_invoker.Invoke(instance, inputs, out outputs);
                try
                {
                    // Blocks the dispatch thread until the task ends.
                    task.Wait();
                }
                catch (AggregateException ex)
                {
                    // Rethrows the first inner exception with its original stack, so the fault
                    // comes from that exception and not from its AggregateException wrapper. Other
                    // inner exceptions are dropped.
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }

                // T is known only at run time, so Result is read by reflection. A plain Task
                // yields null.
                return _hasResult ? task.GetType().GetProperty("Result").GetValue(task) : null;
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
            {
                // Unreachable while IsSynchronous is true.
                throw new NotSupportedException();
            }

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
            {
                throw new NotSupportedException();
            }
        }
    }
}
