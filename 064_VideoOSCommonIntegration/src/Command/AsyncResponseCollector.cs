using System;

namespace VideoOS.Common.Integration.Command
{

    public class AsyncResponseCollector
    {
        private ICommandSender _commandSender;
        private IResponseHandler _asyncResponseHandler;
        private object _internalMembersLock = new object();	//  Object that must be used to lock access to the instance variables

        //  The following three instance variables should be accessed only from within a
        //  call to lock the _internalMembersLock.
        private System.Collections.Hashtable _pendingCommands = new System.Collections.Hashtable();
        private System.Threading.ManualResetEvent _allResponsesReceivedEvent = new System.Threading.ManualResetEvent(true);
        private bool _stopReceiving = false;

        //  **********************  COMPLETE CONSTRUCTION PUBLIC METHOD ***********************

        public AsyncResponseCollector(ICommandSender commandSender, IResponseHandler asyncResponseHandler)
        {
            _commandSender = commandSender;
            _asyncResponseHandler = asyncResponseHandler;

        }   //  public AsyncResponseCollector(ICommandSender commandSender, IResponseHandler asyncResponseHandler)


        //  ***************  COMPLETE PendingCommandTokens PROPERTY PUBLIC METHOD ******************

        public System.Collections.ICollection PendingCommandTokens
        {
            get
            {
                System.Collections.ICollection returnValue;

                lock (_internalMembersLock)
                {
                    // Keys of a clone, so callers can enumerate without holding the lock while
                    // commands keep arriving.
                    returnValue = ((System.Collections.Hashtable)_pendingCommands.Clone()).Keys;

                }   //  lock (_internalMembersLock)


                return returnValue;

            }   //  get

        }   //  public System.Collections.ICollection PendingCommandTokens



        //  ************************  COMPLETE SendCommand METHOD ***********************

        public void SendCommand(CommandBase command, object state)
        {
            if (command == null)
            {
                throw new System.ArgumentNullException("command");
            }

            lock (_internalMembersLock)
            {
                // Reset before the token is added and before sending, so a fast response cannot
                // set the event before this command is counted as pending.
                _allResponsesReceivedEvent.Reset();
                _pendingCommands[command.Token] = null; //  We don't need a value.

            }   //  lock

            // Sent outside the lock because the sender may call ReceiveResponse back on this
            // thread or another.
            _commandSender.SendCommand(command, state, new ResponseDelegate(ReceiveResponse));

        }   //  public void SendCommand(CommandBase command, object state)


        //  **********************  COMPLETE ReceiveResponse METHOD **************************

        public void ReceiveResponse(CommandBase command, ResponseBase response)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (response == null) throw new ArgumentNullException("response");

            lock (_internalMembersLock)
            {
                // Once WaitForResponses has run, every later response is dropped here and never
                // reaches the handler.
                if (_stopReceiving) return;

                // Removes by response.Token, not command.Token, so a response whose token differs
                // from its command leaves that command pending and the event stays reset.
                _pendingCommands.Remove(response.Token);

                if (_pendingCommands.Count == 0)
                {
                    _allResponsesReceivedEvent.Set();
                }


            }   //  lock (_internalMembersLock)

            // The handler is called outside the lock, so handlers for different responses may run
            // concurrently and may run after WaitForResponses has returned.
            _asyncResponseHandler.HandleResponse(command, response);

        }   //  public void ReceiveResponse(CommandBase command, ResponseBase response)


        //  **********************  COMPLETE WaitForResponses METHOD ***********************

        public bool WaitForResponses(TimeSpan timeout)
        {
            // The event starts signaled, so with no commands sent this returns true at once.
            bool returnValue = _allResponsesReceivedEvent.WaitOne(timeout, false);

            lock(_internalMembersLock)
            {
                _stopReceiving = true;

                // Tokens still pending here timed out; each is reported to the sender for
                // discarding.
                foreach (Guid token in _pendingCommands.Keys)
                {
                    _commandSender.DiscardResponse(token);
                }

            }   //  lock(_internalMembersLock)


            return returnValue;
        }   //  public bool WaitForResponses(TimeSpan timeout)

    }   //  public class AsyncResponseCollector


}   //  namespace VideoOS.Common.Integration.Command
