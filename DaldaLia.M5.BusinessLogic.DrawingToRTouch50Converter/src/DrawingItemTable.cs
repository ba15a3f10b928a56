/*
 * Maps drawing item classes to RaTable values and back, with static methods and no shared state.
 * DrawingAttendanceArea, DrawingAlarmArea and DrawingLinkDrawing map both ways through
 * GetObjectType and GetTargetTable, and ContainsArea recognises exactly their three tables.
 * GetSourceTable also covers alarm sections, cameras and doors, and throws for other items.
 * GetItemIconSourceTable falls back to DRAWING_ITEM_ICON instead of throwing.
 */
using System;
using SystemResources;
using DaldaLia.M5.BusinessObjects.Drawings;

namespace DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter
{
    class DrawingItemTable
    {
        /// <summary>
        /// Inverse of GetTargetTable. Any table other than the three accepted by ContainsArea
        /// throws NotImplementedException, so callers can test with ContainsArea first.
        /// </summary>
        internal static Type GetObjectType(RaTable table)
        {
            switch (table)
            {
                case RaTable.INT_ID_ATTENDANCE_AREA:
                    {
                        return typeof(DrawingAttendanceArea);
                    }
                case RaTable.INT_SYS_ALARM_AREL:
                    {
                        return typeof(DrawingAlarmArea);
                    }
                case RaTable.INT_DAT_DRAWING_TYPES:
                    {
                        return typeof(DrawingLinkDrawing);
                    }
                default:
                    {
                        throw new NotImplementedException("The table type is not supported.");
                    }
            }
        }
        /// <summary>
        /// Compares exact runtime types with ==, so a subclass of one of these three types does not
        /// match and reaches the exception.
        /// </summary>
        internal static RaTable GetTargetTable(Type type)
        {
            if (type == typeof(DrawingLinkDrawing))
            {
                return RaTable.INT_DAT_DRAWING_TYPES;
            }
            else if (type == typeof(DrawingAlarmArea))
            {
                return RaTable.INT_SYS_ALARM_AREL;
            }
            else if (type == typeof(DrawingAttendanceArea))
            {
                return RaTable.INT_ID_ATTENDANCE_AREA;
            }

            throw new NotImplementedException("The table type is not supported.");
        }

        /// <summary>
        /// Returns the sourceTable for the specified drawingItem ImageItem
        /// </summary>
        /// <returns>The Table from which the item comes</returns>
        internal static RaTable GetItemIconSourceTable(DrawingItem item)
        {
            // Uses `is`, so subclasses match here, unlike in GetTargetTable.
            if (item is DrawingAttendanceArea)
            {
                return RaTable.INT_ID_ATTENDANCE_AREA;
            }
            else if (item is DrawingAlarmArea)
            {
                return RaTable.INT_SYS_ALARM_AREL;
            }
            else if (item is DrawingLinkDrawing)
            {
                return RaTable.INT_DAT_DRAWING_TYPES;
            }
            // Every other item lands here, including null, because `is` is false for null.
            return RaTable.DRAWING_ITEM_ICON;
        }

        //pk pointing to the items source table
        internal static RaTable GetSourceTable(DrawingItem drawingItem)
        {
            // The `is` tests run in this order and the first match wins. A null item fails every
            // test and then throws NullReferenceException at drawingItem.GetType() rather than
            // NotImplementedException.
            if (drawingItem is DrawingAlarmSection)
            {
                return RaTable.INT_SYS_INPUTSECTION;
            }
            else if (drawingItem is DrawingCamera)
            {
                return RaTable.INT_CCTV_CAMERA;
            }
            else if (drawingItem is DrawingDoor)
            {
                return RaTable.INT_SYS_UNIT;
            }
            else if (drawingItem is DrawingAttendanceArea)
            {
                return RaTable.INT_ID_ATTENDANCE_AREA;
            }
            else if (drawingItem is DrawingLinkDrawing)
            {
                return RaTable.INT_DAT_DRAWING_TYPES;
            }
            else if (drawingItem is DrawingAlarmArea)
            {
                return RaTable.INT_SYS_ALARM_AREL;
            }
            throw new NotImplementedException("The type:" + drawingItem.GetType() + " is not implemented!");
        }
        /// <summary>
        /// True for exactly the tables GetObjectType accepts, so it guards that call.
        /// </summary>
        internal static bool ContainsArea(RaTable raTable)
        {
            return raTable == RaTable.INT_ID_ATTENDANCE_AREA
                || raTable == RaTable.INT_DAT_DRAWING_TYPES
                || raTable == RaTable.INT_SYS_ALARM_AREL;
        }
    }
}
