/*
 * Hosts a WCF service on the loopback whose implementation type is emitted at run time. Each
 * method of IRcardService and of the interfaces it extends passes its operation name and first
 * argument to the static Handle. Handle calls the handler that the newest TestService installed,
 * so a second live instance would take over the first one's handler. Tests give Address to the
 * client, call Callback inside the handler to push to that client, and dispose the service to
 * abort the host.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using DaldaLia.M5.RcardService;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Proxy.Tests
{
    /// <summary>
    /// A test implementation of the service contracts, hosted on 127.0.0.1 with the service's binding: every operation
    /// hands its request to Handler (operation name, request) and returns what it gives. Only one host runs at a time.
    /// </summary>
    public sealed class TestService : IDisposable
    {
        private static readonly Type ServiceType = BuildServiceType();
        /// <summary>
        /// Static because WCF creates the emitted type itself, and that type reaches the handler
        /// only through the static Handle.
        /// </summary>
        private static Func<string, object, object> _handler;
        private readonly ServiceHost _host;

        public TestService(Func<string, object, object> handler)
        {
            _handler = handler;
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so the host can open that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The client address is the host's base address plus the endpoint's relative name
            // "RcardService".
            Address = $"net.tcp://127.0.0.1:{port}/RcardServices/RcardService";
            _host = new ServiceHost(ServiceType, new Uri($"net.tcp://127.0.0.1:{port}/RcardServices/"));
            // Transport security without client credentials: the channel uses the service
            // certificate, and the client gives no credentials.
            var binding = new NetTcpBinding(SecurityMode.Transport) { Security = { Transport = { ClientCredentialType = TcpClientCredentialType.None } } };
            _host.AddServiceEndpoint(typeof(IRcardService), binding, "RcardService");
            _host.Credentials.ServiceCertificate.Certificate = new X509Certificate2("Server.pfx", "test");
            _host.Open();
        }

        public string Address { get; }

        /// <summary>The calling client's callback, for use inside the handler.</summary>
        public static IRcardServiceCallback Callback => OperationContext.Current.GetCallbackChannel<IRcardServiceCallback>();

        /// <summary>
        /// Called by every emitted method; the handler's result must be of that operation's return
        /// type, or the emitted cast throws InvalidCastException.
        /// </summary>
        public static object Handle(string operation, object request)
        {
            return _handler(operation, request);
        }

        public void Dispose()
        {
            // Abort closes the host at once without waiting for open sessions to end.
            _host.Abort();
        }

        private static Type BuildServiceType()
        {
            var module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("TestServiceImplementation"), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("TestServiceImplementation");
            var type = module.DefineType("TestRcardService", TypeAttributes.Public | TypeAttributes.Class, typeof(object), new[] { typeof(IRcardService) });
            // The base interfaces' methods are included because a type implementing IRcardService
            // must implement theirs too.
            foreach (var method in typeof(IRcardService).GetInterfaces().Concat(new[] { typeof(IRcardService) }).SelectMany(i => i.GetMethods()))
            {
                // Each method is an explicit, private, sealed implementation named after its
                // interface and method, so same-named methods of different interfaces do not
                // clash.
                var implementation = type.DefineMethod(method.DeclaringType.Name + "." + method.Name,
                    MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                    method.ReturnType, method.GetParameters().Select(p => p.ParameterType).ToArray());
                var il = implementation.GetILGenerator();
                il.Emit(OpCodes.Ldstr, method.Name);
                // Argument 0 is the instance, so argument 1 is the operation's first parameter,
                // the request.
                il.Emit(OpCodes.Ldarg_1);
                il.Emit(OpCodes.Call, typeof(TestService).GetMethod(nameof(Handle)));
                // The handler returns object, so the result is cast to the operation's return type
                // before it is returned.
                il.Emit(OpCodes.Castclass, method.ReturnType);
                il.Emit(OpCodes.Ret);
                type.DefineMethodOverride(implementation, method);
            }
            return type.CreateType();
        }
    }
}
