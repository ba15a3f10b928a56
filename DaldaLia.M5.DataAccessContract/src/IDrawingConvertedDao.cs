/*
 * Data-access contract for converted drawings: read by id or all, create, update and delete, each
 * over an IRaSystemConnection.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDrawingConvertedDao
    {
        DrawingConverted ReadById(IRaSystemConnection connection, int drawingConvertedId);
        List<DrawingConverted> Read(IRaSystemConnection connection);
        DrawingConverted Update(IRaSystemConnection connection, DrawingConverted drawingConverted);
        bool DeleteById(IRaSystemConnection connection, DrawingConverted drawingConverted);
        bool DeleteById(IRaSystemConnection connection, int drawingConverted);
        /// <summary>
        /// Takes no key, unlike the two DeleteById overloads, so nothing in its parameters limits
        /// it to one record.
        /// </summary>
        bool Delete(IRaSystemConnection connection);
        DrawingConverted Create(IRaSystemConnection connection, DrawingConverted drawingConverted);
    }
}
