/*
 * Converts converted-drawing graphic rows between DrawingConvertedGraphicBase and
 * DrawingConvertedGraphic, as single objects or as lists. Two int columns, GraphicType and
 * IconSourceTable, become DataFormatType and RaTable on the business side and are cast back to int
 * in ToBase. The remaining values are assigned directly, with pkDrawingConvertedGraphics, fkIconId
 * and RaStamp renamed to Id, DrawingIconId and ChangedTimeStamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using SystemResources;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class DrawingConvertedGraphicConverter
    {
        public static DrawingConvertedGraphic ToBusiness(DrawingConvertedGraphicBase drawingConvertedGraphicBase)
        {
            // Initialize Object
            DrawingConvertedGraphic graphic = new DrawingConvertedGraphic{Id = drawingConvertedGraphicBase.pkDrawingConvertedGraphics};
            graphic.ChangedTimeStamp = drawingConvertedGraphicBase.RaStamp;
            graphic.GraphicObject = drawingConvertedGraphicBase.GraphicObject;
            graphic.GraphicType = (DataFormatType) drawingConvertedGraphicBase.GraphicType;
            graphic.DrawingIconId = drawingConvertedGraphicBase.fkIconId;
            // IconSourceTable is stored as a number and cast to RaTable. ToBase casts it back with
            // (int), so the stored number is what round-trips.
            graphic.IconSourceTable = (RaTable) drawingConvertedGraphicBase.IconSourceTable;
            // RaStampSync is a separate value from RaStamp, which already went to
            // ChangedTimeStamp. Both are passed through, so neither is lost when ToBase rebuilds
            // the row.
            graphic.RaStampSync = drawingConvertedGraphicBase.RaStampSync;
            return graphic;
        }

        public static List<DrawingConvertedGraphic> ToBusiness(List<DrawingConvertedGraphicBase> drawingConvertedGraphicsBase)
        {
            return drawingConvertedGraphicsBase.Select(ToBusiness).ToList();
        }

        public static DrawingConvertedGraphicBase ToBase(DrawingConvertedGraphic drawingConvertedGraphic)
        {
            // Initialize Object
            DrawingConvertedGraphicBase dbObj = new DrawingConvertedGraphicBase { pkDrawingConvertedGraphics = drawingConvertedGraphic.Id};
            dbObj.RaStamp = drawingConvertedGraphic.ChangedTimeStamp;
            dbObj.GraphicObject = drawingConvertedGraphic.GraphicObject;
            dbObj.GraphicType = (int) drawingConvertedGraphic.GraphicType;
            dbObj.IconSourceTable = (int) drawingConvertedGraphic.IconSourceTable;
            dbObj.fkIconId = drawingConvertedGraphic.DrawingIconId;
            dbObj.RaStampSync = drawingConvertedGraphic.RaStampSync;
            return dbObj;
        }

        public static List<DrawingConvertedGraphicBase> ToBase(List<DrawingConvertedGraphic> drawingConvertedGraphics)
        {
            return drawingConvertedGraphics.Select(ToBase).ToList();
        }
    }
}
