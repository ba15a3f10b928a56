/*
 * Reads and changes drawings, state windows and drawing links through an IRepository, each
 * operation naming a stored procedure. Most methods are a single repository call.
 * UpdateShowInRControl reads the stored drawing before writing it back. Delete by id reads all
 * drawings first so it can detach child drawings once the delete succeeds. UpdateExternalObjects
 * copies a drawing's name into each drawing link that points to it.
 */
using System.Collections.Generic;
using System.Linq;

using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;
#pragma warning disable 1591
namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    /// <summary>
    /// Drawing worker
    /// </summary>
    public class DrawingWorker
    {
        private readonly ILogger _log;
        private readonly IRepository _repository;

        public DrawingWorker(ILogger log, IRepository repository)
        {
            _log = log;
            _repository = repository;
        }

        public List<DrawingBase> ReadWithoutImage(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<DrawingBase>(connection, "SP_70_GetAllDrawingsWithOutImage");
        }

        public List<DrawingBase> ReadWithoutImagesPaging(IRaSystemConnection connection, int startRow, int pageSize, bool showInRControl)
        {
            // Parameters go in this order: start row, page size, then the flag as 1 or 0. For
            // example, (20, 10, true) becomes [20, 10, 1].
            var parameters = new List<object> { startRow, pageSize,
                showInRControl ? 1 : 0 };

            return _repository.ReadObjectsByParams<DrawingBase>(connection, "SP_70_GetAllDrawingsWithoutImage_Paging", parameters);
        }


        public IEnumerable<StateWindowBase> GetStateWindows(IRaSystemConnection connection, bool overview = false)
        {
            // By default the plain procedure is used. Setting overview to true switches to the
            // procedure that orders by name.
            return !overview ? _repository.ReadObjects<StateWindowBase>(connection, "SP_35_Get_All_Statewindows") : _repository.ReadObjects<StateWindowBase>(connection, "SP_35_Get_All_Statewindows_Order_Name");
        }

        public StateWindowBase GetStateWindowById(IRaSystemConnection connection, int id)
        {
            var result = _repository.ReadObjectsById<StateWindowBase>(connection, "SP_35_Get_By_Index", id);
            // Zero matches and several matches both give null.
            if (result.Count != 1)
                return null;

            return result[0];
        }

        public List<DrawingBase> Read(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<DrawingBase>(connection, "SP_70_GetAllDrawings");
        }

        public DrawingBase ReadById(IRaSystemConnection connection, int drawingId)
        {

            var result = _repository.ReadObjectsById<DrawingBase>(connection, "SP_70_GetDrawingById", drawingId);
            if (result.Count != 1)
                return null;

            return result[0];
        }
        public DrawingBase Create(IRaSystemConnection connection, DrawingBase drawing)
        {
            return _repository.CreateObject(connection, "SP_70_GetAllDrawings", drawing);
        }

        public DrawingBase Update(IRaSystemConnection connection, DrawingBase drawing)
        {
            return _repository.UpdateObject(connection, "SP_70_GetDrawingById", drawing, drawing.PkDrawing);
        }

        public DrawingBase UpdateShowInRControl(IRaSystemConnection connection, DrawingBase drawing)
        {

            // Reloads the stored drawing so that only ShowInRcontrol changes. Every other field of
            // the passed drawing is ignored, and the stored values are written back.
            var drawingDb = ReadById(connection, drawing.PkDrawing);

            drawingDb.ShowInRcontrol = drawing.ShowInRcontrol;

            return _repository.UpdateObject(connection, "SP_70_GetDrawingById", drawingDb, drawingDb.PkDrawing);

        }

        public void UpdateExternalObjects(IRaSystemConnection connection, DrawingBase drawing)
        {
            var drawings = _repository.ReadObjects<DrawingLinkDrawingBase>(connection, "SP_75_GetDrawingLinkDrawings");
            // Filters the full link list in memory to links whose FkDrawingLink equals this
            // drawing's key. Each match is updated with its own call, so when nothing matches,
            // nothing is written.
            var drawingLinks = drawings.Where(l => l.FkDrawingLink == drawing.PkDrawing);

            foreach (var drawingLink in drawingLinks)
            {
                drawingLink.Name = drawing.Name;
                _repository.UpdateObject(connection, "SP_75_GetDrawingLinkDrawingById", drawingLink, drawingLink.PkDrawingLinkDrawing);
            }
        }

        /// <summary>
        /// Unlike the id overload, this overload deletes only the drawing and leaves FkParent of
        /// its children unchanged.
        /// </summary>
        public bool Delete(IRaSystemConnection connection, DrawingBase drawing)
        {
            return _repository.DeleteObjectById(connection, "SP_70_GetDrawingById", drawing.PkDrawing);
        }

        public bool Delete(IRaSystemConnection connection, int drawingId)
        {
            // The list is read before the delete so that the children of drawingId can still be
            // found from this snapshot afterwards.
            var drawings = _repository.ReadObjects<DrawingBase>(connection, "SP_70_GetAllDrawings");

            // If the delete fails, false is returned and no child drawing is touched.
            if (!_repository.DeleteObjectById(connection, "SP_70_GetDrawingById", drawingId))
                return false;

            //Child och Parent ska uppdateras med nytt värde.
            var updateDrawings = drawings.Where(d => d.PkDrawing != drawingId && d.FkParent == drawingId);
            foreach (var drawingBase in updateDrawings)
            {
                // Each child is detached by setting FkParent to -1. The filter skips the deleted
                // drawing itself, even if its own FkParent equals its key.
                drawingBase.FkParent = -1;
                _repository.UpdateObject(connection, "SP_70_GetDrawingById", drawingBase, drawingBase.PkDrawing);
            }


            return true;
        }
    }
}
