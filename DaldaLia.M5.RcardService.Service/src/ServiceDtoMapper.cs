/*
 * Converts between business objects and the transfer objects the Rcard service exchanges, using
 * AutoMapper's static Mapper. ConfigureAutoMapper registers every map in one Mapper.Initialize
 * call, with drawing, video and attendance maps added by three helpers on the same configuration.
 * It must run before any conversion method, because all of them except FromDataTransferObject for
 * RcardSystem reach the static Mapper, either directly or through another method here. The
 * conversion methods are thin overloads, ToDataTransferObject(s) and FromDataTransferObject(s),
 * that pass one object or a collection to Mapper.Map with explicit types. Where a base map
 * declares Include, a call typed on the base class produces the derived type that matches each
 * item's runtime type.
 */
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using AutoMapper;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using SystemResources;
using BusinessObject = DaldaLia.M5.BusinessObjects.BusinessObject;
using Domain = DaldaLia.M5.BusinessObjects.Domain;
using RcardSystem = DaldaLia.M5.BusinessObjects.RcardSystem;
using TransferObject = DaldaLia.M5.RcardService.DataTransferObjects.TransferObject;
using UnitLite = DaldaLia.M5.BusinessObjects.UnitLite;
using Unit = DaldaLia.M5.BusinessObjects.Unit;
using System;
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.Video;

