/*
 * Maps drawing-converted records between the business type DrawingConverted and the row type that
 * DrawingConvertedWorker reads and writes. Reads pass worker rows through
 * DrawingConvertedConverter.ToBusiness. Writes convert with ToBase, call the worker, then copy the
 * returned key and RaStamp onto the caller's object and return that same instance. Each call works
 * on the IRaSystemConnection the caller passes in.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;

namespace DaldaLia.M5.RaServerDataAccess
{
	public class DrawingConvertedDao : IDrawingConvertedDao
	{
		private readonly DrawingConvertedWorker _drawingConvertedWorker;
		private readonly ILogger _log;

		public DrawingConvertedDao(ILogger log, DrawingConvertedWorker drawingConvertedWorker)
		{
			_log = log;
			_drawingConvertedWorker = drawingConvertedWorker;
		}

		public DrawingConverted ReadById(IRaSystemConnection connection, int drawingConvertedId)
		{
			return DrawingConvertedConverter.ToBusiness(_drawingConvertedWorker.ReadById(connection, drawingConvertedId));
		}

		public List<DrawingConverted> Read(IRaSystemConnection connection)
		{
			return DrawingConvertedConverter.ToBusiness(_drawingConvertedWorker.ReadAll(connection));
		}

		/// <summary>
		/// Only ChangedTimeStamp is refreshed from the worker result; every other field keeps the
		/// value the caller sent.
		/// </summary>
		public DrawingConverted Update(IRaSystemConnection connection, DrawingConverted drawingConverted)
		{
			var newDrawingConverted = _drawingConvertedWorker.Update(connection, DrawingConvertedConverter.ToBase(drawingConverted));

			drawingConverted.ChangedTimeStamp = newDrawingConverted.RaStamp;

			return drawingConverted;
		}

		/// <summary>
		/// This overload converts the whole object to a row and hands it to the worker; the int
		/// overload below passes just the key.
		/// </summary>
		public bool DeleteById(IRaSystemConnection connection, DrawingConverted drawingConverted)
		{
			return _drawingConvertedWorker.DeleteById(connection, DrawingConvertedConverter.ToBase(drawingConverted));
		}

		public bool DeleteById(IRaSystemConnection connection, int drawingConverted)
		{
			return _drawingConvertedWorker.DeleteById(connection, drawingConverted);
		}

		/// <summary>
		/// Takes no key or filter, only the connection, and returns the worker's result as it is.
		/// </summary>
		public bool Delete(IRaSystemConnection connection)
		{
			return _drawingConvertedWorker.Delete(connection);
		}

		/// <summary>
		/// pkDrawingConverted becomes Id and RaStamp becomes ChangedTimeStamp on the argument
		/// itself, so the returned reference and the caller's reference are the same object.
		/// </summary>
		public DrawingConverted Create(IRaSystemConnection connection, DrawingConverted drawingConverted)
		{
			var newDrawingConverted = _drawingConvertedWorker.Create(connection, DrawingConvertedConverter.ToBase(drawingConverted));

			drawingConverted.Id = newDrawingConverted.pkDrawingConverted;
			drawingConverted.ChangedTimeStamp = newDrawingConverted.RaStamp;
			return drawingConverted;
		}
	}
}
