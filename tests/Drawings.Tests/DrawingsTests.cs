/*
 * Loads the Drawings program's bootstrapper type by name, creates it through its non-public
 * constructor and fills its private logger and language fields with mocks. Call invokes private
 * methods by reflection and unwraps TargetInvocationException. Parse builds an argument list and
 * returns ParseCommandLineArguments' bool result. The last test sets the base class's container
 * and catalog itself before running ConfigureContainer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.Proxy;
using Microsoft.Practices.Prism.Modularity;
using Moq;
using Unity;
using Xunit;

namespace Drawings.Tests
{
    /// <summary>
    /// The Drawings program's start (DaldaLia.M5.Drawings) without WPF: its bootstrapper is made without running Prism, and its
    /// methods that need no window are called as Run calls them.
    /// </summary>
    public class DrawingsTests
    {
        /// <summary>
        /// Passing true makes GetType throw when the assembly or type cannot be found, instead of
        /// returning null.
        /// </summary>
        private static readonly Type BootstrapperType = Type.GetType("DaldaLia.M5.Drawings.Bootstrapper, DaldaLia.M5.Drawings", true);

        private readonly object _bootstrapper = Activator.CreateInstance(BootstrapperType, true);
        private readonly Mock<ILanguageService> _languageService = new Mock<ILanguageService>();

        public DrawingsTests()
        {
            Set(BootstrapperType, "_logger", new Mock<ILogger>().Object);
            Set(BootstrapperType, "_language", _languageService.Object);
            _languageService.Setup(l => l.SupportedLanguages).Returns(new ReadOnlyCollection<LanguageInfo>(new List<LanguageInfo>
            {
                new LanguageInfo { Language = Language.Swedish, Name = "Swedish" },
                new LanguageInfo { Language = Language.English, Name = "English" },
            }));
        }

        private void Set(Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_bootstrapper, value);
        }

        private object Call(string method, params object[] args)
        {
            try
            {
                return BootstrapperType.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_bootstrapper, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the method's own exception so assertions see it rather than the
                // reflection wrapper.
                throw e.InnerException;
            }
        }

        private bool Parse(IDictionary properties, params string[] arguments)
        {
            // Puts an executable path first, as Environment.GetCommandLineArgs does, ahead of the
            // options.
            return (bool)Call("ParseCommandLineArguments", new[] { @"C:\Drawings\DaldaLia.M5.Drawings.exe" }.Concat(arguments).ToList(), properties);
        }

        [Fact]
        public void TheCommandLineGivesTheSilentLogonItsAddressGuidAndIdentityAndSetsTheLanguage()
        {
            var properties = new Hashtable();

            // From "-Lrcard-host;5f1c9a;ignored", only the first two parts are stored. "-n
            // operator " is trimmed to "operator", and "-senglish" selects English.
            Assert.True(Parse(properties, "-Lrcard-host;5f1c9a;ignored", "-n  operator ", "-senglish"));

            Assert.Equal("rcard-host", properties["AutoLogonServiceAddress"]);
            Assert.Equal("5f1c9a", properties["AutoLogonGuid"]);
            Assert.Equal("operator", properties["AutoLogonIdentity"]);
            _languageService.Verify(l => l.SetCurrentLanguage(Language.English));
        }

        [Fact]
        public void AnUnknownArgumentIsReportedWhileTheOthersStillCount()
        {
            var properties = new Hashtable();

            Assert.True(Parse(properties));
            Assert.Empty(properties);

            // -x makes the result false, yet "-lhost;guid" with a lowercase letter is still read;
            // the table keeps values across calls.
            Assert.False(Parse(properties, "-x", "-lhost;guid"));
            Assert.Equal("guid", properties["AutoLogonGuid"]);

            // At least one of a host without ';' and an unknown language is refused, while "-n op"
            // is still stored as "op".
            Assert.False(Parse(properties, "-lhost", "-sKlingon", "-n op"));
            Assert.Equal("op", properties["AutoLogonIdentity"]);
        }

        /// <summary>
        /// The logon (IProvider) and the drawing jobs (IDrawingProvider) must go through the one connected proxy.
        /// </summary>
        [Fact]
        public void TheDrawingProviderUsesTheProxyThatTheLogonConnects()
        {
            var baseType = BootstrapperType.BaseType;
            // Sets the base class's Container and ModuleCatalog through their auto-property
            // backing fields, giving ConfigureContainer what Run would have created.
            baseType.GetField("<Container>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_bootstrapper, new UnityContainer());
            baseType.GetField("<ModuleCatalog>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_bootstrapper, new ModuleCatalog());
            Call("ConfigureContainer");
            var container = (IUnityContainer)baseType.GetProperty("Container", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_bootstrapper);

            var provider = (Provider)container.Resolve<IProvider>();
            var drawingProvider = container.Resolve<IDrawingProvider>();

            // The drawing provider's private client must be the very proxy the resolved Provider
            // exposes, and each interface must resolve to the same instance every time.
            Assert.Same(provider.Proxy, typeof(DrawingProvider).GetField("_client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(drawingProvider));
            Assert.Same(provider, container.Resolve<IProvider>());
            Assert.Same(drawingProvider, container.Resolve<IDrawingProvider>());
        }
    }
}
