/*
 * Defines a WCF service host whose contracts all take their service instances from the given
 * container. For each contract the service implements, the constructor attaches an instance
 * provider as a contract behavior. WCF applies these behaviors when the host opens.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Discovery;

namespace DaldaLia.M5.RcardService.Service
{
    public class RcardServiceHost : ServiceHost
    {
        public RcardServiceHost(IRcardServiceContainer container, Type serviceType, params Uri[] baseAddresses)
            : base(serviceType, baseAddresses)
        {
            if (container == null)
            {
                throw new System.ArgumentNullException("container");
            }

            // Each implemented contract gets its own provider object, and every one of them shares
            // the same container.
            foreach (var contractDescription in ImplementedContracts.Values)
            {
                var instanceProvider = new RcardInstanceProvider(container);
                contractDescription.Behaviors.Add(instanceProvider);
            }
        }
    }
}
