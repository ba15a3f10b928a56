/*
 * Maps DrawingAttendanceAreaBase records onto repository calls. It can read all areas, the areas
 * of one drawing, or one area by key, and it can update, create and delete areas. Each method
 * forwards the caller's connection with a fixed procedure name. The worker keeps no state besides
 * the repository, so its calls can come in any order.
 */
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    public class DrawingAttendanceAreaWorker
    {

        private readonly IRepository _repository;

        public DrawingAttendanceAreaWorker(IRepository repository)
        {
            _repository = repository;
        }

        public List<DrawingAttendanceAreaBase> ReadByDrawingId(IRaSystemConnection connection,int drawingId)
        {
            // Returns every area the procedure yields for the drawing, which may be an empty list.
            // Unlike ReadById, there is no single-row check.
            return _repository.ReadObjectsById<DrawingAttendanceAreaBase>(connection, "SP_76_GetAllDrawingAttendanceAreasByDrawingId", drawingId);
        }

        public List<DrawingAttendanceAreaBase> Read(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<DrawingAttendanceAreaBase>(connection, "SP_76_GetAllDrawingAttendanceAreas");
        }

        public DrawingAttendanceAreaBase ReadById(IRaSystemConnection connection, int drawingAttendanceAreaId)
        {
            var result = _repository.ReadObjectsById<DrawingAttendanceAreaBase>(connection, "SP_76_GetDrawingAttendanceAreaById", drawingAttendanceAreaId);
            // Null unless exactly one row comes back, so a missing key and duplicate rows both
            // read as not found.
            return result.Count != 1 ? null : result[0];
        }

        public DrawingAttendanceAreaBase Update(IRaSystemConnection connection, DrawingAttendanceAreaBase drawingAttendanceAreaBase)
        {
            // The key is taken from PkDrawingAttendanceArea, so it must already be set on the
            // object being updated.
            return _repository.UpdateObject(connection, "SP_76_GetDrawingAttendanceAreaById", drawingAttendanceAreaBase,
                drawingAttendanceAreaBase.PkDrawingAttendanceArea);
        }

        public DrawingAttendanceAreaBase Create(IRaSystemConnection connection, DrawingAttendanceAreaBase drawingAttendanceAreaBase)
        {
            return _repository.CreateObject(connection, "SP_76_GetAllDrawingAttendanceAreas",drawingAttendanceAreaBase);
        }

        public bool Delete(IRaSystemConnection connection, DrawingAttendanceAreaBase drawingAttendanceAreaBase)
        {
            // Delegates to the int overload with the object's PkDrawingAttendanceArea.
            return Delete(connection, drawingAttendanceAreaBase.PkDrawingAttendanceArea);
        }

        public bool Delete(IRaSystemConnection connection, int drawingAttendanceAreaId)
        {

            return _repository.DeleteObjectById(connection, "SP_76_GetDrawingAttendanceAreaById", drawingAttendanceAreaId);
        }

        public bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            // Passes a drawing id, not an area key, through the same DeleteObjectById call that
            // the single-area delete uses.
            return _repository.DeleteObjectById(connection, "SP_76_GetAllDrawingAttendanceAreasByDrawingId", drawingId);
        }
    }
}
