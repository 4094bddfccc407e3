/*
 * Lets one action carry two methods run in turn, such as a raise followed by a lower. InvokeAction
 * runs the first method and sets a flag; InvokeAction2 runs the second only while that flag is set
 * and clears it, so the two calls must come in that order. The second call also fills in trailing
 * optional parameters and skips ones whose argument type does not fit.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Internal;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Base class for actions that are displayed twice, for example a raise and lower action
    /// </summary>
    public abstract class DoubleActionBase : ActionBase, IDoubleAction
    {
        /// <summary>
        /// Set by InvokeAction and cleared by InvokeAction2; it pairs each first call with exactly
        /// one second call.
        /// </summary>
        private bool _inAction;

        /// <summary>
        /// Shared by every double action unless IconSource is overridden.
        /// </summary>
        protected static VideoOSIconSourceBase _defaultDoubleActionIcon = new VideoOSIconUriSource
        {
            Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/Point Hand Double Action 16 n p.png")
        };


        /// <summary>
        /// The method to run when the action is triggered.  Implement public methods in derived classes and then re-map this property to return that method
        /// </summary>
        public abstract MethodInfo MethodInfo2
        {
            get;
        }

        /// <summary>
        /// The full name of the second action, including the group name.
        /// </summary>
        public virtual string FullName2
        {
            get
            {
                if (Group != null)
                {
                    // For example a group FullName of "A.B" and a Name2 of "M" give "A.B.M".
                    return Group.FullName + "." + Name2;
                }
                else
                {
                    return Name2;
                }
            }
        }

        /// <summary>
        /// The name of the second action.
        /// </summary>
        public virtual string Name2
        {
            get
            {
                // Defaults to the reflected method's own name.
                return MethodInfo2.Name;
            }
        }

        internal object InvokeAction2(params object[] parameters)
        {
            object result = null;

            // Without a preceding first call nothing runs and null is returned.
            if (_inAction)
            {
                MethodInfo method = MethodInfo2;
                ParameterInfo[] pinfos = method.GetParameters();
                // With fewer arguments than parameters, a full argument array is built by walking
                // the parameters in order. For a method (int a, int b = 5) called with (3):
                // parameter a takes 3, and b, which has no argument left, takes its default 5.
                if (pinfos.Length > parameters.Length)
                {
                    int current = 0;
                    object[] _parameters = new object[pinfos.Length];
                    for (int i = 0; i < _parameters.Length; i++)
                    {
                        if (parameters.Length > current
                            && IsAssignableArgument(pinfos[i].ParameterType, parameters[current]))
                        {
                            _parameters[i] = parameters[current];
                            current++;
                        }
                        else if (pinfos[i].IsOptional)
                        {
                            _parameters[i] = pinfos[i].DefaultValue;
                        }
                        else
                        {
                            // A required parameter with no matching argument stops the call before
                            // the method runs.
                            throw new TargetParameterCountException();
                        }
                    }
                    // Arguments that were never matched to a parameter are also rejected; for
                    // example (3, "x") for (int a, int b = 5) leaves "x" unused.
                    if (current != parameters.Length)
                    {
                        throw new TargetParameterCountException("Not all incoming parameters were used to call the action method");
                    }
                    result = method.Invoke(this, _parameters);
                }
                else
                {
                    // Equal or larger argument counts are passed straight to Invoke, which checks
                    // them itself.
                    result = method.Invoke(this, parameters);
                }
                // The flag is cleared only after the method returns; if Invoke throws, the flag
                // stays set.
                _inAction = false;
            }
            return result;
        }

        internal override object InvokeAction(params object[] parameters)
        {
            object result = null;

            // While a pair is open, further first calls are ignored and return null.
            if (!_inAction)
            {
                _inAction = true;
                result = base.InvokeAction(parameters);
            }
            return result;
        }


        public override VideoOSIconSourceBase IconSource
        {
            get { return _defaultDoubleActionIcon; }
        }
    }
}
