using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace VideoOS.Tests.EventServer
{
    /// <summary>
    /// An implementation of interface T for the event server domains' collaborators: a method answers
    /// what On gave for its name (from its arguments), else its return type's default, and every call
    /// is recorded by name.
    /// </summary>
    internal sealed class InterfaceFake<T> : RealProxy where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> _answers = new Dictionary<string, Func<object[], object>>();

        public InterfaceFake() : base(typeof(T))
        {
        }

        public List<KeyValuePair<string, object[]>> Calls { get; } = new List<KeyValuePair<string, object[]>>();

        public T Object => (T)GetTransparentProxy();

        public InterfaceFake<T> On(string methodName, Func<object[], object> answer)
        {
            _answers[methodName] = answer;
            return this;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            Calls.Add(new KeyValuePair<string, object[]>(method.Name, call.Args));
            object result = _answers.TryGetValue(method.Name, out var answer)
                ? answer(call.Args)
                : method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
