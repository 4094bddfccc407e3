/*
 * Holds a fixed set of IMethod instances keyed by their Id and hands one back by id for a
 * configuration item, throwing ArgumentException for unknown ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Utilities.Validation;
using static System.String;
using static VideoOS.Utilities.Validation.ValidationExtensions;

namespace VideoOS.Management.Server.ConfigurationApi.MethodHandling
{
    internal class MethodProvider : IMethodProvider
    {
        private readonly IDictionary<string, IMethod> _methods;

        public MethodProvider(IEnumerable<IMethod> methods)
        {
            methods.NullCheck();
            // ToDictionary throws ArgumentException if two methods share an Id, and the string
            // keys compare case-sensitively.
            _methods = methods.ToDictionary(m => m.Id);
        } 

        /// <summary>
        /// The cast routes the call to the IEnumerable constructor instead of back into this one.
        /// </summary>
        public MethodProvider(params IMethod[] methods)
            : this((IEnumerable<IMethod>)methods)
        {
        }

        public string[] GetIds()
        {
            return _methods.Keys.ToArray();
        }

        public IMethod Provide(ConfigurationItem item, string methodId)
        {
            item.NullCheck();
            methodId.NullCheck();

            // item only feeds the error message; which method is returned depends on methodId
            // alone.
            if (!_methods.TryGetValue(methodId, out var method))
            {
                throw new ArgumentException(
                    Format(System.Globalization.CultureInfo.InvariantCulture ,  
                        "Invalid MethodId {0} on ItemType: {1}", methodId, item.ItemType), nameof(methodId));
            }
            return method;
        }
    }
}
