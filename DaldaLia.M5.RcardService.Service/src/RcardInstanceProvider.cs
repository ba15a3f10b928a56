/*
 * Plugs a dependency container into WCF's dispatcher so that service objects come from the
 * container and go back to it. Attached as a contract behavior, it does nothing on the client side
 * and changes only the dispatch runtime. There, it makes the dispatcher call GetInstance for each
 * new instance context and ReleaseInstance when that context ends.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace DaldaLia.M5.RcardService.Service
{
    public class RcardInstanceProvider : IInstanceProvider, IContractBehavior
    {
        private readonly IRcardServiceContainer _container;

        public RcardInstanceProvider(IRcardServiceContainer container)
        {
            // The container is needed for every instance request, so a null one is rejected at
            // construction rather than at the first call.
            if (container == null)
            {
                throw new System.ArgumentNullException("container");
            }

            _container = container;
        }

        public void Validate(ContractDescription contractDescription, ServiceEndpoint endpoint)
        {
        }

        public void ApplyDispatchBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, DispatchRuntime dispatchRuntime)
        {
            // From here on, WCF asks this object rather than its default activation for each
            // service instance of the contract.
            dispatchRuntime.InstanceProvider = this;
        }

        public void ApplyClientBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void AddBindingParameters(ContractDescription contractDescription, ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public object GetInstance(InstanceContext instanceContext)
        {
            // The lifetime of the returned object follows how IRcardService is registered in the
            // container.
            return _container.Resolve<IRcardService>();
        }

        public object GetInstance(InstanceContext instanceContext, Message message)
        {
            // The incoming message plays no part in choosing the instance.
            return GetInstance(instanceContext);
        }

        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
            // release the service object back to the injector
            _container.Release(instance);
        }
    }
}
