/*
 * Connects the business type DrawingConvertedGraphic to DrawingConvertedGraphicWorker, with
 * DrawingConvertedGraphicConverter translating in both directions. Reads convert worker rows to
 * business objects, one at a time or as a list. Create and Update send a converted row to the
 * worker and write what it returns (pkDrawingConvertedGraphics and RaStamp) back onto the object
 * passed in, which is then returned. Deletes forward either a key or a converted row.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;

namespace DaldaLia.M5.RaServerDataAccess
{
	public class DrawingConvertedGraphicDao : IDrawingConvertedGraphicDao
	{
		private readonly DrawingConvertedGraphicWorker _drawingConvertedGraphicWorker;
		private readonly ILogger _log;

		public DrawingConvertedGraphicDao(ILogger log, DrawingConvertedGraphicWorker drawingConvertedGraphicWorker)
		{
			_log = log;
			_drawingConvertedGraphicWorker = drawingConvertedGraphicWorker;
		}

		/// <summary>
		/// The row returned for the key is converted and returned directly.
		/// </summary>
		public DrawingConvertedGraphic ReadById(IRaSystemConnection connection, int drawingConvertedGraphicId)
		{
			return DrawingConvertedGraphicConverter.ToBusiness(_drawingConvertedGraphicWorker.ReadById(connection, drawingConvertedGraphicId));
		}

		public List<DrawingConvertedGraphic> Read(IRaSystemConnection connection)
		{
			return DrawingConvertedGraphicConverter.ToBusiness(_drawingConvertedGraphicWorker.ReadAll(connection));
		}

		/// <summary>
		/// Apart from ChangedTimeStamp, taken from RaStamp on the worker's result, the object comes
		/// back exactly as passed in.
		/// </summary>
		public DrawingConvertedGraphic Update(IRaSystemConnection connection, DrawingConvertedGraphic drawingConvertedGraphic)
		{
			var newDrawingConvertedGraphic = _drawingConvertedGraphicWorker.Update(connection, DrawingConvertedGraphicConverter.ToBase(drawingConvertedGraphic));

			drawingConvertedGraphic.ChangedTimeStamp = newDrawingConvertedGraphic.RaStamp;

			return drawingConvertedGraphic;
		}

		/// <summary>
		/// The key goes to the worker unconverted; the object overload at the end of the class
		/// converts the whole record instead.
		/// </summary>
		public bool DeleteById(IRaSystemConnection connection, int drawingConvertedGraphic)
		{
			return _drawingConvertedGraphicWorker.DeleteById(connection, drawingConvertedGraphic);
		}

		/// <summary>
		/// Needs only the connection; the boolean comes straight from the worker.
		/// </summary>
		public bool Delete(IRaSystemConnection connection)
		{
			return _drawingConvertedGraphicWorker.Delete(connection);
		}

		/// <summary>
		/// Id is filled from the pkDrawingConvertedGraphics column of the created row, and the
		/// argument is mutated and returned rather than a new object being built.
		/// </summary>
		public DrawingConvertedGraphic Create(IRaSystemConnection connection, DrawingConvertedGraphic drawingConvertedGraphic)
		{
			var newDrawingConvertedGraphic = _drawingConvertedGraphicWorker.Create(connection, DrawingConvertedGraphicConverter.ToBase(drawingConvertedGraphic));

			drawingConvertedGraphic.Id = newDrawingConvertedGraphic.pkDrawingConvertedGraphics;
			drawingConvertedGraphic.ChangedTimeStamp = newDrawingConvertedGraphic.RaStamp;
			return drawingConvertedGraphic;
		}

		/// <summary>
		/// The full record is turned into a row with ToBase before the worker is asked to delete
		/// it.
		/// </summary>
		public bool DeleteById(IRaSystemConnection connection, DrawingConvertedGraphic drawingConvertedGraphic)
		{
			return _drawingConvertedGraphicWorker.DeleteById(connection, DrawingConvertedGraphicConverter.ToBase(drawingConvertedGraphic));
		}
	}
}
