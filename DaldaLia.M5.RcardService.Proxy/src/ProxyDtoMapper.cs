/*
 * Converts client models to the service's transfer objects and back with one AutoMapper instance
 * built from a table of type pairs. Each pair gets a map in both directions. Pairs whose model
 * derives from BaseModel or DrawingItemModel are also included in the base maps, so a base-type
 * target resolves to the pair's concrete type. Both public methods take the source's runtime type
 * and the caller's target type.
 */
using System;
using System.Drawing;
using AutoMapper;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Maps the client models to the service's transfer objects and back, member by member name. A model or
    /// transfer object given as its base type (BaseModel, TransferObject, DrawingItemModel) maps by its runtime type.
    /// Holds its own configuration, so a service mapper in the same process does not replace it.
    /// </summary>
    public class ProxyDtoMapper
    {
        /// <summary>
        /// Rows of { model type, transfer-object type }. One transfer-object type may appear in
        /// several rows, as BoolPropertyTransferObject does.
        /// </summary>
        private static readonly Type[,] Pairs =
        {
            { typeof(DomainModel), typeof(DomainTransferObject) },
            { typeof(CentralUnitConnectionModel), typeof(CentralUnitConnectionTransferObject) },
            { typeof(CentralUnitModel), typeof(CentralUnitTransferObject) },
            { typeof(UnitLiteModel), typeof(UnitLiteTransferObject) },
            { typeof(TerminalBusUnitModel), typeof(TerminalBusUnitTransferObject) },
            { typeof(AlarmSystemModel), typeof(AlarmSystemTransferObject) },
            { typeof(AlarmAreaModel), typeof(AlarmAreaTransferObject) },
            { typeof(AttendanceAreaModel), typeof(AttendanceAreaTransferObject) },
            { typeof(AlarmSectionModel), typeof(AlarmSectionTransferObject) },
            { typeof(AlarmSectionCompositeIdModel), typeof(AlarmSectionCompositeIdTransferObject) },
            { typeof(ChildRelationModel), typeof(ChildRelationTransferObject) },
            { typeof(RcardSystemModel), typeof(RcardSystemTransferObject) },
            { typeof(OfflineUnitModel), typeof(OfflineUnitTransferObject) },
            { typeof(CameraModel), typeof(CameraTransferObject) },
            { typeof(VideoSystemModel), typeof(VideoSystemTransferObject) },
            { typeof(DrawingModel), typeof(DrawingTransferObject) },
            { typeof(DrawingItemIconModel), typeof(DrawingItemIconTransferObject) },
            { typeof(DrawingUnitRelationModel), typeof(DrawingUnitRelationTransferObject) },
            { typeof(DrawingItemModel), typeof(DrawingItemTransferObject) },
            { typeof(DrawingAlarmSectionModel), typeof(DrawingAlarmSectionTransferObject) },
            { typeof(DrawingAlarmAreaModel), typeof(DrawingAlarmAreaTransferObject) },
            { typeof(DrawingDoorModel), typeof(DrawingDoorTransferObject) },
            { typeof(DrawingCameraModel), typeof(DrawingCameraTransferObject) },
            { typeof(DrawingAttendanceAreaModel), typeof(DrawingAttendanceAreaTransferObject) },
            { typeof(DrawingLinkToDrawingModel), typeof(DrawingLinkToDrawingTransferObject) },
            { typeof(BoolPropertyModel), typeof(BoolPropertyTransferObject) },
            { typeof(BoolWithAccessLevelPropertyModel), typeof(BoolPropertyTransferObject) },
            { typeof(BoolWithTimeSpanPropertyModel), typeof(BoolWithTimeSpanPropertyTransferObject) },
            { typeof(AnglePropertyModel), typeof(AnglePropertyTransferObject) },
            { typeof(DrawingItemIconPropertyModel), typeof(DrawingItemIconPropertyTransferObject) },
            { typeof(DrawingItemIconSizePropertyModel), typeof(DrawingItemIconSizePropertyTransferObject) }
        };

        /// <summary>
        /// Built once, when the class is first used; Configure runs at that point and every call
        /// shares the result.
        /// </summary>
        private static readonly IMapper Mapper = new MapperConfiguration(Configure).CreateMapper();

        public static TDest ToDataTransferObject<TDest>(object model)
        {
            // A null model gives default(TDest). Otherwise the runtime type selects the map, so a
            // DrawingDoorModel passed as object with TDest = TransferObject becomes a
            // DrawingDoorTransferObject.
            return model == null ? default(TDest) : (TDest)Mapper.Map(model, model.GetType(), typeof(TDest));
        }

        public static TDest FromDataTransferObject<TDest>(object dto)
        {
            // Same rule in the opposite direction: the transfer object's runtime type is the
            // source.
            return dto == null ? default(TDest) : (TDest)Mapper.Map(dto, dto.GetType(), typeof(TDest));
        }

        private static void Configure(IMapperConfigurationExpression cfg)
        {
            // Holds for every byte[]→Image member in any map of this configuration, and the next
            // line for every Image→byte[] member.
            cfg.CreateMap<byte[], Image>().ConvertUsing<ByteTypeConverter>();
            cfg.CreateMap<Image, byte[]>().ConvertUsing<ImageTypeConverter>();

            // The loop below adds Include entries to these four base maps.
            var toDto = cfg.CreateMap(typeof(BaseModel), typeof(TransferObject));
            var fromDto = cfg.CreateMap(typeof(TransferObject), typeof(BaseModel));
            var itemToDto = cfg.CreateMap(typeof(DrawingItemModel), typeof(DrawingItemTransferObject));
            var itemFromDto = cfg.CreateMap(typeof(DrawingItemTransferObject), typeof(DrawingItemModel));
            // GetLength(0) counts the rows: column 0 of each row is the model, column 1 the
            // transfer object.
            for (var i = 0; i < Pairs.GetLength(0); i++)
            {
                Type model = Pairs[i, 0], dto = Pairs[i, 1];
                // This pair already has its maps from itemToDto and itemFromDto.
                if (model == typeof(DrawingItemModel))
                    continue;
                if (typeof(BaseModel).IsAssignableFrom(model))
                {
                    toDto.Include(model, dto);
                    // BoolWithAccessLevelPropertyModel shares BoolPropertyTransferObject with
                    // BoolPropertyModel. Only BoolPropertyModel is included on the way back, so a
                    // BoolPropertyTransferObject mapped to BaseModel becomes a BoolPropertyModel.
                    if (model != typeof(BoolWithAccessLevelPropertyModel))
                        fromDto.Include(dto, model);
                }
                // A type deriving from both bases is included here too, so DrawingItemModel or
                // DrawingItemTransferObject targets resolve to the concrete item.
                if (typeof(DrawingItemModel).IsAssignableFrom(model))
                {
                    itemToDto.Include(model, dto);
                    itemFromDto.Include(dto, model);
                }
                cfg.CreateMap(model, dto);
                var back = cfg.CreateMap(dto, model);
                // The member names differ, so this member is paired explicitly, and only in the
                // transfer-object-to-model direction.
                if (model == typeof(DrawingModel))
                    back.ForMember(nameof(DrawingModel.BackgroundImageBytes), o => o.MapFrom(nameof(DrawingTransferObject.BackgroundImage)));
                // Same for ItemIconByte, filled from ItemIcon.
                if (model == typeof(DrawingItemIconModel))
                    back.ForMember(nameof(DrawingItemIconModel.ItemIconByte), o => o.MapFrom(nameof(DrawingItemIconTransferObject.ItemIcon)));
            }
        }
    }
}
