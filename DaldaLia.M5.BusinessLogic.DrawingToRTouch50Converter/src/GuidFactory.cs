using DaldaLia.M5.BusinessObjects.Drawings;

namespace DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter
{
    /// <summary>
    /// Builds the text keys for objects on a plan, in the form {pk&lt;id&gt;|tbl&lt;table&gt;}.
    /// </summary>
    public static class GuidFactory
    {
        /// <summary>
        /// Returns a guid that identifies the target item of the drawing item by its key and the
        /// resourceId of its table, eg: {pk122|tbl14}
        /// </summary>
        /// <param name="drawingItem">The drawing item to create guid for.</param>
        /// <returns>The guid, or an empty string if the item type is not supported</returns>
        public static string CreateGuid(DrawingItem drawingItem)
        {
            // Checked in this order; an item matching none of the types gets the empty string, so
            // callers must handle that.
            var cam = drawingItem as DrawingCamera;

            if (cam != null)
            {
                // The fixed table numbers are part of the key format, and changing one changes the
                // keys of existing objects.
                return string.Format("{{pk{0}|tbl{1}}}", cam.Camera.Id, 45);
            }

            var alarmArea = drawingItem as DrawingAlarmArea;

            if (alarmArea != null)
            {
                return string.Format("{{pk{0}|tbl{1}}}", alarmArea.AlarmArea.Id, 21);
            }

            var door = drawingItem as DrawingDoor;

            if (door != null)
            {
                return string.Format("{{pk{0}|tbl{1}}}", door.Unit.Id, (int)SystemResources.RaTable.VUnits);
            }

            var attendanceArea = drawingItem as DrawingAttendanceArea;

            if (attendanceArea != null)
            {
                return string.Format("{{pk{0}|tbl{1}}}", attendanceArea.AttendanceArea.Id, 64);
            }

            var alarmSection = drawingItem as DrawingAlarmSection;

            if (alarmSection != null)
            {
                //adds the input section to the guid
                return string.Format(
                    "{{pk{0}|tbl{1}|io{2}|type{3}}}",
                    alarmSection.AlarmSection.UnitId,
                    (int)SystemResources.RaTable.VUnits,
                    alarmSection.AlarmSection.InputPortNumber,
                    1);
            }

            var linkDrawing = drawingItem as DrawingLinkDrawing;

            if (linkDrawing != null)
            {
                return string.Format(
                    "{{pk{0}|tbl{1}}}",
                    linkDrawing.ReferencedDrawing.Id,
                    (int)SystemResources.RaTable.DRAWING);
            }

            return "";
        }

        public static string CreateGraphicalObjectGuid(int grapicalObjectId)
        {
            // The pkg prefix without a table keeps these keys apart from item keys; for 12 the key
            // is {pkg12}.
            return string.Format("{{pkg{0}}}", grapicalObjectId);
        }

        public static string CreateDrawingGuid(int drawingId)
        {
            // For drawing 9 the key is {pk9|tbl78}.
            return string.Format("{{pk{0}|tbl{1}}}", drawingId, 78);
        }
    }
}
