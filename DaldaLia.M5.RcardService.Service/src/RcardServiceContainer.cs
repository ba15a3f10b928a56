/*
 * Builds the single Unity container behind the service and exposes only resolving and releasing
 * through IRcardServiceContainer. The constructor registers types in four groups: shared
 * infrastructure, data access, business facades and the service itself. It then does costly
 * start-up work at once so that the first client call does not pay for it. Registrations made with
 * ContainerControlledLifetimeManager give one shared instance per container. All other
 * registrations give a new instance on each resolve, so every resolved RcardService gets its own
 * DAOs and facades.
 */
using ApplicationConfiguration;
using RaEntityFrameDataAccess;
using Unity;
using Unity.Lifetime;
using DaldaLia.M5.BusinessLogic;
using DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.RaServerDataAccess;
using DaldaLia.M5.RaServerDataAccess.Rcard5000;
using DaldaLia.M5.RaServerDataAccess.Storage;
using DaldaLia.M5.UsageCounter;
using DaldaLia.M5.UsageCounterContract;

namespace DaldaLia.M5.RcardService.Service
{
    internal class RcardServiceContainer : IRcardServiceContainer
    {
        private readonly IUnityContainer _container;

        public RcardServiceContainer()
        {
            _container = new UnityContainer();

            // Unity resolves lazily, so the order of registration does not matter, but all four
            // groups must be in place before PreloadHeavyComponents resolves anything.
            RegisterCommonTypes(_container);
            RegisterDataAccessTypes(_container);
            RegisterBusinessLogicTypes(_container);
            RegisterServiceTypes(_container);

            PreloadHeavyComponents(_container);
        }

        /// <summary>
        /// Disposes the instance if it implements IDisposable and otherwise does nothing. A null
        /// instance is passed over by the null-conditional call.
        /// </summary>
        public void Release(object instance)
        {
            (instance as System.IDisposable)?.Dispose();
        }

        public T Resolve<T>()
        {
            // Throws if T, or anything T depends on, cannot be built from the registrations made
            // in the constructor.
            return _container.Resolve<T>();
        }

        private static void RegisterCommonTypes(IUnityContainer container)
        {
            // These four are singletons for the container's lifetime, so every service instance
            // shares the same logger, language service, configuration and usage counter.
            container.RegisterType<ILogger, Log4NetLogger>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILanguageService, LanguageService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IApplicationConfiguration, ApplicationConfiguration.ApplicationConfiguration>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUsageCounter, UsageCounterToIniFile>(new ContainerControlledLifetimeManager());
        }

        private static void RegisterDataAccessTypes(IUnityContainer container)
        {
            // With no lifetime manager, Unity's default is transient, so each resolve builds a new
            // instance of these DAOs.
            container.RegisterType<IRepository, Repository>();
            container.RegisterType<IRcardSystemDao, RcardSystemDao>();
            container.RegisterType<IVideoSystemDao, VideoSystemDao>();
            container.RegisterType<IAlarmSystemDao, AlarmSystemDao>();
            container.RegisterType<ICentralUnitConnectionDao, CentralUnitConnectionDao>();
            container.RegisterType<IDomainDao, DomainDao>();
            container.RegisterType<IUnitDao, UnitDao>();
            container.RegisterType<ICentralUnitDao, CentralUnitDao>();
            container.RegisterType<ITerminalBusUnitDao, TerminalBusUnitDao>();
            container.RegisterType<IAlarmAreaDao, AlarmAreaDao>();
            container.RegisterType<IAlarmRefDao, AlarmRefDao>();
            container.RegisterType<IAttendanceAreaDao, AttendanceAreaDao>();
            container.RegisterType<IDrawingAlarmAreaDao, DrawingAlarmAreaDao>();
            container.RegisterType<IDrawingAlarmSectionDao, DrawingAlarmSectionDao>();
            container.RegisterType<IDrawingAttendanceAreaDao, DrawingAttendanceAreaDao>();
            container.RegisterType<IDrawingCameraDao, DrawingCameraDao>();
            container.RegisterType<IDrawingDoorDao, DrawingDoorDao>();
            container.RegisterType<IDrawingLinkDrawingDao, DrawingLinkDrawingDao>();
            container.RegisterType<IDrawingDao, DrawingDao>();
            container.RegisterType<IDrawingItemIconDao, DrawingItemIconDao>();
            container.RegisterType<IDrawingUnitRelationDao, DrawingUnitRelationDao>();
            container.RegisterType<IDrawingConvertedGraphicDao, DrawingConvertedGraphicDao>();
            container.RegisterType<IDrawingConvertedGraphicRelationDao, DrawingConvertedGraphicRelationDao>();
            container.RegisterType<IDrawingConvertedDao, DrawingConvertedDao>();
            container.RegisterType<IDrawingConvertedUnitRelationDao, DrawingConvertedUnitRelationDao>();
            container.RegisterType<IRcard5000, Rcard5000>();
            container.RegisterType<IOfflineUnitDao, OfflineUnitDao>();
            container.RegisterType<IAdminBinDao, AdminBinDao>();
            // DefaultDao is registered against itself as a concrete type, so consumers depend on
            // the class directly.
            container.RegisterType<DefaultDao, DefaultDao>();
            container.RegisterType<IElsWebAdminDao, ElsWebAdminDao>();
            container.RegisterType<IGeneralDao, GeneralDao>();
        }

        private static void RegisterBusinessLogicTypes(IUnityContainer container)
        {
            // Transient like the DAOs: each facade is built fresh, together with its DAO
            // dependencies, for each service instance.
            container.RegisterType<IDrawingFacade, DrawingFacade>();
            container.RegisterType<IAlarmFacade, AlarmFacade>();
            container.RegisterType<IAttendanceAreaFacade, AttendanceAreaFacade>();
            container.RegisterType<IObjectRelationFacade, ObjectRelationFacade>();
            container.RegisterType<IDomainChildRelationFacade, DomainChildRelationFacade>();
            container.RegisterType<IAlarmSystemChildRelationFacade, AlarmSystemChildRelationFacade>();
            container.RegisterType<IAlarmAreaChildRelationFacade, AlarmAreaChildRelationFacade>();
            container.RegisterType<IDrawingToRTouch50Converter, DrawingToRTouch50Converter>();
        }

        private static void RegisterServiceTypes(IUnityContainer container)
        {
            // Transient, so every GetInstance from RcardInstanceProvider yields a new RcardService
            // that Release may then dispose.
            container.RegisterType<IRcardService, RcardService>();
        }

        private static void PreloadHeavyComponents(IUnityContainer container)
        {
            // The mapping setup runs once, as part of building the container.
            ServiceDtoMapper.ConfigureAutoMapper();
            // The usage counter (DaldaLia.M5.BusinessLogic's facades) writes to the settings of the application named here.
            container.Resolve<IApplicationConfiguration>().SetApplicationDetails("R-CARD M5", typeof(RcardService).Assembly.GetName().Name, typeof(RcardService).Assembly.GetName().Version);
            // Resolving the logger here creates its singleton during start-up instead of on the
            // first request.
            container.Resolve<ILogger>();
        }
    }
}
