/*
 * Maps converted-drawing rows between DrawingConvertedBase and DrawingConverted. It renames the
 * key and stamp columns and turns the stored DrawingType number into a DataFormatType. ToBase
 * reverses each assignment of ToBusiness, so a row converted there and back keeps its values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using SystemResources;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class DrawingConvertedConverter
    {
        public static DrawingConverted ToBusiness(DrawingConvertedBase drawingConvertedBase)
        {
            // Initialize Object
            DrawingConverted converted = new DrawingConverted{Id = drawingConvertedBase.pkDrawingConverted, DrawingId = drawingConvertedBase.fkDrawing};
            // The database column RaStamp becomes ChangedTimeStamp, just as pkDrawingConverted and
            // fkDrawing in the initializer above become Id and DrawingId.
            converted.ChangedTimeStamp = drawingConvertedBase.RaStamp;
            converted.DrawingData = drawingConvertedBase.DrawingData;
            converted.DrawingName = drawingConvertedBase.DrawingName;
            // The int column is cast to DataFormatType here and cast back with (int) in ToBase, so
            // the number written back is the same one that was read.
            converted.DrawingType = (DataFormatType) drawingConvertedBase.DrawingType;
            return converted;
        }

        public static List<DrawingConverted> ToBusiness(List<DrawingConvertedBase> drawingConvertedsBase)
        {
            return drawingConvertedsBase.Select(ToBusiness).ToList();
        }

        public static DrawingConvertedBase ToBase(DrawingConverted drawingConverted)
        {
            // Initialize Object
            DrawingConvertedBase dbObj = new DrawingConvertedBase{pkDrawingConverted = drawingConverted.Id, fkDrawing = drawingConverted.DrawingId};
            dbObj.DrawingData = drawingConverted.DrawingData;
            dbObj.DrawingName = drawingConverted.DrawingName;
            dbObj.DrawingType = (int) drawingConverted.DrawingType;
            dbObj.RaStamp = drawingConverted.ChangedTimeStamp;
            return dbObj;
        }

        public static List<DrawingConvertedBase> ToBase(List<DrawingConverted> drawingConverteds)
        {
            return drawingConverteds.Select(ToBase).ToList();
        }
    }
}
