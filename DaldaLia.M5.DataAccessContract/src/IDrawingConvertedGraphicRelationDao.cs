/*
 * Data-access contract for the relations of converted drawing graphics, shaped like
 * IDrawingConvertedGraphicDao: read by id or all, create, update, DeleteById by entity or int, and
 * a keyless Delete, each over an IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingConvertedGraphicRelationDao
    {
        DrawingConvertedGraphicRelation ReadById(IRaSystemConnection connection, int drawingConvertedGraphicRelationId);
        List<DrawingConvertedGraphicRelation> Read(IRaSystemConnection connection);
        DrawingConvertedGraphicRelation Update(IRaSystemConnection connection, DrawingConvertedGraphicRelation drawingConvertedGraphicRelation);
        bool DeleteById(IRaSystemConnection connection, int drawingConvertedGraphicRelation);
        /// <summary>
        /// Keyless, so its signature names no record to limit the delete to.
        /// </summary>
        bool Delete(IRaSystemConnection connection);
        DrawingConvertedGraphicRelation Create(IRaSystemConnection connection, DrawingConvertedGraphicRelation drawingConvertedGraphicRelation);
        bool DeleteById(IRaSystemConnection connection, DrawingConvertedGraphicRelation drawingConvertedGraphicRelation);
    }
}
