/*
 * Caches server call results per request. Call finds an item whose request the caller's comparer
 * deems equal, or stores a new one holding this caller's server call, runs that stored call only
 * while the result is null, and passes the result to the handler with the fixed id -1.
 * EnsureInstance creates the single instance once but replaces the static ready callback each
 * time. The callback runs before every server call, so EnsureInstance must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;

namespace VideoOS.RemoteClient.Plugin.Map.Communication
{
    class CommThreadCache
    {
        private List<object> _cache = new List<object>();
        private const int REQUEST_ID = -1;
        private static Action _communicationReady;

        public static void EnsureInstance(Action communicationReady)
        {
            if (Instance == null)
                Instance = new CommThreadCache();
            _communicationReady = communicationReady;
        }

        public static CommThreadCache Instance { get; private set; }

        public void Call<Request, Result>(Request reqObject, IEqualityComparer<Request> comparer, Func<Request, Result> serverCall, Action<Result, int> eventHandler) where Request : RequestObject
        {
            // Items of other generic types cast to null, so the comparer must accept a null first
            // argument.
            var i = _cache.Where(item => comparer.Equals((item as Item<Request, Result>)?.RequestObject, reqObject)).FirstOrDefault() as Item<Request, Result>;
            if (i == null)
            {
                i = new Item<Request, Result>(reqObject, serverCall);
                _cache.Add(i);
            }

            // A null result counts as uncached, so a call that returns null repeats on every
            // request.
            if (i.ResultValue == null)
            {
                i.ResultValue = i.ServerCall();
            }

            eventHandler(i.ResultValue, REQUEST_ID);
        }

        private class Item<Request, Result> where Request : RequestObject
        {
            private Func<Request, Result> _serverCall;

            public Result ResultValue;
            public Request RequestObject { get; private set; }
            public List<Action<Result, int>> EventHandlers { get; private set; }

            public Item(Request requestObject, Func<Request, Result> serverCall)
            {
                RequestObject = requestObject;
                _serverCall = serverCall;
                this.EventHandlers = new List<Action<Result, int>>();
            }

            public Result ServerCall()
            {
                _communicationReady();
                return _serverCall(RequestObject);
            }
        }
    }
}
