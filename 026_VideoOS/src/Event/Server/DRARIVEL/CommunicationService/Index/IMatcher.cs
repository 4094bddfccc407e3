/*
 * Tests a message id against an index that maps message id strings to integers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService.Index
{
    internal interface IMatcher
    {
        bool Match(string messageId, IDictionary<string,int> messageIdIndex);
    }
}
