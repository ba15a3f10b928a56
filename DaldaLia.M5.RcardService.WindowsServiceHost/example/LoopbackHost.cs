// Example beside the host: Mono cannot add the UDP discovery endpoint that RcardServiceHostFactory adds, so
// this opens the service's own RcardServiceHost with the factory's binding, address (on 127.0.0.1, the port from the
// configuration) and certificate, without discovery, until the process is stopped.
using System;
using System.Threading;
using DaldaLia.M5.RcardService.Service;

namespace DaldaLia.M5.RcardService.LoopbackHost
{
    public static class Program
    {
        public static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            var host = new RcardServiceHostFactory().CreateRcardServiceHost("127.0.0.1");
            host.Open();
            Console.WriteLine("RcardService answers on " + host.Description.Endpoints[0].Address.Uri);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
