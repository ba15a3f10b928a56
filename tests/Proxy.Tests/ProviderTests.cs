/*
 * Tests Provider end to end over the duplex channel a TestService hosts. The tests cover connect,
 * logon, server info, and the alarm, event and extra-event pushes the service makes through its
 * callback. They also cover a refused logon, a service version mismatch and a connection to a port
 * where nothing listens. Each handler goes through Reply, which records the request and answers by
 * operation name. Pushes are sent from inside the SubscribeToEvents call that Logon leads to, so
 * they arrive on the client's callback thread. The tests therefore wait on a CountdownEvent before
 * reading what the event handlers collected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DaldaLia.M5.OutputWindowLogging;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Proxy;
using M5ServerTypes;
using Xunit;

namespace Proxy.Tests
{
    /// <summary>
    /// The provider against the test service over the real net.tcp duplex channel.
    /// </summary>
    public class ProviderTests
    {
        private readonly List<object> _requests = new List<object>();

        /// <summary>
        /// Builds a provider with its own proxy, proxy factory and mapper, as a client would.
        /// </summary>
        private static Provider NewProvider()
        {
            var logger = new OutputWindowLogger();
            var proxyFactory = new ProxyFactory(logger);
            return new Provider(new DaldaLia.M5.RcardService.Proxy.Proxy(logger, proxyFactory), logger, proxyFactory, new ProxyDtoMapper());
        }

        private object Reply(string operation, object request, Func<string, object> respond)
        {
            // Locked because requests can arrive on more than one thread.
            lock (_requests) _requests.Add(request);
            return respond(operation);
        }

        [Fact]
        public void LogonStampsTheRequestsSubscribesAndRaisesTheServicesPushesAsEvents()
        {
            using (var service = new TestService((operation, request) => Reply(operation, request, op =>
            {
                switch (op)
                {
                    case "GetToken": return new TokenResponse { AccessToken = "token-1" };
                    case "Logon": return new LogonResponse { SystemName = "System A", UserName = "operator" };
                    case "SubscribeToEvents":
                        // Both pushes go out before SubscribeToEvents returns, on the callback of
                        // the client that called it.
                        TestService.Callback.AlarmRaised(3, 0x5000, DateTime.Now, "Sabotage", 0, 1, 7, 42, 0x00012345, 0, 0, "0x", "a¤b");
                        TestService.Callback.NewEvent(3, 0x5003, DateTime.Now, "Door opened", 43, 0, 9, 0, 0x0300, 0, 0, "260", "");
                        return new DefaultResponse();
                    case "GetServerInfo":
                        // The server info is a "¤"-separated version and list of name=value flags;
                        // a flag that does not appear, such as the licence, reads as false.
                        return new ServerInfoResponse(null) { ServerInfo = new ServerInfoTransferObject { ServerInfo = "5.1¤CanSeeEvents=True¤CanSeeAlarms=False" }, SystemName = "System A", UserName = "operator" };
                    default: return new DefaultResponse();
                }
            })))
            {
                var provider = NewProvider();
                var alarms = new List<RaAlarm>();
                var events = new List<RaEvent>();
                // Counts down once per pushed alarm or event; the handlers run on the callback
                // thread, so the test waits on this before reading the lists.
                var pushed = new CountdownEvent(2);
                provider.AlarmAdded += (s, a) => { alarms.Add(a); pushed.Signal(); };
                provider.EventAdded += (s, e) => { events.Add(e); pushed.Signal(); };

                provider.Connect(service.Address, null);
                provider.Logon(new RcardSystemModel { SystemName = "System A" }, 1, "operator", "secret");
                provider.InitServerInfo("operator", "secret");

                // The logon request must carry the token GetToken returned, the credentials, the
                // system, the language and a generated request id.
                var logon = _requests.OfType<LogonRequest>().Single();
                Assert.Equal(new object[] { "operator", "secret", "System A", 1, "token-1" },
                    new object[] { logon.UserName, logon.Password, logon.RcardSystem.SystemName, logon.Language, logon.AccessToken });
                Assert.False(string.IsNullOrEmpty(logon.RequestId));
                Assert.True(provider.IsLoggedOn);
                // ServerName is the host part of the address; the system and user names come from
                // the logon.
                Assert.Equal(new[] { "127.0.0.1", "System A", "operator" },
                    new[] { provider.ConnectionDetails.ServerName, provider.ConnectionDetails.RcardSystemName, provider.ConnectionDetails.UserName });
                // ServerInfo is static, so these values outlive the test; the assembly attribute
                // in TestService keeps tests from running in parallel.
                Assert.True(ServerInfo.CanSeeEvents);
                Assert.False(ServerInfo.CanSeeAlarms);
                Assert.False(ServerInfo.HasRcontrolLicense);

                Assert.True(pushed.Wait(TimeSpan.FromSeconds(20)));
                var alarm = alarms.Single();
                // The expected unit fields are those the provider derives from the pushed unit
                // arguments.
                Assert.Equal(new object[] { 42, 0x5000, 0x5123, 0x23, 5, "Sabotage", 7 },
                    new object[] { alarm.Id, alarm.GlobalUnitId, alarm.UnitId, alarm.UnitNumber, alarm.ExtensionNumber, alarm.AlarmText, alarm.AlarmType });
                var newEvent = events.Single();
                Assert.Equal(new object[] { 9, "Door opened", 3, 4, "", "" },
                    new object[] { newEvent.EventType, newEvent.Message, newEvent.UnitNumber, newEvent.IoNumber, newEvent.UnitName, newEvent.Position });

                // Disconnecting must not hang on the open duplex session: it has to return within
                // 10 seconds.
                var watch = Stopwatch.StartNew();
                provider.Proxy.Disconnect();
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10));
            }
        }

        [Fact]
        public void TheIdleLogoutExtraEventMarksTheProviderAutomaticallyLoggedOut()
        {
            using (var service = new TestService((operation, request) => Reply(operation, request, op =>
            {
                switch (op)
                {
                    case "GetToken": return new TokenResponse { AccessToken = "t" };
                    case "Logon": return new LogonResponse();
                    case "SubscribeToEvents":
                        // The first extra event is an input status change and the second the idle
                        // timeout. The handler records IsAutoLoggedOut as each one arrives, so the
                        // flag must be false after the first and true after the second.
                        TestService.Callback.ExtraEventRaised((int)Types.EventType.EVENTEX_TYPE_INPUTEX_STATUS, "1,2");
                        TestService.Callback.ExtraEventRaised((int)Types.EventType.EVENTEX_TYPE_MAX_IDLE_TIMEOUT, "");
                        return new DefaultResponse();
                    default: return new DefaultResponse();
                }
            })))
            {
                var provider = NewProvider();
                var flags = new List<bool>();
                var pushed = new CountdownEvent(2);
                provider.ExtraEventAdded += (s, e) => { flags.Add(provider.IsAutoLoggedOut); pushed.Signal(); };

                provider.Connect(service.Address, null);
                provider.Logon(new RcardSystemModel(), 1, "operator", "secret");

                Assert.True(pushed.Wait(TimeSpan.FromSeconds(20)));
                Assert.Equal(new[] { false, true }, flags);
            }
        }

        [Fact]
        public void AFailedLogonThrowsTheServicesMessageAndAnotherServiceVersionIsRefused()
        {
            // The handler reads this each time it answers, so changing it between calls changes
            // the version the next LogonResponse carries.
            var version = "0.0.0.0";
            using (var service = new TestService((operation, request) => Reply(operation, request, op =>
                op == "GetToken" ? new TokenResponse { AccessToken = "t" }
                : (object)new LogonResponse { MessageResponse = MessageResponseType.Error, Message = "Logon refused 0xA0041046", Version = version })))
            {
                var provider = NewProvider();
                provider.Connect(service.Address, null);
                var refused = Assert.Throws<ApplicationException>(() => provider.Logon(new RcardSystemModel(), 0, "u", "p"));
                Assert.Equal("Logon refused 0xA0041046", refused.Message);
                // A refused logon leaves the provider logged off.
                Assert.False(provider.IsLoggedOn);

                version = "99.0.0.0";
                var mismatch = Assert.Throws<ApplicationException>(() => provider.Logon(new RcardSystemModel(), 0, "u", "p"));
                Assert.False((bool)mismatch.Data["clientIsNewer"]);
                Assert.Equal(new Version(99, 0, 0, 0), mismatch.Data["serviceVersion"]);
            }
        }

        [Fact]
        public void ConnectingWhereNoServiceListensThrows()
        {
            // Port 1 on the loopback has no listener, so Connect throws.
            Assert.ThrowsAny<Exception>(() => NewProvider().Connect(ProxyFactory.CreateEndPointAddress("127.0.0.1", 1), null));
        }
    }
}