namespace DaldaLia.M5.RcardService.Service
{
    /// <summary>
    /// Every member is static and the class keeps no fields of its own. The only state it relies on
    /// is the global AutoMapper configuration that ConfigureAutoMapper installs, so each conversion
    /// depends on that single earlier call.
    /// </summary>
    public class ServiceDtoMapper
    {
        /// <summary>
        /// Mapper konfigurieren.
        /// </summary>
        public static void ConfigureAutoMapper()
        {
            // AutoMapper 8 takes every map in one static configuration.
            Mapper.Initialize(cfg =>
            {
            // The helpers add their maps to the same cfg. Their pairs are therefore part of the
            // one configuration, can be named in the Include lists below, and fall under the
            // validity check at the end.
            ConfigureDrawingItemsMapping(cfg);
            ConfigureVideoSystemMapping(cfg);
            ConfigureAttendanceAreaMapping(cfg);

            // Include makes the base pair dispatch on runtime type: an AlarmSystem passed as a
            // BusinessObject comes out as an AlarmSystemTransferObject.
            // ToDataTransferObjects(IEnumerable<BusinessObject>) depends on this. Each included
            // pair also needs its own CreateMap, and each has one elsewhere in this configuration.
            cfg.CreateMap<BusinessObject, TransferObject>()
                .Include<AttendanceArea, AttendanceAreaTransferObject>()
                .Include<AlarmSystem, AlarmSystemTransferObject>()
                .Include<AlarmArea, AlarmAreaTransferObject>()
                .Include<AlarmSection, AlarmSectionTransferObject>()
                .Include<CentralUnit, CentralUnitTransferObject>()
                .Include<Drawing, DrawingTransferObject>()
                .Include<DrawingUnitRelation, DrawingUnitRelationTransferObject>();

            // This is the reverse dispatch. A transfer object mapped to the BusinessObject
            // destination becomes the business type paired with its runtime type, for example
            // DrawingTransferObject becomes Drawing.
            cfg.CreateMap<TransferObject, BusinessObject>()
                .Include<AttendanceAreaTransferObject, AttendanceArea>()
                .Include<AlarmSystemTransferObject, AlarmSystem>()
                .Include<AlarmAreaTransferObject, AlarmArea>()
                .Include<AlarmSectionTransferObject, AlarmSection>()
                .Include<CentralUnitTransferObject, CentralUnit>()
                .Include<DrawingTransferObject, Drawing>()
                .Include<DrawingUnitRelationTransferObject, DrawingUnitRelation>();

            // The outgoing map is used by ToDataTransferObject. The incoming map is registered,
            // but FromDataTransferObject for RcardSystem builds its result by hand without calling
            // it.
            cfg.CreateMap<RcardSystem, RcardSystemTransferObject>();
            cfg.CreateMap<RcardSystemTransferObject, RcardSystem>();

            cfg.CreateMap<UnitLite, UnitLiteTransferObject>();
            cfg.CreateMap<UnitLiteTransferObject, UnitLite>();

            // No member rules are given here, so the lite object is filled by name matching from a
            // full Unit. ToDataLiteTransferObjects uses this map.
            cfg.CreateMap<Unit, UnitLiteTransferObject>();

            // Going from the lite object to a full Unit, these ten members are not filled. Ignore
            // keeps AutoMapper from writing them and from reporting them in
            // AssertConfigurationIsValid, so on a newly created Unit they keep whatever the Unit
            // itself initialises.
            cfg.CreateMap<UnitLiteTransferObject, Unit>()
                .ForMember(x => x.CentralUnitConnectionId, opt => opt.Ignore())
                .ForMember(x => x.BusType, opt => opt.Ignore())
                .ForMember(x => x.Version, opt => opt.Ignore())
                .ForMember(x => x.State, opt => opt.Ignore())
                .ForMember(x => x.LastEvent, opt => opt.Ignore())
                .ForMember(x => x.DomainId, opt => opt.Ignore())
                .ForMember(x => x.ParentUnitId, opt => opt.Ignore())
                .ForMember(x => x.Address, opt => opt.Ignore())
                .ForMember(x => x.NumberOfInputs, opt => opt.Ignore())
                .ForMember(x => x.NumberOfOutputs, opt => opt.Ignore());


            // Both IsAccessLevelSecurity and AccessLevel are left unset on the transfer object.
            // The map from BoolWithAccessLevelProperty below ignores only IsAccessLevelSecurity,
            // so AccessLevel is taken by name there.
            cfg.CreateMap<BoolProperty, BoolPropertyTransferObject>()
                .ForMember(x => x.IsAccessLevelSecurity, opt => opt.Ignore())
                .ForMember(x => x.AccessLevel, opt => opt.Ignore());
            cfg.CreateMap<AngleProperty, AnglePropertyTransferObject>();
            // Two business property types share the destination BoolPropertyTransferObject. Which
            // rules apply is decided by the source type given to Map.
            cfg.CreateMap<BoolWithAccessLevelProperty, BoolPropertyTransferObject>()
                .ForMember(x => x.IsAccessLevelSecurity, opt => opt.Ignore());
            // IsAccessLevelSecurity stays unset on this transfer object as well; all other members
            // match by name.
            cfg.CreateMap<BoolWithTimeSpanProperty, BoolWithTimeSpanPropertyTransferObject>()
                .ForMember(x => x.IsAccessLevelSecurity, opt => opt.Ignore());
            // The casts from double to int truncate toward zero, so (3.9, -2.5) becomes (3, -2).
            cfg.CreateMap<System.Windows.Point, System.Drawing.Point>()
                .ForMember(dest => dest.X, opt => opt.MapFrom(src => (int)src.X))
                .ForMember(dest => dest.Y, opt => opt.MapFrom(src => (int)src.Y));
            // The reverse widens int to double exactly. A round trip of (3.9, -2.5) therefore ends
            // as (3.0, -2.0), because the fraction is lost on the way out.
            cfg.CreateMap<System.Drawing.Point, System.Windows.Point>()
                .ForMember(dest => dest.X, opt => opt.MapFrom(src => (double)src.X))
                .ForMember(dest => dest.Y, opt => opt.MapFrom(src => (double)src.Y));




            // Going back needs no Ignore, because the members ignored above now sit on the source
            // side. The one BoolPropertyTransferObject type maps to either BoolProperty or
            // BoolWithAccessLevelProperty, and the destination type named at the call decides
            // which.
            cfg.CreateMap<BoolPropertyTransferObject, BoolProperty>();
            cfg.CreateMap<AnglePropertyTransferObject, AngleProperty>();
            cfg.CreateMap<BoolPropertyTransferObject, BoolWithAccessLevelProperty>();
            cfg.CreateMap<BoolWithTimeSpanPropertyTransferObject, BoolWithTimeSpanProperty>();

            //Alarm area
            cfg.CreateMap<AlarmAreaTransferObject, AlarmArea>();
            // AlarmArea is also named in both Include lists above, so this pair serves direct
            // calls and base-typed dispatch alike.
            cfg.CreateMap<AlarmArea, AlarmAreaTransferObject>();

            //Domain
            cfg.CreateMap<DomainTransferObject, Domain>();
            // This map backs the four Domain overloads further down, for single objects, arrays
            // and lists.
            cfg.CreateMap<Domain, DomainTransferObject>();

            // AlarmSystem
            cfg.CreateMap<AlarmSystemTransferObject, AlarmSystem>();
            cfg.CreateMap<AlarmSystem, AlarmSystemTransferObject>();

            //CentralUnitConnection
            cfg.CreateMap<CentralUnitConnectionTransferObject, CentralUnitConnection>();
            // The CentralUnitConnection overloads below use this pair for both single objects and
            // List/array conversions.
            cfg.CreateMap<CentralUnitConnection, CentralUnitConnectionTransferObject>();

            //AttendanceArea
            cfg.CreateMap<AttendanceArea, AttendanceAreaTransferObject>();
            cfg.CreateMap<AttendanceAreaTransferObject, AttendanceArea>();

            //CentralUnit
            cfg.CreateMap<CentralUnit, CentralUnitTransferObject>();
            cfg.CreateMap<CentralUnitTransferObject, CentralUnit>();

            //Unit
            cfg.CreateMap<Unit, UnitTransferObject>();
            // This full Unit map is separate from the lite maps above. Whether a Unit becomes a
            // UnitTransferObject or a UnitLiteTransferObject depends only on the destination type
            // named at the call.
            cfg.CreateMap<UnitTransferObject, Unit>();

            //TerminalBusUnit
            cfg.CreateMap<TerminalBusUnit, TerminalBusUnitTransferObject>();
            // TerminalBusUnit gets its own pair; its overloads below always name TerminalBusUnit
            // types explicitly.
            cfg.CreateMap<TerminalBusUnitTransferObject, TerminalBusUnit>();

            //AlarmSection
            cfg.CreateMap<AlarmSection, AlarmSectionTransferObject>();
            cfg.CreateMap<AlarmSectionTransferObject, AlarmSection>();

            //AlarmSectionCompositeId
            cfg.CreateMap<AlarmSectionCompositeId, AlarmSectionCompositeIdTransferObject>();
            // Because AutoMapper has a pair for this type, it can convert a member of this type
            // wherever it appears inside another mapped object.
            cfg.CreateMap<AlarmSectionCompositeIdTransferObject, AlarmSectionCompositeId>();

            //DrawingUnitRelation
            cfg.CreateMap<DrawingUnitRelation, DrawingUnitRelationTransferObject>();
            cfg.CreateMap<DrawingUnitRelationTransferObject, DrawingUnitRelation>();

            //ChildRelation
            cfg.CreateMap<ChildRelationTransferObject, ChildRelation>();
            cfg.CreateMap<ChildRelation, ChildRelationTransferObject>();

            //SecurityPermission
            cfg.CreateMap<SecurityPermissionTransferObject, SecurityPermission>();
            // ChangedTimeStamp on the outgoing transfer object is never filled and keeps its
            // default. The incoming map above has no such rule.
            cfg.CreateMap<SecurityPermission, SecurityPermissionTransferObject>()
                .ForMember(dest => dest.ChangedTimeStamp, opt => opt.Ignore());


            // Offline Units Mapping
            cfg.CreateMap<OfflineUnitTransferObject, OfflineUnit>()
                .ForMember(o => o.Address, opt => opt.MapFrom(src => int.Parse(src.Address)))
                .ForMember(o => o.DomainId, opt => opt.MapFrom(src => int.Parse(src.DomainId)));

            // The transfer object carries Address and DomainId as strings. Coming in, int.Parse
            // turns "42" into 42. It throws FormatException for "4a", ArgumentNullException for
            // null and OverflowException beyond the Int32 range, and any of these makes the whole
            // Map call fail. Going out, ToString turns 42 back into "42".
            cfg.CreateMap<OfflineUnit, OfflineUnitTransferObject>()
                .ForMember(o => o.Address, opt => opt.MapFrom(src => src.Address.ToString()))
                .ForMember(o => o.DomainId, opt => opt.MapFrom(src => src.DomainId.ToString()));

            //AdminItems
            cfg.CreateMap<AdminItemTransferObject, AdminItem>();
            // AdminItem and the pairs that follow are plain name-matched maps in both directions.
            // Each one backs a group of To/From overloads further down.
            cfg.CreateMap<AdminItem, AdminItemTransferObject>();

            //EventParts
            cfg.CreateMap<EventParts, EventPartsTransferObject>();
            cfg.CreateMap<EventPartsTransferObject, EventParts>();

            //Users
            cfg.CreateMap<Users, UsersTransferObject>();
            cfg.CreateMap<UsersTransferObject, Users>();

            //Cards
            cfg.CreateMap<Cards, CardsTransferObject>();
            cfg.CreateMap<CardsTransferObject, Cards>();

            //Department 
            cfg.CreateMap<Department, DepartmentTransferObject>();
            cfg.CreateMap<DepartmentTransferObject, Department>();

            //UserGroup
            cfg.CreateMap<UserGroup, UserGroupTransferObject>();
            cfg.CreateMap<UserGroupTransferObject, UserGroup>();

            // EventWindow
            cfg.CreateMap<EventWindow, EventWindowTransferObject>();
            cfg.CreateMap<EventWindowTransferObject, EventWindow>();

            // DisconnectedSectionInfo
            cfg.CreateMap<DisconnectedSectionInfo, DisconnectedSectionInfoTransferObject>();
            cfg.CreateMap<DisconnectedSectionInfoTransferObject, DisconnectedSectionInfo>();

            // StateWindow
            cfg.CreateMap<StateWindow, StateWindowTransferObject>();
            cfg.CreateMap<StateWindowTransferObject, StateWindow>();

            });

            //Alle Mappings müssen hier angegeben werden, damit beim Startup ein AutoMapper.AssertConfigurationIsValid aufgerufen werden kann
            if (Debugger.IsAttached)
            {
                // AssertConfigurationIsValid throws AutoMapperConfigurationException listing each
                // destination member that has neither a source nor an Ignore. It runs only while a
                // debugger is attached; in a normal start no check is made here.
                Mapper.AssertConfigurationIsValid(); //Wichtig bei neuen Items, entsteht sonst Fehler beim Starten vom Service
            }
        }

