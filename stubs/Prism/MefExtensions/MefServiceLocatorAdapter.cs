// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using CommonServiceLocator;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>
    /// Answers ServiceLocator requests from a MEF container.
    /// </summary>
    public class MefServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly CompositionContainer container;

        public MefServiceLocatorAdapter(CompositionContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            this.container = container;
        }

        /// <summary>
        /// The first export of the contract named key, or of the type's own contract when key is empty.
        /// </summary>
        protected override object DoGetInstance(Type serviceType, string key)
        {
            string contractName = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;
            Lazy<object, object> export = this.container.GetExports(serviceType, null, contractName).FirstOrDefault();
            if (export == null)
            {
                throw new InvalidOperationException("No export of contract '" + contractName + "'.");
            }
            return export.Value;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            string contractName = AttributedModelServices.GetContractName(serviceType);
            return this.container.GetExports(serviceType, null, contractName).Select(export => export.Value).ToList();
        }
    }
}
