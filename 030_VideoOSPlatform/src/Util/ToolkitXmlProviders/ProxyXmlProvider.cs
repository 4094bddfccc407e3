/*
 * Wraps another provider and reports that provider's type values, so the proxy gets the same
 * config section decisions the inner provider would. Writing XML is forwarded by reflection to the
 * inner provider's protected methods, and UpdateConfiguration is forwarded directly. Only the
 * proxy's own chain is walked, and any chain attached to the inner provider is ignored.
 */
using System;
using System.Reflection;
using System.Xml;

namespace VideoOS.Platform.Util.ToolkitXmlProviders
{
    /// <summary>
    /// Base class for proxy xml providers.
    /// </summary>
    public class ProxyXmlProvider : BaseToolkitXmlProvider
    {
        private readonly BaseToolkitXmlProvider _inner;

        /// <summary>
        /// Initializes a new instance of the ProxyXmlProvider class
        /// </summary>
        /// <param name="inner">Source xml provider</param>
        public ProxyXmlProvider(BaseToolkitXmlProvider inner)
        {
            _inner = inner;
            if (_inner == null)
                throw new ArgumentNullDRARIVELException("ProxyXmlProvider should be initialized with valid instance of BaseToolkitXmlProvider");
        }
        #region Overrides of BaseToolkitXmlProvider

        /// <summary>
        /// Toolkit provider type.
        /// </summary>
        public override ToolkitProviders ToolkitProvider => _inner.ToolkitProvider;

        /// <summary>
        /// Toolkit object type.
        /// </summary>
        public override ToolkitTypes ToolkitType => _inner.ToolkitType;

        protected override void WriteTransformationStart(XmlWriter xw)
        {
            CallInnerMethod("WriteTransformationStart", new object[] { xw });
        }

        protected override void WriteTransformationEnd(XmlWriter xw)
        {
            CallInnerMethod("WriteTransformationEnd", new object[] { xw });
        }

        private void CallInnerMethod(string methodName, object[] parameters)
        {
            // Reflection is used because protected members cannot be called through a reference of
            // another instance's base type. The method is looked up by name on the inner runtime
            // type, and if none is found, nothing is written.
            MethodInfo methodInfo = _inner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (null != methodInfo)
            {
                methodInfo.Invoke((object)_inner, parameters);
            }
        }

        public override void UpdateConfiguration(Action<string, string> configurationUpdater)
        {
            _inner.UpdateConfiguration(configurationUpdater);
        }
        #endregion
    }
}
