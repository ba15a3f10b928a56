/*
 * Handles persistence of DrawingConvertedGraphicRelation objects by delegating to
 * DrawingConvertedGraphicRelationWorker. DrawingConvertedGraphicRelationConverter turns worker
 * rows into business objects on read (ToBusiness) and business objects into rows on write
 * (ToBase). After Create or Update, the worker's returned row supplies the new key
 * (pkDrawingConvertedGraphicRelations) and the RaStamp timestamp. These are stored on the caller's
 * object so that later updates carry the current stamp. Two DeleteById overloads accept either a
 * numeric key or a whole relation object.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;

namespace DaldaLia.M5.RaServerDataAccess
{
	public class DrawingConvertedGraphicRelationDao : IDrawingConvertedGraphicRelationDao
	{
		private readonly DrawingConvertedGraphicRelationWorker _drawingConvertedGraphicRelationWorker;
		private readonly ILogger _log;

		public DrawingConvertedGraphicRelationDao(ILogger log, DrawingConvertedGraphicRelationWorker drawingConvertedGraphicRelationWorker)
		{
			_log = log;
			_drawingConvertedGraphicRelationWorker = drawingConvertedGraphicRelationWorker;
		}

		/// <summary>
		/// The worker's row is converted to a business object for the given key.
		/// </summary>
		public DrawingConvertedGraphicRelation ReadById(IRaSystemConnection connection, int drawingConvertedGraphicRelationId)
		{
			return DrawingConvertedGraphicRelationConverter.ToBusiness(_drawingConvertedGraphicRelationWorker.ReadById(connection, drawingConvertedGraphicRelationId));
		}

		/// <summary>
		/// The whole list from ReadAll is converted in one call to the list overload of ToBusiness.
		/// </summary>
		public List<DrawingConvertedGraphicRelation> Read(IRaSystemConnection connection)
		{
			return DrawingConvertedGraphicRelationConverter.ToBusiness(_drawingConvertedGraphicRelationWorker.ReadAll(connection));
		}

		/// <summary>
		/// The returned object is the argument itself; only its ChangedTimeStamp changes, taken
		/// from the row the worker hands back.
		/// </summary>
		public DrawingConvertedGraphicRelation Update(IRaSystemConnection connection, DrawingConvertedGraphicRelation drawingConvertedGraphicRelation)
		{
			var newDrawingConvertedGraphicRelation = _drawingConvertedGraphicRelationWorker.Update(connection, DrawingConvertedGraphicRelationConverter.ToBase(drawingConvertedGraphicRelation));

			drawingConvertedGraphicRelation.ChangedTimeStamp = newDrawingConvertedGraphicRelation.RaStamp;

			return drawingConvertedGraphicRelation;
		}

		/// <summary>
		/// Deletes by numeric key; see the object overload below for deleting from a full record.
		/// </summary>
		public bool DeleteById(IRaSystemConnection connection, int drawingConvertedGraphicRelation)
		{
			return _drawingConvertedGraphicRelationWorker.DeleteById(connection, drawingConvertedGraphicRelation);
		}

		/// <summary>
		/// Only the connection is passed on; the worker decides what is removed.
		/// </summary>
		public bool Delete(IRaSystemConnection connection)
		{
			return _drawingConvertedGraphicRelationWorker.Delete(connection);
		}

		/// <summary>
		/// Both the generated key and the timestamp come from the created row, so Id is unset on
		/// the argument until this call returns.
		/// </summary>
		public DrawingConvertedGraphicRelation Create(IRaSystemConnection connection, DrawingConvertedGraphicRelation drawingConvertedGraphicRelation)
		{
			var newDrawingConvertedGraphicRelation = _drawingConvertedGraphicRelationWorker.Create(connection, DrawingConvertedGraphicRelationConverter.ToBase(drawingConvertedGraphicRelation));

			drawingConvertedGraphicRelation.Id = newDrawingConvertedGraphicRelation.pkDrawingConvertedGraphicRelations;
			drawingConvertedGraphicRelation.ChangedTimeStamp = newDrawingConvertedGraphicRelation.RaStamp;
			return drawingConvertedGraphicRelation;
		}

		/// <summary>
		/// The relation is first converted with ToBase, so the worker receives a row rather than a
		/// business object.
		/// </summary>
		public bool DeleteById(IRaSystemConnection connection, DrawingConvertedGraphicRelation drawingConvertedGraphicRelation)
		{
			return _drawingConvertedGraphicRelationWorker.DeleteById(connection, DrawingConvertedGraphicRelationConverter.ToBase(drawingConvertedGraphicRelation));
		}
	}
}
