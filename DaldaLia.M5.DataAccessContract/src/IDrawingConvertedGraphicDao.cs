/*
 * Data-access contract for converted drawing graphics: read by id or all, create, update, and
 * delete by entity or int through DeleteById, each over an IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingConvertedGraphicDao
    {
        DrawingConvertedGraphic ReadById(IRaSystemConnection connection, int drawingConvertedGraphicId);
        List<DrawingConvertedGraphic> Read(IRaSystemConnection connection);
        DrawingConvertedGraphic Update(IRaSystemConnection connection, DrawingConvertedGraphic drawingConvertedGraphic);
        bool DeleteById(IRaSystemConnection connection, int drawingConvertedGraphic);
        /// <summary>
        /// Has no key parameter, unlike the DeleteById overloads, so nothing in its signature
        /// narrows which records it removes.
        /// </summary>
        bool Delete(IRaSystemConnection connection);
        DrawingConvertedGraphic Create(IRaSystemConnection connection, DrawingConvertedGraphic drawingConvertedGraphic);
        bool DeleteById(IRaSystemConnection connection, DrawingConvertedGraphic drawingConvertedGraphic);
    }
}
