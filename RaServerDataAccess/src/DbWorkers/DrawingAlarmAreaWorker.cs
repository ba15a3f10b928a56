/*
 * Reads, creates, updates and deletes drawing zones (DrawingAlarmAreaBase) by passing stored
 * procedure names and keys to an IRepository. Each method is a single repository call. The
 * single-object read turns any result count other than one into null.
 */
using System.Collections.Generic;

using DaldaLia.M5.DataAccessContract;

using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    /// <summary>
    /// Drawing alarm area worker
    /// </summary>
    public class DrawingAlarmAreaWorker
    {
        private readonly IRepository _repository;

        public DrawingAlarmAreaWorker(IRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Hämtar alla zoner för en ritning
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingId">Primerkey för ritningen.</param>
        public List<DrawingAlarmAreaBase> ReadByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            return _repository.ReadObjectsById<DrawingAlarmAreaBase>(connection, "SP_72_GetAllDrawingZonesByDrawingId", drawingId);
        }

        /// <summary>
        /// HEmtar zonen med angivet ID, anger null om den inte finns
        /// </summary>
        /// <param name="zoneId"></param>
        /// <returns></returns>
        public DrawingAlarmAreaBase Read(IRaSystemConnection connection, int zoneId)
        {
            var result = _repository.ReadObjectsById<DrawingAlarmAreaBase>(connection, "SP_72_GetDrawingZoneById", zoneId);
            // Zero matches and several matches both give null, so a caller cannot tell a missing
            // zone from a repeated key.
            if (result.Count != 1)
                return null;

            return result[0];
        }

        /// <summary>
        /// Hamtar alla zoner
        /// </summary>
        /// <returns></returns>
        public List<DrawingAlarmAreaBase> Read(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<DrawingAlarmAreaBase>(connection, "SP_72_GetDrawingZones");
        }

        public DrawingAlarmAreaBase Update(IRaSystemConnection connection, DrawingAlarmAreaBase zone)
        {
            // The zone's own PkDrawingZone is passed as the key, together with the by-id procedure
            // name.
            return _repository.UpdateObject(connection, "SP_72_GetDrawingZoneById", zone, zone.PkDrawingZone);
        }

        public DrawingAlarmAreaBase Create(IRaSystemConnection connection, DrawingAlarmAreaBase zone)
        {
            // Create passes no key, only the list procedure name and the zone. The returned object
            // comes from the repository.
            return _repository.CreateObject(connection, "SP_72_GetDrawingZones", zone);
        }

        public bool Delete(IRaSystemConnection connection, DrawingAlarmAreaBase drawingAlarmAreaBase)
        {
           // Deletes by the zone's PkDrawingZone. No other field of the passed object is used.
           return Delete(connection, drawingAlarmAreaBase.PkDrawingZone);
        }

        public bool Delete(IRaSystemConnection connection, int drawingAlarmAreaBaseId)
        {
            return _repository.DeleteObjectById(connection, "SP_72_GetDrawingZoneById",
                drawingAlarmAreaBaseId);
        }

        public bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            // Passes the drawing's key to the by-drawing procedure, so this delete is keyed by
            // drawingId rather than by a zone id.
            return _repository.DeleteObjectById(connection, "SP_72_GetAllDrawingZonesByDrawingId", drawingId);
        }
    }
}
