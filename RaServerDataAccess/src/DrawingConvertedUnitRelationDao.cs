/*
 * Gives access to DrawingConvertedUnitRelation records through DrawingConvertedUnitRelationWorker,
 * converting rows with DrawingConvertedUnitRelationConverter. Beyond the usual reads,
 * ReadByRelation looks a record up by a drawing id and unit id pair. Unlike the other reads, it
 * checks for a null row and returns null without converting. Create and Update write the worker's
 * pkDrawingConvertedUnitRelations and RaStamp back onto the caller's object. They return that same
 * instance, so callers can keep using the reference they passed.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;

namespace DaldaLia.M5.RaServerDataAccess
{
	public class DrawingConvertedUnitRelationDao : IDrawingConvertedUnitRelationDao
	{
		private readonly DrawingConvertedUnitRelationWorker _drawingConvertedUnitRelationWorker;
		private readonly ILogger _log;

		public DrawingConvertedUnitRelationDao(ILogger log, DrawingConvertedUnitRelationWorker drawingConvertedUnitRelationWorker)
		{
			_log = log;
			_drawingConvertedUnitRelationWorker = drawingConvertedUnitRelationWorker;
		}

		/// <summary>
		/// The worker row for this key is passed straight to ToBusiness.
		/// </summary>
		public DrawingConvertedUnitRelation ReadById(IRaSystemConnection connection, int drawingConvertedUnitRelationId)
		{
			return DrawingConvertedUnitRelationConverter.ToBusiness(_drawingConvertedUnitRelationWorker.ReadById(connection, drawingConvertedUnitRelationId));
		}

		/// <summary>
		/// For a drawing id and unit id pair the worker returns one row or null. Given null, this
		/// method returns null and never calls the converter, so callers must check the result
		/// before use.
		/// </summary>
		public DrawingConvertedUnitRelation ReadByRelation(IRaSystemConnection connection, int drawingId, int unitId)
		{
			var relation = _drawingConvertedUnitRelationWorker.ReadByRelation(connection, drawingId, unitId);
			if (relation == null)
			{
				return null;
			}
			return DrawingConvertedUnitRelationConverter.ToBusiness(relation);
		}

		/// <summary>
		/// ReadAll's rows are converted as a list.
		/// </summary>
		public List<DrawingConvertedUnitRelation> Read(IRaSystemConnection connection)
		{
			return DrawingConvertedUnitRelationConverter.ToBusiness(_drawingConvertedUnitRelationWorker.ReadAll(connection));
		}

		/// <summary>
		/// Only ChangedTimeStamp is updated on the argument; its Id and other fields are left as
		/// sent.
		/// </summary>
		public DrawingConvertedUnitRelation Update(IRaSystemConnection connection, DrawingConvertedUnitRelation drawingConvertedUnitRelation)
		{
			var newDrawingConvertedUnitRelation = _drawingConvertedUnitRelationWorker.Update(connection, DrawingConvertedUnitRelationConverter.ToBase(drawingConvertedUnitRelation));

			drawingConvertedUnitRelation.ChangedTimeStamp = newDrawingConvertedUnitRelation.RaStamp;

			return drawingConvertedUnitRelation;
		}

		/// <summary>
		/// Removes by numeric key.
		/// </summary>
		public bool DeleteById(IRaSystemConnection connection, int drawingConvertedUnitRelation)
		{
			return _drawingConvertedUnitRelationWorker.DeleteById(connection, drawingConvertedUnitRelation);
		}

		/// <summary>
		/// The worker receives just the connection, with no key or filter.
		/// </summary>
		public bool Delete(IRaSystemConnection connection)
		{
			return _drawingConvertedUnitRelationWorker.Delete(connection);
		}

		/// <summary>
		/// After the worker inserts the converted row, its pkDrawingConvertedUnitRelations value
		/// becomes Id and RaStamp becomes ChangedTimeStamp on the same object that is returned.
		/// </summary>
		public DrawingConvertedUnitRelation Create(IRaSystemConnection connection, DrawingConvertedUnitRelation drawingConvertedUnitRelation)
		{
			var newDrawingConvertedUnitRelation = _drawingConvertedUnitRelationWorker.Create(connection, DrawingConvertedUnitRelationConverter.ToBase(drawingConvertedUnitRelation));

			drawingConvertedUnitRelation.Id = newDrawingConvertedUnitRelation.pkDrawingConvertedUnitRelations;
			drawingConvertedUnitRelation.ChangedTimeStamp = newDrawingConvertedUnitRelation.RaStamp;
			return drawingConvertedUnitRelation;
		}

		/// <summary>
		/// The full relation is converted to a row before deletion, unlike the key-only overload
		/// above.
		/// </summary>
		public bool DeleteById(IRaSystemConnection connection, DrawingConvertedUnitRelation drawingConvertedUnitRelation)
		{
			return _drawingConvertedUnitRelationWorker.DeleteById(connection, DrawingConvertedUnitRelationConverter.ToBase(drawingConvertedUnitRelation));
		}
	}
}
