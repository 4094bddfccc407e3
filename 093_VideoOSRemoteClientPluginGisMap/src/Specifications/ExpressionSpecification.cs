/*
 * Adapts a plain predicate delegate into a chainable specification, so an inline lambda can be
 * combined with others. IsSatisfiedBy simply invokes the stored delegate on the value.
 */
using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Specifications
{
    internal sealed class ExpressionSpecification<T> : CompositeSpecification<T>
    {
        private Func<T, bool> Expression { get; }

        public ExpressionSpecification([NotNull] Func<T, bool> expression)
        {
            expression.NullCheck(nameof(expression));
            Expression = expression;
        }

        public override bool IsSatisfiedBy(T o)
        {
            return Expression(o);
        }
    }
}
