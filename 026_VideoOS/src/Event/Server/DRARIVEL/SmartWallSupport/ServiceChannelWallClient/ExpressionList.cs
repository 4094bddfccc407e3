using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Abstract class for testing and holding lists of message data match expressions.
    /// </summary>
    /// <remarks>
    /// <para>A message (i.e. a <see cref="VideoOS.SCH.Clients.Generic.Message"/> object)
    /// contains a number of data items associated with it. The ExpressionList
    /// object may contain a number of match expressions, applicable to those data items.
    /// The filtering is thus done per message, if a message can match all contained
    /// expressions, it will be passed on to the client(s) of the
    /// <see cref="VideoOS.SCH.Clients.Generic.GenericClient"/> object.
    /// An exception to this rule is if the <see cref="Count"/> property is 0, in which case
    /// all messages will match.
    /// This class is populated and changed through API calls from the user. The class is then
    /// populated / changed using Windows Remote Management through SOAP messages from the
    /// GenericClient to the Service Channel in the Recording Server.
    /// The Recording Server filters all messages before passing them on to the subscribing
    /// client(s). This filtering thus reduces the load on the clients.</para><para>
    /// In this abstract class, the <see cref="Add(Expression)"/> and <see cref="Count"/> methods
    /// are used to create and activate match expressions in the Service Channel.
    /// </para>
    /// </remarks>
    public abstract class ExpressionList : IEnumerable<Expression>
    {
        /// <summary>
        /// Set by WatchList to mirror adds and removes into the generic client's watch; it stays
        /// null for a list that is not attached to a watch, and then changes stay local.
        /// </summary>
        internal delegate void ExpressionUpdatedDelegate(Expression expression, ExpressionUpdateType updType);
        internal ExpressionUpdatedDelegate ExpressionUpdated;

        /// <summary>
        /// Add expression from (string) value.
        /// </summary>
        /// <param name="key">Data item key to use as matching pattern.</param>
        /// <param name="operatorName">Operator to use when matching message data item value.</param>
        /// <param name="value">String (containing expected value of message data item).</param>
        /// <returns>True if value could be parsed and expression added, else false.</returns>
        public abstract bool TryAddExpression(string key, string operatorName, string value);

        /// <summary>
        /// Holds expressions in insertion order; duplicates are kept out only by Add, since derived
        /// classes may add to this list directly.
        /// </summary>
        protected List<Expression> ExprList = new List<Expression>();

        internal ExpressionList()
        {
        }

        protected virtual void Add(Expression expr)
        {
            // Duplicates are found by key, operator and value, compared without regard to case, so
            // "Name/Equals/A" and "name/equals/a" count as the same expression.
            if (TryGetExpression(expr.DataItem.Key, expr.OperatorName, expr.DataItem.Value, out _))
            {
                throw new ArgumentException("Expression already exist.");
            }
            ExprList.Add(expr);
            // The list is updated before listeners are told, so a handler that reads this list
            // already sees the new expression.
            ExpressionUpdated?.Invoke(expr, ExpressionUpdateType.Added);
        }

        /// <summary>
        /// Remove the specified expression.
        /// </summary>
        /// <param name="expr">Expression to remove.</param>
        /// <returns>True if the expression was found and removed, else false.</returns>
        public virtual bool Remove(Expression expr)
        {
            // Removed is raised even when the expression was not in the list, so listeners must
            // cope with removing something they never got.
            var retVal = ExprList.Remove(expr);
            ExpressionUpdated?.Invoke(expr, ExpressionUpdateType.Removed);
            return retVal;
        }
        /// <summary>
        /// Remove all contained expressions.
        /// </summary>
        public virtual void Clear()
        {
            // A Removed notice is raised for each expression, so an attached generic watch drops
            // them as well.
            var removed = ExprList.ToList();
            ExprList.Clear();
            foreach (var expr in removed)
            {
                ExpressionUpdated?.Invoke(expr, ExpressionUpdateType.Removed);
            }
        }

        /// <summary>
        /// Get the expression at the specified index.
        /// </summary>
        /// <param name="index">Index among the expressions.</param>
        /// <returns>The expression at specified index.</returns>
        public virtual Expression this[int index]
        {
            get
            {
                return ExprList[index];
            }
        }

        /// <summary>
        /// Test if match expression is contained in the list.
        /// </summary>
        /// <param name="expression">The expression to test.</param>
        /// <returns>True if the expression is contained in the list, else false.</returns>
        public virtual bool Contains(Expression expression)
        {
            return ExprList.Contains(expression);
        }

        /// <summary>
        /// All three parts are compared ordinally without regard to case; this is the only equality
        /// used for duplicate checks and lookups.
        /// </summary>
        protected static bool EqualExpressions(Expression expr1, string key2, string operatorName2, string value2)
        {
            if (
                expr1.DataItem.Key.Equals(key2, StringComparison.OrdinalIgnoreCase) &&
                expr1.OperatorName.Equals(operatorName2, StringComparison.OrdinalIgnoreCase) &&
                expr1.DataItem.Value.Equals(value2, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Try to get the specified expression from the list.
        /// </summary>
        /// <param name="key">Data item key to use as matching pattern.</param>
        /// <param name="operatorName">Operator to use when matching message item value.</param>
        /// <param name="value">String (containing expected value of message data item).</param>
        /// <param name="expression">If the expression is found (i.e. the
        /// method returns true), a pointer to it is returned in this parameter,
        /// else null.</param>
        /// <returns>True if expression found, else false.</returns>
        public virtual bool TryGetExpression(string key, string operatorName, string value, out Expression expression)
        {
            // This is a linear scan that returns the first match, which is also the only match
            // while Add keeps duplicates out.
            foreach (var expr in ExprList)
            {
                if (EqualExpressions(expr, key, operatorName, value))
                {
                    expression = expr;
                    return true;
                }
            }
            expression = null;
            return false;
        }

        /// <summary>
        /// Get the number of expressions in the list.
        /// </summary>
        public virtual int Count { get { return ExprList.Count; } }
        public virtual IEnumerator<Expression> GetEnumerator()
        {
            return ExprList.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
