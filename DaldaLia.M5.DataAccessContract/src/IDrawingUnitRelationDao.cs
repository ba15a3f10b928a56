/*
 * Data-access contract for drawing-unit relations: read by id or all, create, update, DeleteById
 * by entity or int, a keyless Delete, and a status query, each over an IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingUnitRelationDao
    {
        DrawingUnitRelation ReadById(IRaSystemConnection connection, int drawingUnitRelationId);
        List<DrawingUnitRelation> Read(IRaSystemConnection connection);
        /// <summary>
        /// Takes the unit's last-change time along with the drawing id and unit number, and returns
        /// the status as a plain int.
        /// </summary>
        int GetRelationStatus(IRaSystemConnection connection, int drawingId, int unitNumber, System.DateTime unitLastChanged);
        DrawingUnitRelation Update(IRaSystemConnection connection, DrawingUnitRelation drawingUnitRelation);
        bool DeleteById(IRaSystemConnection connection, DrawingUnitRelation drawingUnitRelation);
        bool DeleteById(IRaSystemConnection connection, int drawingUnitRelation);
        DrawingUnitRelation Create(IRaSystemConnection connection, DrawingUnitRelation drawingUnitRelation);
        bool Delete(IRaSystemConnection connection);
    }
}
