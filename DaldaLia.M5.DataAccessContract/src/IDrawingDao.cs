/*
 * Data-access contract for drawings and their state windows: read one, all, all without images, or
 * a page without images; create; update; and delete by entity or id. Each call runs over an
 * IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingDao
    {
        List<StateWindow> GetStateWindows(IRaSystemConnection connection, bool overview = false);
        StateWindow GetStateWindowById(IRaSystemConnection connection, int id);
        Drawing Create(IRaSystemConnection connection, Drawing drawing);
        Drawing ReadById(IRaSystemConnection connection, int drawingId);
        List<Drawing> Read(IRaSystemConnection connection);
        List<Drawing> ReadWithoutImages(IRaSystemConnection connection);
        /// <summary>
        /// Pages by a start row and a page size; showInRControl is false when a caller omits it.
        /// </summary>
        List<Drawing> ReadWithoutImagesPaging(IRaSystemConnection connection, int startRow, int pageSize, bool showInRControl = false);
        Drawing Update(IRaSystemConnection connection, Drawing drawing);
        Drawing UpdateShowInRControl(IRaSystemConnection connection, Drawing drawing);
        bool Delete(IRaSystemConnection connection, Drawing drawing);
        bool Delete(IRaSystemConnection connection, int drawingId);
    }
}
