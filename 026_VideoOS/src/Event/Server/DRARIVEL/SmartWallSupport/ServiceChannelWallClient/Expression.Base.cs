using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Base class for implementing a message data match expression.
    /// Expressions are later tested to find out if any condition are fullfilled - the condition
    /// is fullfilled if _ALL_ expressions matches to _ANY_ message data item.
    /// </summary>
    /// <remarks>
    /// <para>Each expression holds a pointer to a message data item that may be replaced with
    /// valid data before each test. The base class holds the <see cref="OperatorName"/> and
    /// <see cref="DataItem"/> properties.
    /// If DataItem is of type <see cref="MessageDataItemString"/>, the contained string value
    /// is matched with an operator implemented in the derived class (e.g. Contains()). If DataItem
    /// is of any other type, an exact match is made.
    /// The derived class should only implement methods used to match expressions (no more).
    /// Code for populating and testing the expression is implemented by the <see cref="WatchData"/>
    /// class. The population and evaluation is thus kept isolated from the expression implementation
    /// itself.
    /// Implementors might extend this code even without changing the base class.</para>
    /// </remarks>
    public abstract class Expression
    {
        /// <summary>
        /// Get/Set name of operator to use when match expression.
        /// </summary>
        public string OperatorName { get; set; }
        /// <summary>
        /// Get pointer to the message data item to match.
        /// </summary>
        public MessageDataItem DataItem { get; private set; }
        /// <summary>
        /// Create a match expression holding the specified <paramref name="dataItem"/> and
        /// an associated <paramref name="operatorName"/>.
        /// </summary>
        /// <param name="operatorName">Name of operator to use when matching.</param>
        /// <param name="dataItem">Pointer to the message data item to match.</param>
        public Expression(string operatorName, MessageDataItem dataItem)
        {
            // Neither argument is checked for null, yet ExpressionList.EqualExpressions calls
            // Equals on OperatorName and on DataItem Key and Value, so a null there throws during
            // duplicate checks.
            this.OperatorName = operatorName;
            // The item is held by reference, so a later change to its Value also changes what this
            // expression matches and how it compares to others.
            this.DataItem = dataItem;
        }
    }
}
