/*
 * Reads and writes DrawingDoor objects through DrawingDoorWorker, using DrawingDoorConverter to
 * map between business objects and rows. Besides single and full reads, doors can be read or
 * deleted by the drawing they belong to. Create and Update copy the worker's PkDrawingDoor and
 * RaStamp onto the object passed in and return it. Unlike the other DAOs here, it takes no logger.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Converters.DrawingConverters;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;

namespace DaldaLia.M5.RaServerDataAccess
{
	public class DrawingDoorDao : IDrawingDoorDao
	{
		private readonly DrawingDoorWorker _drawingDoorWorker;

		public DrawingDoorDao(DrawingDoorWorker drawingDoorWorker)
		{
			_drawingDoorWorker = drawingDoorWorker;
		}

		/// <summary>
		/// The worker's result supplies PkDrawingDoor and RaStamp; both are written onto the
		/// caller's door, which is returned.
		/// </summary>
		public DrawingDoor Create(IRaSystemConnection connection, DrawingDoor drawingDoor)
		{
			var resultIds = _drawingDoorWorker.Create(connection, DrawingDoorConverter.ToBase(drawingDoor));

			drawingDoor.Id = resultIds.PkDrawingDoor;
			drawingDoor.ChangedTimeStamp = resultIds.RaStamp;
			return drawingDoor;
		}

		public DrawingDoor ReadById(IRaSystemConnection connection, int drawingDoorId)
		{
			return DrawingDoorConverter.ToBusiness(_drawingDoorWorker.ReadById(connection, drawingDoorId));
		}

		public List<DrawingDoor> Read(IRaSystemConnection connection)
		{
			return DrawingDoorConverter.ToBusiness(_drawingDoorWorker.Read(connection));
		}

		/// <summary>
		/// Returns the drawing's doors as one converted list.
		/// </summary>
		public List<DrawingDoor> ReadByDrawingId(IRaSystemConnection connection, int drawingId)
		{
			return DrawingDoorConverter.ToBusiness(_drawingDoorWorker.ReadByDrawingId(connection, drawingId));
		}

		/// <summary>
		/// Only the timestamp from the update result is copied back.
		/// </summary>
		public DrawingDoor Update(IRaSystemConnection connection, DrawingDoor drawingDoor)
		{
			var updateIds = _drawingDoorWorker.Update(connection, DrawingDoorConverter.ToBase(drawingDoor));

			drawingDoor.ChangedTimeStamp = updateIds.RaStamp;

			return drawingDoor;
		}

		/// <summary>
		/// The object overload converts the door to a row; the int overload passes just the key.
		/// </summary>
		public bool Delete(IRaSystemConnection connection, DrawingDoor drawingDoor)
		{
			return _drawingDoorWorker.Delete(connection, DrawingDoorConverter.ToBase(drawingDoor));
		}

		public bool Delete(IRaSystemConnection connection, int drawingDoor)
		{
			return _drawingDoorWorker.Delete(connection, drawingDoor);
		}

		/// <summary>
		/// Works by drawing id rather than door id, so it takes all doors of that drawing through
		/// one worker call.
		/// </summary>
		public bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId)
		{
			return _drawingDoorWorker.DeleteByDrawingId(connection, drawingId);
		}
	}
}
