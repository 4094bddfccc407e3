/*
 * Finds the transaction sources offered by one Transact web service. It tries an inside URL first
 * and an outside URL second, and keeps retrying every five seconds until one answers or a stop is
 * requested. RetrieveSources runs as a thread body. Each attempt builds a WCF client and fetches
 * the sources with a login token for the master server; on success it swaps in the new list and
 * sets the state to Done. State changes are announced through StateChangedEvent on the retrieving
 * thread, and UsedUrl reports which URL produced the list.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Transact.Webservice;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    public class SourcesRetriever
    {
        private TransactPlugin _transactPlugin;
        /// <summary>
        /// This class replaces the list whole on success rather than adding to it, so until the
        /// first success Sources is an empty list, not null.
        /// </summary>
        private List<WSTransactSource> _sources = new List<WSTransactSource>();
        private SourcesRetrieverState _state;
        private bool _usedInsideUrl;
        private bool _stop;

        public Uri InsideUrl { get; private set; }
        public Uri OutsideUrl { get; private set; }

        public List<WSTransactSource> Sources { get { return _sources; } }
        public SourcesRetrieverState State { get { return _state; } }

        public bool UsedInsideUrl { get { return _usedInsideUrl; } }

        public Uri UsedUrl
        {
            get
            {
                if (_usedInsideUrl)
                    return InsideUrl;
                return OutsideUrl;
            }
        }

        public SourcesRetriever(TransactPlugin transactPlugin, Uri insideUrl, Uri outsideUrl)
        {
            _transactPlugin = transactPlugin;
            InsideUrl = insideUrl;
            OutsideUrl = outsideUrl;
            // With an inside URL present the flag starts true, so UsedUrl names the inside URL
            // before any attempt has succeeded; otherwise it names the outside URL.
            if (InsideUrl != null)
                _usedInsideUrl = true;
            _stop = false;
            _state = SourcesRetrieverState.NotStarted;
        }

        public event SourceRetrieverStateChangedEventHandler StateChangedEvent;
        public void OnStateChangedEvent()
        {
            if (StateChangedEvent != null)
                StateChangedEvent(this, new EventArgs());
        }

        internal void RequestStop()
        {
            _stop = true;
        }

        /// <summary>
        /// The loop ends only after a successful call to one of the URLs or after RequestStop;
        /// _stop is checked once per round, so stopping can take up to the pause plus the time of
        /// the pending calls.
        /// </summary>
        internal void RetrieveSources()
        {
            _state = SourcesRetrieverState.Retrieving;
            OnStateChangedEvent();
            while (!_stop)
            {
                if (RetrieveSources(InsideUrl))
                {
                    _usedInsideUrl = true;
                    break;
                }
                if (RetrieveSources(OutsideUrl))
                {
                    _usedInsideUrl = false;
                    break;
                }
                System.Threading.Thread.Sleep(5000); //Wait 5 seconds before trying again
            }
        }

        /// <summary>
        /// Returns true whenever the service answered, regardless of the stop flag; a null URI
        /// throws inside the try and counts as a failed attempt.
        /// </summary>
        private bool RetrieveSources(Uri uri)
        {
            try
            {
                EndpointAddress endPointAddress = new EndpointAddress(uri);
                TransactWebServiceClient client = null;

                // A "net.tcp" scheme selects a default NetTcpBinding; every other scheme gets a
                // default BasicHttpBinding.
                if(uri.Scheme.Equals(Uri.UriSchemeNetTcp))
                {
                    System.ServiceModel.NetTcpBinding proxy = new System.ServiceModel.NetTcpBinding();
                    client = new TransactWebServiceClient(proxy, endPointAddress);
                }
                else
                {
                    System.ServiceModel.BasicHttpBinding proxy = new System.ServiceModel.BasicHttpBinding();
                    client = new TransactWebServiceClient(proxy, endPointAddress);
                }

                WSTransactSource[] wsSourcesArray = client.GetSources(_transactPlugin.ControllerManager.ServerCommandController.GetLoginToken(_transactPlugin.ControllerManager.ServerCommandController.MasterServerInfo.Id));
                List<WSTransactSource> wsSources = new List<WSTransactSource>(wsSourcesArray);
                // If a stop was requested while the call was in flight, the result is dropped and
                // no event fires, yet the method still returns true so the loop exits.
                if (!_stop)
                {
                    _state = SourcesRetrieverState.Done;
                    _sources = wsSources;
                    OnStateChangedEvent();
                }
                return true;
            }
            catch
            {
                // Failed is announced only on the first failing attempt; further failures on
                // either URL leave the state as it is and raise no more events.
                if (_state != SourcesRetrieverState.Failed)
                {
                    _state = SourcesRetrieverState.Failed;
                    OnStateChangedEvent();
                }
                return false;
            }
        }
    }
}
