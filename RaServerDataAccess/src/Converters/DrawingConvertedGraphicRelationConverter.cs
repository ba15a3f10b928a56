/*
 * Converts relation rows holding the ids of a converted drawing and a converted graphic, in both
 * directions and for lists. The row's keys fkDrawingConverted, fkDrawingConvertedGraphics and
 * FkDrawingItem become DrawingConvertedId, DrawingConvertedGraphicId and DrawingItemId.
 * ConnectionNr becomes CentralUnitConnectionId, and the stored SourceTable number becomes a
 * RaTable value. ToBase performs the same assignments in reverse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using SystemResources;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class DrawingConvertedGraphicRelationConverter
    {
        public static DrawingConvertedGraphicRelation ToBusiness(DrawingConvertedGraphicRelationBase drawingConvertedGraphicRelationBase)
        {
            // Initialize Object
            DrawingConvertedGraphicRelation graphicRelation = new DrawingConvertedGraphicRelation
                {
                    Id = drawingConvertedGraphicRelationBase.pkDrawingConvertedGraphicRelations,
                    CentralUnitConnectionId = drawingConvertedGraphicRelationBase.ConnectionNr,
                    DrawingConvertedGraphicId = drawingConvertedGraphicRelationBase.fkDrawingConvertedGraphics,
                    DrawingConvertedId = drawingConvertedGraphicRelationBase.fkDrawingConverted,
                };
            // The stamp, item id and source table are set after the initializer. Their order does
            // not matter, because each assignment reads a different source column.
            graphicRelation.ChangedTimeStamp = drawingConvertedGraphicRelationBase.RaStamp;
            graphicRelation.DrawingItemId = drawingConvertedGraphicRelationBase.FkDrawingItem;
            // SourceTable is an int column cast to RaTable. ToBase writes it back with (int), so
            // the same number returns to the row.
            graphicRelation.SourceTable = (RaTable) drawingConvertedGraphicRelationBase.SourceTable;
            return graphicRelation;
        }

        public static List<DrawingConvertedGraphicRelation> ToBusiness(List<DrawingConvertedGraphicRelationBase> drawingConvertedGraphicRelationsBase)
        {
            return drawingConvertedGraphicRelationsBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// Builds the data-access row. The key, the connection and the two drawing ids are set in
        /// the initializer, and the stamp, item id and source table afterwards, matching ToBusiness
        /// field for field.
        /// </summary>
        public static DrawingConvertedGraphicRelationBase ToBase(DrawingConvertedGraphicRelation drawingConvertedGraphicRelation)
        {
            // Initialize Object
            DrawingConvertedGraphicRelationBase dbObj = new DrawingConvertedGraphicRelationBase
                {
                    pkDrawingConvertedGraphicRelations = drawingConvertedGraphicRelation.Id,
                    ConnectionNr = drawingConvertedGraphicRelation.CentralUnitConnectionId,
                    fkDrawingConverted = drawingConvertedGraphicRelation.DrawingConvertedId,
                    fkDrawingConvertedGraphics = drawingConvertedGraphicRelation.DrawingConvertedGraphicId
                };
            dbObj.RaStamp = drawingConvertedGraphicRelation.ChangedTimeStamp;
            dbObj.FkDrawingItem = drawingConvertedGraphicRelation.DrawingItemId;
            dbObj.SourceTable = (int) drawingConvertedGraphicRelation.SourceTable;
            return dbObj;
        }

        public static List<DrawingConvertedGraphicRelationBase> ToBase(List<DrawingConvertedGraphicRelation> drawingConvertedGraphicRelations)
        {
            return drawingConvertedGraphicRelations.Select(ToBase).ToList();
        }
    }
}
