/*
 * Builds a processing graph from sources, an optional multiplexor and an optional post-processor.
 * It presents the graph's last node as this proxy stream. SetSource only collects inputs;
 * ConnectNodes must run afterwards to wire sources into the multiplexor, the multiplexor into the
 * post-processor, and the result into this proxy. Control, channel and quality calls fan out to
 * every node that supports the matching interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.VideoSource
{
    public static class ConnectionQualityExtension
    {
        public static void Initialize(this ConnectionQuality quality)
        {
            quality.BandwidthDecimalInKB = 0;
            quality.BandwidthInKB = 0;
            quality.FPSInTausents = 0;
        }

        /// <summary>
        /// Sums the fields; callers that want an average must divide afterwards.
        /// </summary>
        public static void Append(this ConnectionQuality quality, ConnectionQuality other)
        {
            quality.FPSInTausents += other.FPSInTausents;
            quality.BandwidthDecimalInKB += other.BandwidthDecimalInKB;
            quality.BandwidthInKB += other.BandwidthInKB;
        }

    }

    // producer 
    public class RsStreamProxyGraph<TData> : RsStreamProxy<TData>, IControl, IRsControl, IVideoSourceQuality
    {
        private IRsStream<TData> _postProcessor;

        private IRsStreamSource<TData> _multiplexor;

        private readonly List<IRsStream<TData>> _sources = new List<IRsStream<TData>>();

        public RsStreamProxyGraph() { }

        public void SetPostProcessor(IRsStream<TData> postProcessor)
        {
            _postProcessor = postProcessor;
        }

        public void SetMultiplexor(IRsStreamSource<TData> multiplexor)
        {
            _multiplexor = multiplexor;
        }

        /// <summary>
        /// Only records the input; it does not set the forwarding target, which ConnectNodes sets
        /// later through OutputConnector.
        /// </summary>
        public override void SetSource(IRsStream<TData> source)
        {
            _sources.Add(source);
        }

        ~RsStreamProxyGraph()
        {
            Dispose(true);
        }
        protected override void Dispose(bool disposing)
        {
            Disposing.DisposeMember(ref _postProcessor);
            Disposing.DisposeMember(ref _multiplexor);
            foreach (IRsStream<TData> source in _sources)
            {
                IRsStream<TData> local = source;
                // A local copy is passed by ref, so the _sources list keeps its entries.
                Disposing.DisposeMember(ref local);
            }

            base.Dispose(disposing);
        }

        protected void DoOnAll<TO>(Action<TO> onSupported) where TO: class
        {
            foreach (IRsStream<TData> source in _sources)
            {
                DoOnSigle<IRsStream<TData>, TO>(source, onSupported);
            }
            // Nodes are visited in the order sources, then multiplexor, then post-processor; a
            // null multiplexor or post-processor fails the type test and is skipped.
            DoOnSigle<IRsStreamSource<TData>, TO>(_multiplexor, onSupported);
            DoOnSigle<IRsStream<TData>, TO>(_postProcessor, onSupported);
        }

        protected void DoOnSigle<TI, TO>(TI stream, Action<TO> onSupported) where TO : class where TI : class
        {
            if (stream is TO asO)
            {
                onSupported?.Invoke(asO);
            }
        }

        public void ConnectNodes()
        {
            IRsStream<TData> first = ConnectNodes(_multiplexor, _sources);
            first = ConnectNodes(_postProcessor, new[] { first });
            // The last step goes through OutputConnector, which points this proxy's forwarded
            // properties at the final node.
            first = ConnectNodes(new OutputConnector { Parrent = this }, new[] { first });
        }

        protected IRsStream<TData> ConnectNodes<TI>(TI nextNodeIface, IEnumerable<IRsStream<TData>> prevNodes)
        {
            // A node that is not a stream source, including null, is skipped and the first
            // previous node is passed on. For example, with no post-processor the multiplexor
            // output is wired straight to the output. With no multiplexor, only the first source
            // is passed on.
            if (nextNodeIface is IRsStreamSource<TData> asMultiplexer)
            {
                foreach (IRsStream<TData> prev in prevNodes)
                {
                    asMultiplexer.SetSource(prev);
                }

                return asMultiplexer as IRsStream<TData>;
            }

            return prevNodes.First();
        }

        public void DisconnectNodes()
        {
        }

        class OutputConnector : IRsStreamSource<TData>
        {
            public RsStreamProxyGraph<TData> Parrent { private get; set; }
            public void SetSource(IRsStream<TData> source)
            {
                Parrent.SetSourceInternal(source);
            }
        }
        public void Start()
        {
            DoOnAll<IControl>(iControl => iControl.Start());
        }

        public void Stop()
        {
            DoOnAll<IControl>(iControl => iControl.Stop());
        }

        public bool DoOnAllRsControl(Func<IRsControl, bool> rsCtrlAction)
        {
            bool result = false;
            DoOnAll<IRsControl>((rsControl) =>
            {
                // The action is called on every node, because the right side of |= is always
                // evaluated. The result is true if any node returned true.
                result |= rsCtrlAction(rsControl);
            });
            return result;
        }

        public bool CreateRsChannel()
        {
            return DoOnAllRsControl(iRsControl => iRsControl.CreateRsChannel());
        }

        public bool InitRsChannel()
        {
            return DoOnAllRsControl(iRsControl => iRsControl.InitRsChannel());
        }

        public bool CloseRsChannel()
        {
            return DoOnAllRsControl(iRsControl => iRsControl.CloseRsChannel());
        }

        public ConnectionQuality GetInputConnectionQuality()
        {
            uint recivedCount = 0;
            ConnectionQuality quality = new ConnectionQuality();
            quality.Initialize();
            DoOnAll<IVideoSourceQuality>(srcQuality =>
            {
                ++recivedCount;
                quality.Append(srcQuality.GetInputConnectionQuality());
            });
            // Only FPSInTausents is averaged over the reporting nodes; bandwidth stays a total.
            // Example: two sources at 10000 and 20000 give 15000, and their bandwidths are added.
            if (recivedCount != 0)
            {
                quality.FPSInTausents /= recivedCount;
            }
            return quality;
        }
    }
}
