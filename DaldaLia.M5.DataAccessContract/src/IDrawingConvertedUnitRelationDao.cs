/*
 * Data-access contract for the relations between converted drawings and units: the same calls as
 * the other converted-drawing contracts, plus a lookup by the drawing and unit pair, each over an
 * IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingConvertedUnitRelationDao
    {
        DrawingConvertedUnitRelation ReadById(IRaSystemConnection connection, int drawingConvertedUnitRelationId);
        /// <summary>
        /// Returns a single relation for a drawing and unit pair, so the contract treats the pair
        /// as naming one record.
        /// </summary>
        DrawingConvertedUnitRelation ReadByRelation(IRaSystemConnection connection, int drawingId, int unitId);
        List<DrawingConvertedUnitRelation> Read(IRaSystemConnection connection);
        DrawingConvertedUnitRelation Update(IRaSystemConnection connection, DrawingConvertedUnitRelation drawingConvertedUnitRelation);
        bool DeleteById(IRaSystemConnection connection, int drawingConvertedUnitRelation);
        bool Delete(IRaSystemConnection connection);
        DrawingConvertedUnitRelation Create(IRaSystemConnection connection, DrawingConvertedUnitRelation drawingConvertedUnitRelation);
        bool DeleteById(IRaSystemConnection connection, DrawingConvertedUnitRelation drawingConvertedUnitRelation);
    }
}