        /// <summary>
        /// Mapping für Floorplan Elemente
        /// </summary>
        static void ConfigureDrawingItemsMapping(IMapperConfigurationExpression cfg)
        {
            // The Drawing pair is defined here and also named in the BusinessObject Include lists
            // in ConfigureAutoMapper.
            cfg.CreateMap<Drawing, DrawingTransferObject>();
            cfg.CreateMap<DrawingTransferObject, Drawing>();
            cfg.CreateMap<DrawingItemIcon, DrawingItemIconTransferObject>();
            cfg.CreateMap<DrawingItemIconTransferObject, DrawingItemIcon>();

            // X and Y are flattened from LocationOnDrawing. Through Include, each derived map
            // inherits these two rules, so a DrawingDoor also gets X and Y. Mapping a collection
            // typed as DrawingItem yields each element's derived transfer object.
            // DrawingLinkDrawing pairs with DrawingLinkToDrawingTransferObject even though the
            // names differ.
            cfg.CreateMap<DrawingItem, DrawingItemTransferObject>()
                .ForMember(dest => dest.X, opt => opt.MapFrom(src => src.LocationOnDrawing.X))
                .ForMember(dest => dest.Y, opt => opt.MapFrom(src => src.LocationOnDrawing.Y))
                .Include<DrawingAlarmArea, DrawingAlarmAreaTransferObject>()
                .Include<DrawingAlarmSection, DrawingAlarmSectionTransferObject>()
                .Include<DrawingAttendanceArea, DrawingAttendanceAreaTransferObject>()
                .Include<DrawingCamera, DrawingCameraTransferObject>()
                .Include<DrawingDoor, DrawingDoorTransferObject>()
                .Include<DrawingLinkDrawing, DrawingLinkToDrawingTransferObject>();

            // The reverse rebuilds LocationOnDrawing from the two flat values, so X = 10 and Y =
            // 20 give a Point at (10, 20). Derived types inherit this rule through Include, in the
            // same way as the outgoing map.
            cfg.CreateMap<DrawingItemTransferObject, DrawingItem>()
                .ForMember(dest => dest.LocationOnDrawing, opt => opt.MapFrom(src => new Point(src.X, src.Y)))
                .Include<DrawingAlarmAreaTransferObject, DrawingAlarmArea>()
                .Include<DrawingAlarmSectionTransferObject, DrawingAlarmSection>()
                .Include<DrawingAttendanceAreaTransferObject, DrawingAttendanceArea>()
                .Include<DrawingCameraTransferObject, DrawingCamera>()
                .Include<DrawingDoorTransferObject, DrawingDoor>()
                .Include<DrawingLinkToDrawingTransferObject, DrawingLinkDrawing>();

            // The label coordinates are cast to int, which truncates toward zero: 12.7 becomes 12
            // and -0.5 becomes 0.
            cfg.CreateMap<DrawingAlarmArea, DrawingAlarmAreaTransferObject>()
                .ForMember(o => o.LabelX, opt => opt.MapFrom(src => (int)src.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(src => (int)src.LabelY));

            // Coming back, the whole numbers are assigned as they are, so a label at 12.7 returns
            // as 12 after a round trip.
            cfg.CreateMap<DrawingAlarmAreaTransferObject, DrawingAlarmArea>()
                .ForMember(o => o.LabelX, opt => opt.MapFrom(src => src.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(src => src.LabelY));

            // No member rules are given, so the inherited X/Y rules from the DrawingItem map are
            // the only special handling for this pair.
            cfg.CreateMap<DrawingAlarmSection, DrawingAlarmSectionTransferObject>();
            cfg.CreateMap<DrawingAlarmSectionTransferObject, DrawingAlarmSection>();

            // AreaCorners is turned into an array for the transfer object, and the label
            // coordinates are truncated as for alarm areas.
            cfg.CreateMap<DrawingAttendanceArea, DrawingAttendanceAreaTransferObject>()
                .ForMember(dest => dest.AreaCorners, opt => opt.MapFrom(src => src.AreaCorners.ToArray()))
                .ForMember(o => o.LabelX, opt => opt.MapFrom(src => (int)src.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(src => (int)src.LabelY));

            // The array is turned back into a List for the business object, in the same order;
            // labels are copied as whole numbers.
            cfg.CreateMap<DrawingAttendanceAreaTransferObject, DrawingAttendanceArea>()
                .ForMember(dest => dest.AreaCorners, opt => opt.MapFrom(src => src.AreaCorners.ToList()))
                .ForMember(o => o.LabelX, opt => opt.MapFrom(src => src.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(src => src.LabelY));
            

            // Cameras on a drawing get their X and Y only through the inherited DrawingItem rules.
            cfg.CreateMap<DrawingCamera, DrawingCameraTransferObject>();
            cfg.CreateMap<DrawingCameraTransferObject, DrawingCamera>();
            

            // Doors on a drawing are handled the same way: plain name matching plus the inherited
            // X/Y rules.
            cfg.CreateMap<DrawingDoor, DrawingDoorTransferObject>();
            cfg.CreateMap<DrawingDoorTransferObject, DrawingDoor>();

            

            // Label coordinates are truncated in the same way as for alarm areas and attendance
            // areas.
            cfg.CreateMap<DrawingLinkDrawing, DrawingLinkToDrawingTransferObject>()
                .ForMember(o => o.LabelX, opt => opt.MapFrom(src => (int)src.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(src => (int)src.LabelY));

            cfg.CreateMap<DrawingLinkToDrawingTransferObject, DrawingLinkDrawing>()
                .ForMember(o => o.LabelX, opt => opt.MapFrom(src => src.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(src => src.LabelY));

            // These icon property pairs let AutoMapper convert such members wherever they are
            // nested in drawing items or icons.
            cfg.CreateMap<DrawingItemIconProperty, DrawingItemIconPropertyTransferObject>();
            cfg.CreateMap<DrawingItemIconPropertyTransferObject, DrawingItemIconProperty>();
            cfg.CreateMap<DrawingItemIconSizeProperty, DrawingItemIconSizePropertyTransferObject>();
            cfg.CreateMap<DrawingItemIconSizePropertyTransferObject, DrawingItemIconSizeProperty>();
        }

        /// <summary>
        /// Mapping für Videosysteme und Kameras
        /// </summary>
        static void ConfigureVideoSystemMapping(IMapperConfigurationExpression cfg)
        {
            // Video systems and cameras get plain name-matched pairs in both directions, used by
            // the video overloads further down.
            cfg.CreateMap<VideoSystem, VideoSystemTransferObject>();
            cfg.CreateMap<VideoSystemTransferObject, VideoSystem>();

            cfg.CreateMap<Camera, CameraTransferObject>();
            cfg.CreateMap<CameraTransferObject, Camera>();
        }


        /// <summary>
        /// Mapping für Anwesenheitsbereiche
        /// </summary>
        static void ConfigureAttendanceAreaMapping(IMapperConfigurationExpression cfg)
        {
            // The attendance area pair is added here on the shared cfg, so it takes part in the
            // Include lists and the validity check.
            cfg.CreateMap<AttendanceArea, AttendanceAreaTransferObject>();
            cfg.CreateMap<AttendanceAreaTransferObject, AttendanceArea>();
        }

        /// <summary>
        /// A null input returns null rather than an empty list. Otherwise ToList copies the results
        /// into a new list at once, so later changes to the source sequence do not affect it.
        /// </summary>
        public static IList<UserTransferObject> ToDataTransferObjects(IEnumerable<User> users)
        {
            if (users != null)
            {
                // Each element goes through the single-object overload below, one Mapper.Map call
                // per user.
                return users.Select(ToDataTransferObject).ToList();
            }
            return null;
        }

        public static UserTransferObject ToDataTransferObject(User user)
        {
            return Mapper.Map<User, UserTransferObject>(user);
        }

        public static User FromDataTransferObject(UserTransferObject user)
        {
            return Mapper.Map<UserTransferObject, User>(user);
        }



        /// <summary>
        /// The null rule is the same as for users: null in gives null out, and anything else
        /// becomes a list built at once.
        /// </summary>
        public static IList<RcardSystemTransferObject> ToDataTransferObjects(IEnumerable<RcardSystem> rcardSystems)
        {
            if (rcardSystems != null)
            {
                return rcardSystems.Select(ToDataTransferObject).ToList();
            }
            return null;
        }

        public static RcardSystemTransferObject ToDataTransferObject(RcardSystem rcardSystem)
        {
            return Mapper.Map<RcardSystem, RcardSystemTransferObject>(rcardSystem);
        }

        /// <summary>
        /// This builds the result without AutoMapper: only SystemName is copied, and every other
        /// member keeps RcardSystem's defaults. A null argument throws NullReferenceException.
        /// </summary>
        internal static RcardSystem FromDataTransferObject(RcardSystemTransferObject rcardSystem)
        {
            return new RcardSystem { SystemName = rcardSystem.SystemName };
        }

        public static IList<DrawingTransferObject> ToDataTransferObjects(IEnumerable<Drawing> drawings)
        {
            if (drawings != null)
            {
                return drawings.Select(ToDataTransferObject).ToList();
            }
            return null;
        }

        public static DrawingTransferObject ToDataTransferObject(Drawing drawing)
        {
            return Mapper.Map<Drawing, DrawingTransferObject>(drawing);
        }

        internal static Drawing FromDataTransferObject(DrawingTransferObject drawing)
        {
            return Mapper.Map<DrawingTransferObject, Drawing>(drawing);
        }

        /// <summary>
        /// The array is mapped element by element, and Include picks each element's business type
        /// from its runtime type; a DrawingDoorTransferObject becomes a DrawingDoor.
        /// </summary>
        internal static List<DrawingItem> FromDataTransferObjects(DrawingItemTransferObject[] drawingItems)
        {
            return Mapper.Map<DrawingItemTransferObject[], List<DrawingItem>>(drawingItems);
        }

        internal static DrawingItem FromDataTransferObject(DrawingItemTransferObject drawingItem)
        {
            return Mapper.Map<DrawingItemTransferObject, DrawingItem>(drawingItem);
        }

        /// <summary>
        /// The result array holds derived transfer objects, chosen per element by runtime type
        /// through the DrawingItem Include list.
        /// </summary>
        internal static DrawingItemTransferObject[] ToDataTransferObjects(IEnumerable<DrawingItem> drawingItems)
        {
            return Mapper.Map<IEnumerable<DrawingItem>, DrawingItemTransferObject[]>(drawingItems);
        }

        internal static DrawingItemTransferObject ToDataTransferObject(DrawingItem drawingItem)
        {
            return Mapper.Map<DrawingItem,DrawingItemTransferObject>(drawingItem);
        }

        /// <summary>
        /// Icons have no Include list, so every element maps through the one DrawingItemIcon pair.
        /// </summary>
        internal static List<DrawingItemIcon> FromDataTransferObjects(DrawingItemIconTransferObject[] drawingItemIcons)
        {
            return Mapper.Map<DrawingItemIconTransferObject[], List<DrawingItemIcon>>(drawingItemIcons);
        }

        internal static DrawingItemIcon FromDataTransferObject(DrawingItemIconTransferObject drawingItemIcon)
        {
            return Mapper.Map<DrawingItemIconTransferObject, DrawingItemIcon>(drawingItemIcon);
        }

        internal static DrawingItemIconTransferObject[] ToDataTransferObjects(List<DrawingItemIcon> drawingItemIcons)
        {
            return Mapper.Map<List<DrawingItemIcon>, DrawingItemIconTransferObject[]>(drawingItemIcons);
        }

        internal static DrawingItemIconTransferObject ToDataTransferObject(DrawingItemIcon drawingItemIcon)
        {
            return Mapper.Map<DrawingItemIcon, DrawingItemIconTransferObject>(drawingItemIcon);
        }



        /// <summary>
        /// The Domain overloads name both types explicitly, so the Domain map is used even when the
        /// sequence is typed on a base class.
        /// </summary>
        public static DomainTransferObject[] ToDataTransferObjects(IEnumerable<Domain> domains)
        {
            return Mapper.Map<IEnumerable<Domain>, DomainTransferObject[]>(domains);
        }

        public static DomainTransferObject ToDataTransferObject(Domain domain)
        {
            return Mapper.Map<Domain, DomainTransferObject>(domain);
        }

        public static Domain FromDataTransferObject(DomainTransferObject domain)
        {
            return Mapper.Map<DomainTransferObject, Domain>(domain);
        }

        /// <summary>
        /// Despite the singular name, this overload takes an array and returns a
        /// List&lt;Domain&gt;.
        /// </summary>
        public static List<Domain> FromDataTransferObject(DomainTransferObject[] domains)
        {
            return Mapper.Map<DomainTransferObject[], List<Domain>>(domains);
        }


        // AlarmSystem
        public static AlarmSystemTransferObject[] ToDataTransferObjects(IEnumerable<AlarmSystem> alarmSystems)
        {
            return Mapper.Map<IEnumerable<AlarmSystem>, AlarmSystemTransferObject[]>(alarmSystems);
        }

        public static AlarmSystemTransferObject ToDataTransferObject(AlarmSystem alarmSystem)
        {
            return Mapper.Map<AlarmSystem, AlarmSystemTransferObject>(alarmSystem);
        }

        /// <summary>
        /// Each element goes through the parsing and ToString rules of the OfflineUnit maps.
        /// </summary>
        public static OfflineUnitTransferObject[] ToDataTransferObjects(IEnumerable<OfflineUnit> offlineUnits)
        {
            return Mapper.Map<IEnumerable<OfflineUnit>, OfflineUnitTransferObject[]>(offlineUnits);
        }

        public static OfflineUnitTransferObject ToDataTransferObject(OfflineUnit offlineUnit)
        {
            return Mapper.Map<OfflineUnit, OfflineUnitTransferObject>(offlineUnit);
        }

        /// <summary>
        /// This generic overload calls Mapper.Map&lt;TDestination&gt;(object), which takes the
        /// source type from obj's runtime type. The constraint limits only the destination.
        /// </summary>
        public static TDestination ToDataTransferObject<TDestination>(Object obj)
            where TDestination : TransferObject
        {
            return Mapper.Map<TDestination>(obj);
        }

        /// <summary>
        /// Casting to Object selects the overload whose source type is found at run time.
        /// TDestination has no constraint, so it is normally a collection type.
        /// </summary>
        public static TDestination ToDataTransferObjects<TDestination>(List<Object> obj)
        {
            return Mapper.Map<TDestination>((Object)obj);
        }

        /// <summary>
        /// As with the outgoing generic version, the source map is chosen from obj's runtime type,
        /// and the destination must derive from BusinessObject.
        /// </summary>
        public static TDestination FromDataTransferObject<TDestination>(Object obj)
            where TDestination : BusinessObject
        {
            return Mapper.Map<TDestination>(obj);
        }

        /// <summary>
        /// The element maps come from the runtime type of the array. TDestination is therefore a
        /// collection type, such as List&lt;AdminItem&gt; for an array of AdminItemTransferObject.
        /// </summary>
        public static TDestination FromDataTransferObjects<TDestination>(Object[] obj)
        {
            return Mapper.Map<TDestination>((Object)obj);
        }

        /// <summary>
        /// Every element is mapped through the BusinessObject base pair, so its Include list
        /// decides each element's transfer type by runtime type.
        /// </summary>
        internal static TransferObject[] ToDataTransferObjects(IEnumerable<BusinessObject> businessObjects)
        {
            return Mapper.Map<IEnumerable<BusinessObject>, TransferObject[]>(businessObjects);
        }

        //Event Window
        public static EventWindowTransferObject[] ToDataTransferObjects(IEnumerable<EventWindow> evws)
        {
            // Event windows and the disconnected-section overload below are outgoing only here;
            // their reverse maps are reached through Mapper directly.
            return Mapper.Map<IEnumerable<EventWindow>, EventWindowTransferObject[]>(evws);
        }

        public static DisconnectedSectionInfoTransferObject[] ToDataTransferObjects(IEnumerable<DisconnectedSectionInfo> sections)
        {
            return Mapper.Map<IEnumerable<DisconnectedSectionInfo>, DisconnectedSectionInfoTransferObject[]>(sections);
        }

        // AlarmArea
        public static AlarmAreaTransferObject[] ToDataTransferObjects(IEnumerable<AlarmArea> alarmAreas)
        {
            return Mapper.Map<IEnumerable<AlarmArea>, AlarmAreaTransferObject[]>(alarmAreas);
        }

        /// <summary>
        /// A null argument returns null before any member is read.
        /// </summary>
        public static AlarmAreaTransferObject ToDataTransferObject(AlarmArea alarmArea)
        {
            if (alarmArea == null)
                return null;

            // Both locals are never used afterwards. The reads happen before Map, as the note on
            // the next line explains, so keep them ahead of the Map call.
            var testname = alarmArea.Name;
            var x = alarmArea.ChangedTimeStamp;    // Wird benötigt sonst führt Mapper.Map zu < 1 sec alarmSystem.ChangedTimeStamp; Fehler

            return Mapper.Map<AlarmArea, AlarmAreaTransferObject>(alarmArea);
        }

        public static AlarmArea FromDataTransferObject(AlarmAreaTransferObject alarmArea)
        {
            return Mapper.Map<AlarmAreaTransferObject, AlarmArea>(alarmArea);
        }
        /// <summary>
        /// Units map with the full UnitTransferObject map, not the lite one.
        /// </summary>
        public static UnitTransferObject[] ToDataTransferObjects(IEnumerable<Unit> units)
        {
            return Mapper.Map<IEnumerable<Unit>, UnitTransferObject[]>(units);
        }

        public static UnitTransferObject ToDataTransferObject(Unit unit)
        {
            return Mapper.Map<Unit, UnitTransferObject>(unit);
        }

        public static Unit FromDataTransferObject(UnitTransferObject unit)
        {
            return Mapper.Map<UnitTransferObject, Unit>(unit);
        }



        public static AdminItem FromDataTransferObject(AdminItemTransferObject aito)
        {
            return Mapper.Map<AdminItemTransferObject, AdminItem>(aito);
        }

        public static IEnumerable<AdminItem> FromDataTransferObjects(AdminItemTransferObject[] aito)
        {
            // The IEnumerable result is built completely during Map, not as a deferred query. The
            // Users, Cards, EventParts, UserGroup and Department overloads below work the same
            // way.
            return Mapper.Map<AdminItemTransferObject[], IEnumerable<AdminItem>>(aito);
        }

        public static AdminItemTransferObject ToDataTransferObject(AdminItem ai)
        {
            return Mapper.Map<AdminItem, AdminItemTransferObject>(ai);
        }

        public static AdminItemTransferObject[] ToDataTransferObjects(IEnumerable<AdminItem> ai)
        {
            return Mapper.Map<IEnumerable<AdminItem>, AdminItemTransferObject[]>(ai);
        }


        public static Users FromDataTransferObject(UsersTransferObject users)
        {
            return Mapper.Map<UsersTransferObject, Users>(users);
        }

        /// <summary>
        /// Users map by name only; the destination interface type is filled in full during the Map
        /// call.
        /// </summary>
        public static IEnumerable<Users> FromDataTransferObjects(UsersTransferObject[] users)
        {
            return Mapper.Map<UsersTransferObject[], IEnumerable<Users>>(users);
        }

        public static UsersTransferObject ToDataTransferObject(Users users)
        {
            return Mapper.Map<Users, UsersTransferObject>(users);
        }


        public static UsersTransferObject[] ToDataTransferObjects(IEnumerable<Users> users)
        {
            return Mapper.Map<IEnumerable<Users>, UsersTransferObject[]>(users);
        }

        public static Cards FromDataTransferObject(CardsTransferObject cards)
        {
            return Mapper.Map<CardsTransferObject, Cards>(cards);
        }

        /// <summary>
        /// The Cards overloads mirror the Users ones in both directions, for single objects and
        /// arrays.
        /// </summary>
        public static IEnumerable<Cards> FromDataTransferObjects(CardsTransferObject[] cards)
        {
            return Mapper.Map<CardsTransferObject[], IEnumerable<Cards>>(cards);
        }

        public static CardsTransferObject ToDataTransferObject(Cards cards)
        {
            return Mapper.Map<Cards, CardsTransferObject>(cards);
        }


        public static CardsTransferObject[] ToDataTransferObjects(IEnumerable<Cards> cards)
        {
            return Mapper.Map<IEnumerable<Cards>, CardsTransferObject[]>(cards);
        }

        public static EventParts FromDataTransferObject(EventPartsTransferObject epto)
        {
            return Mapper.Map<EventPartsTransferObject, EventParts>(epto);
        }

        /// <summary>
        /// The EventParts overloads follow the same pattern as AdminItem.
        /// </summary>
        public static IEnumerable<EventParts> FromDataTransferObjects(EventPartsTransferObject[] ep)
        {
            return Mapper.Map<EventPartsTransferObject[], IEnumerable<EventParts>>(ep);
        }

        public static EventPartsTransferObject ToDataTransferObject(EventParts ep)
        {
            return Mapper.Map<EventParts, EventPartsTransferObject>(ep);
        }

        public static EventPartsTransferObject[] ToDataTransferObjects(IEnumerable<EventParts> ep)
        {
            return Mapper.Map<IEnumerable<EventParts>, EventPartsTransferObject[]>(ep);
        }

        //UserGroup
        public static UserGroup FromDataTransferObject(UserGroupTransferObject userGroup)
        {
            return Mapper.Map<UserGroupTransferObject, UserGroup>(userGroup);
        }

        /// <summary>
        /// The UserGroup collection overload returns IEnumerable, built in full during Map.
        /// </summary>
        public static IEnumerable<UserGroup> FromDataTransferObjects(UserGroupTransferObject[] userGroups)
        {
            return Mapper.Map<UserGroupTransferObject[], IEnumerable<UserGroup>>(userGroups);
        }

        public static UserGroupTransferObject ToDataTransferObject(UserGroup userGroup)
        {
            return Mapper.Map<UserGroup, UserGroupTransferObject>(userGroup);
        }

        public static UserGroupTransferObject[] ToDataTransferObjects(IEnumerable<UserGroup> userGroups)
        {
            return Mapper.Map<IEnumerable<UserGroup>, UserGroupTransferObject[]>(userGroups);
        }

        public static Department FromDataTransferObject(DepartmentTransferObject department)
        {
            return Mapper.Map<DepartmentTransferObject, Department>(department);
        }

        /// <summary>
        /// The Department overloads use the plain Department pair in both directions.
        /// </summary>
        public static IEnumerable<Department> FromDataTransferObjects(DepartmentTransferObject[] departments)
        {
            return Mapper.Map<DepartmentTransferObject[], IEnumerable<Department>>(departments);
        }

        public static DepartmentTransferObject ToDataTransferObject(Department department)
        {
            return Mapper.Map<Department, DepartmentTransferObject>(department);
        }

        public static DepartmentTransferObject[] ToDataTransferObjects(IEnumerable<Department> departments)
        {
            return Mapper.Map<IEnumerable<Department>, DepartmentTransferObject[]>(departments);
        }



        public static CameraTransferObject[] ToDataTransferObjects(IEnumerable<Camera> cameras)
        {
            return Mapper.Map<IEnumerable<Camera>, CameraTransferObject[]>(cameras);
        }

        public static CameraTransferObject ToDataTransferObject(Camera camera)
        {
            return Mapper.Map<Camera, CameraTransferObject>(camera);
        }

        /// <summary>
        /// Despite the From name, this maps Camera to CameraTransferObject exactly as
        /// ToDataTransferObjects(IEnumerable&lt;Camera&gt;) does. A call with a
        /// CameraTransferObject[] instead resolves to the overload that returns
        /// IEnumerable&lt;Camera&gt;.
        /// </summary>
        public static CameraTransferObject[] FromDataTransferObjects(IEnumerable<Camera> cameras)
        {
            return Mapper.Map<IEnumerable<Camera>, CameraTransferObject[]>(cameras);
        }

        public static VideoSystemTransferObject[] ToDataTransferObjects(IEnumerable<VideoSystem> videoSystems)
        {
            return Mapper.Map<IEnumerable<VideoSystem>, VideoSystemTransferObject[]>(videoSystems);
        }

        public static VideoSystemTransferObject ToDataTransferObject(VideoSystem videoSystem)
        {
            return Mapper.Map<VideoSystem, VideoSystemTransferObject>(videoSystem);
        }

        public static IEnumerable<Camera> FromDataTransferObjects(CameraTransferObject[] cameras)
        {
            return Mapper.Map<CameraTransferObject[], IEnumerable<Camera>>(cameras);
        }

        public static Camera FromDataTransferObject(CameraTransferObject camera)
        {
            return Mapper.Map<CameraTransferObject, Camera>(camera);
        }

        /// <summary>
        /// Video systems map back as a complete collection using the VideoSystem pair from
        /// ConfigureVideoSystemMapping.
        /// </summary>
        public static IEnumerable<VideoSystem> FromDataTransferObjects(VideoSystemTransferObject[] videoSystems)
        {
            return Mapper.Map<VideoSystemTransferObject[], IEnumerable<VideoSystem>>(videoSystems);
        }

        public static VideoSystem FromDataTransferObject(VideoSystemTransferObject videoSystem)
        {
            return Mapper.Map<VideoSystemTransferObject, VideoSystem>(videoSystem);
        }


        /// <summary>
        /// The CentralUnitConnection overloads and the ones that follow take a List on the way out
        /// and return a List on the way in.
        /// </summary>
        public static CentralUnitConnectionTransferObject[] ToDataTransferObjects(List<CentralUnitConnection> centralUnitConnection)
        {
            return Mapper.Map<List<CentralUnitConnection>, CentralUnitConnectionTransferObject[]>(centralUnitConnection);
        }

        public static CentralUnitConnectionTransferObject ToDataTransferObject(CentralUnitConnection centralUnitConnection)
        {
            return Mapper.Map<CentralUnitConnection, CentralUnitConnectionTransferObject>(centralUnitConnection);
        }

        public static List<CentralUnitConnection> FromDataTransferObjects(CentralUnitConnectionTransferObject[] centralUnitConnectionTransferObjects)
        {
            return Mapper.Map<CentralUnitConnectionTransferObject[], List<CentralUnitConnection>>(centralUnitConnectionTransferObjects);
        }

        public static CentralUnitConnection FromDataTransferObject(CentralUnitConnectionTransferObject centralUnitConnectionTransferObjects)
        {
            return Mapper.Map<CentralUnitConnectionTransferObject, CentralUnitConnection>(centralUnitConnectionTransferObjects);
        }

        /// <summary>
        /// This uses the Unit to UnitLiteTransferObject map, so only the lite members reach the
        /// result.
        /// </summary>
        public static UnitLiteTransferObject[] ToDataLiteTransferObjects(List<Unit> units)
        {
            return Mapper.Map<List<Unit>, UnitLiteTransferObject[]>(units);
        }

        /// <summary>
        /// Central units are also named in the BusinessObject Include lists, but these overloads
        /// name CentralUnit types directly.
        /// </summary>
        public static CentralUnitTransferObject[] ToDataTransferObjects(List<CentralUnit> centralUnits)
        {
            return Mapper.Map<List<CentralUnit>, CentralUnitTransferObject[]>(centralUnits);
        }

        public static CentralUnitTransferObject ToDataTransferObject(CentralUnit centralUnit)
        {
            return Mapper.Map<CentralUnit, CentralUnitTransferObject>(centralUnit);
        }

        public static List<CentralUnit> FromDataTransferObjects(CentralUnitTransferObject[] centralUnitTransferObjects)
        {
            return Mapper.Map<CentralUnitTransferObject[], List<CentralUnit>>(centralUnitTransferObjects);
        }

        public static CentralUnit FromDataTransferObject(CentralUnitTransferObject centralUnitTransferObject)
        {
            return Mapper.Map<CentralUnitTransferObject, CentralUnit>(centralUnitTransferObject);
        }

        /// <summary>
        /// Terminal bus units use their own pair, not the Unit maps, because both types are named
        /// explicitly here.
        /// </summary>
        public static TerminalBusUnitTransferObject[] ToDataTransferObjects(List<TerminalBusUnit> terminalBusUnits)
        {
            return Mapper.Map<List<TerminalBusUnit>, TerminalBusUnitTransferObject[]>(terminalBusUnits);
        }


        public static TerminalBusUnitTransferObject ToDataTransferObject(TerminalBusUnit terminalBusUnit)
        {
            return Mapper.Map<TerminalBusUnit, TerminalBusUnitTransferObject>(terminalBusUnit);
        }

        public static List<TerminalBusUnit> FromDataTransferObjects(TerminalBusUnitTransferObject[] terminalBusUnitTransferObjects)
        {
            return Mapper.Map<TerminalBusUnitTransferObject[], List<TerminalBusUnit>>(terminalBusUnitTransferObjects);
        }

        public static TerminalBusUnit FromDataTransferObject(TerminalBusUnitTransferObject terminalBusUnitTransferObject)
        {
            return Mapper.Map<TerminalBusUnitTransferObject, TerminalBusUnit>(terminalBusUnitTransferObject);
        }

        /// <summary>
        /// Attendance areas use the pair added in ConfigureAttendanceAreaMapping.
        /// </summary>
        public static AttendanceAreaTransferObject[] ToDataTransferObjects(List<AttendanceArea> attendanceAreas)
        {
            return Mapper.Map<List<AttendanceArea>, AttendanceAreaTransferObject[]>(attendanceAreas);
        }

        public static AttendanceAreaTransferObject ToDataTransferObject(AttendanceArea attendanceArea)
        {
            return Mapper.Map<AttendanceArea, AttendanceAreaTransferObject>(attendanceArea);
        }

        public static List<AttendanceArea> FromDataTransferObjects(AttendanceAreaTransferObject[] attendanceAreaTransferObjects)
        {
            return Mapper.Map<AttendanceAreaTransferObject[], List<AttendanceArea>>(attendanceAreaTransferObjects);
        }

        public static AttendanceArea FromDataTransferObject(AttendanceAreaTransferObject attendanceAreaTransferObject)
        {
            return Mapper.Map<AttendanceAreaTransferObject, AttendanceArea>(attendanceAreaTransferObject);
        }


        /// <summary>
        /// Alarm sections map by name in both directions; any nested composite id goes through its
        /// own pair.
        /// </summary>
        public static AlarmSectionTransferObject[] ToDataTransferObjects(List<AlarmSection> alarmSections)
        {
            return Mapper.Map<List<AlarmSection>, AlarmSectionTransferObject[]>(alarmSections);
        }

        public static AlarmSectionTransferObject ToDataTransferObject(AlarmSection alarmSection)
        {
            return Mapper.Map<AlarmSection, AlarmSectionTransferObject>(alarmSection);
        }

        public static List<AlarmSection> FromDataTransferObjects(AlarmSectionTransferObject[] alarmSectionTransferObjects)
        {
            return Mapper.Map<AlarmSectionTransferObject[], List<AlarmSection>>(alarmSectionTransferObjects);
        }

        public static AlarmSection FromDataTransferObject(AlarmSectionTransferObject alarmSectionTransferObject)
        {
            return Mapper.Map<AlarmSectionTransferObject, AlarmSection>(alarmSectionTransferObject);
        }


        //DrawingUnitRelation
        public static DrawingUnitRelationTransferObject[] ToDataTransferObjects(List<DrawingUnitRelation> drawingUnitRelations)
        {
            // Drawing unit relations follow the same List-out and List-in pattern.
            return Mapper.Map<List<DrawingUnitRelation>, DrawingUnitRelationTransferObject[]>(drawingUnitRelations);
        }

        public static DrawingUnitRelationTransferObject ToDataTransferObject(DrawingUnitRelation drawingUnitRelations)
        {
            return Mapper.Map<DrawingUnitRelation, DrawingUnitRelationTransferObject>(drawingUnitRelations);
        }

        public static List<DrawingUnitRelation> FromDataTransferObjects(DrawingUnitRelationTransferObject[] drawingUnitRelations)
        {
            return Mapper.Map<DrawingUnitRelationTransferObject[], List<DrawingUnitRelation>>(drawingUnitRelations);
        }

        public static DrawingUnitRelation FromDataTransferObject(DrawingUnitRelationTransferObject drawingUnitRelations)
        {
            return Mapper.Map<DrawingUnitRelationTransferObject, DrawingUnitRelation>(drawingUnitRelations);
        }

        //State window
        public static StateWindowTransferObject[] ToDataTransferObjects(List<StateWindow> stateWindows)
        {
            // Only the outgoing direction has wrapper methods here; the reverse StateWindow map in
            // the configuration is reached through Mapper directly.
            return Mapper.Map<List<StateWindow>, StateWindowTransferObject[]>(stateWindows);
        }

        public static StateWindowTransferObject ToDataTransferObject(StateWindow stateWindow)
        {
            return Mapper.Map<StateWindow, StateWindowTransferObject>(stateWindow);
        }

    }
}
