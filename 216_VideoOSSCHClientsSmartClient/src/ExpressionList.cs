using System;
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// Abstract base class for a list of filter expressions.
    /// The ExpressionList classes handle expressions in a standardized way allowing to create, manage and analyze.
    /// This class is abstract. The inheriting classes specifies the expression specialisations.
    /// Notice: The IEnumerator implementation is an optimization for later
    /// Notice: The indexer implementation is an optimization for later
    /// </summary>
    public abstract class ExpressionList : IEnumerable<Expression>
    {
        /// <summary>
        /// Receives every add and removal so an owner can keep a subscription in step with the
        /// list.
        /// </summary>
        internal delegate void ExpressionUpdatedDelegate(Expression expression, ExpressionUpdateType updType);

        /// <summary>
        /// May be null; every raise is guarded by a null check.
        /// </summary>
        internal ExpressionUpdatedDelegate ExpressionUpdated;

        /// <summary>
        /// Protected access to internal list
        /// </summary>
        protected List<Expression> ExprList = new List<Expression>();

        /// <summary>
        /// Constructor not for public use
        /// </summary>
        internal ExpressionList()
        {
        }

        /// <summary>
        /// Tries to add expression
        /// </summary>
        /// <param name="key">string containing a possible expression key.(datatype of MessageDataItem if specific type)</param>
        /// <param name="operatorName">string containing a possible expression operator</param>
        /// <param name="value">string containing a possible expression value</param>
        /// <returns></returns>
        public abstract bool TryAddExpression(string key, string operatorName, string value);

        /// <summary>
        /// Adds a Expression to the list
        /// </summary>
        /// <param name="expr">Expression to be added</param>
        protected virtual void Add(Expression expr)
        {
            Expression current;
            // Duplicates are detected by key, operator and value, ignoring case, not by reference,
            // so two separate objects with equal text still clash.
            if(TryGetExpression(expr.DataItem.Key, expr.OperatorName, expr.DataItem.Value, out current))
            {
                // A duplicate throws rather than returning false; TryAddExpression callers are
                // therefore not protected from this exception.
                throw new ArgumentException("Expression already exist.");
            }

            // The listener is notified only after the item is in the list, so a handler that reads
            // the list sees the new entry.
            ExprList.Add(expr);
            
            if (ExpressionUpdated != null)
            {
                ExpressionUpdated(expr, ExpressionUpdateType.Added);
            }
        }

        /// <summary>
        /// Removes a expression from the list
        /// </summary>
        /// <param name="expr">Expression to be removed</param>
        /// <returns>true if successful</returns>
        public virtual bool Remove(Expression expr)
        {
            // List.Remove matches by the object's Equals, which here is reference equality unless
            // overridden, unlike the text match used by Add.
            var retVal = ExprList.Remove(expr);

            if (retVal && ExpressionUpdated != null)
            {
                ExpressionUpdated(expr, ExpressionUpdateType.Removed);
            }

            return retVal;
        }

        /// <summary>
        /// Clears the list
        /// </summary>
        public virtual void Clear()
        {
            // Raises a removal for each expression, as Remove does.
            List<Expression> removed = new List<Expression>(ExprList);
            ExprList.Clear();

            if (ExpressionUpdated != null)
            {
                foreach (Expression expr in removed)
                {
                    ExpressionUpdated(expr, ExpressionUpdateType.Removed);
                }
            }
        }

        /// <summary>
        /// Indexer usefull for enumeration of the list
        /// </summary>
        /// <param name="index">index to retrieve by</param>
        public virtual Expression this[int index]
        {
            // Throws ArgumentOutOfRangeException for an index outside 0..Count-1.
            get { return ExprList[index]; }
        }

        /// <summary>
        /// Check if an expression exist in list
        /// </summary>
        /// <param name="expression">expression to check for</param>
        /// <returns>true if exist</returns>
        public virtual bool Contains(Expression expression)
        {
            // Tests the object itself, not an equal key/operator/value triple; use
            // TryGetExpression for a textual match.
            return ExprList.Contains(expression);
        }

        /// <summary>
        /// Internal method to compare two expressions.
        /// </summary>
        /// <param name="expr1">expression #1 to compare to a given set</param>
        /// <param name="key2">key #2 to compare to #1</param>
        /// <param name="operatorName2">key 2 to compare to #1</param>
        /// <param name="value2">key 2 to compare to #1</param>
        /// <returns>true if match</returns>
        protected static bool EqualExpressions(Expression expr1, string key2, string operatorName2, string value2)
        {
            // All three parts must match, ignoring case. For example "ConfigChange"/"EQUALS"/"x"
            // matches "configchange"/"equals"/"X".
            if (expr1.DataItem.Key.Equals(key2, StringComparison.OrdinalIgnoreCase) &&
                expr1.OperatorName.Equals(operatorName2, StringComparison.OrdinalIgnoreCase) &&
                expr1.DataItem.Value.Equals(value2, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Check if a expression exist in list
        /// </summary>
        /// <param name="key">key (or data type of MessageDataItem)</param>
        /// <param name="operatorName">operator name</param>
        /// <param name="value">value</param>
        /// <param name="expression">If method returns true, expression will be returned. Otherwise, null.</param>
        /// <returns>true if exist</returns>
        public virtual bool TryGetExpression(string key, string operatorName, string value, out Expression expression)
        {
            // A linear scan returns the first match; Add keeps at most one match in the list.
            foreach (Expression expr in ExprList)
            {
                if (EqualExpressions(expr, key, operatorName, value))
                {
                    expression = expr;
                    return true;
                }
            }
            // The out value is null whenever false is returned.
            expression = null;
            return false;
        }

        /// <summary>
        /// Specifies the number of Expressions in the list
        /// </summary>
        public virtual int Count
        {
            get { return ExprList.Count; }
        }

        /// <summary>
        /// Retrieves an enumerator for the list - allowing for enumeration of the list
        /// </summary>
        /// <returns>IEnumerator object</returns>
        public virtual IEnumerator<Expression> GetEnumerator()
        {
            // The enumerator comes from the inner List, so changing the list while enumerating
            // throws.
            return ExprList.GetEnumerator();
        }

        /// <summary>
        /// The non-generic path forwards to the virtual generic one so that both give the same
        /// sequence.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
