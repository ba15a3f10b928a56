/*
 * Stores drawing-link-drawing records through a generic IRepository instead of a dedicated worker.
 * Each call names a stored procedure and passes DrawingLinkDrawingBase rows built by
 * DrawingLinkDrawingConverter. Reads convert the returned rows to business objects. Create and
 * Update copy PkDrawingLinkDrawing and RaStamp from the repository's result onto the caller's
 * object and return it. The object overload of Delete forwards to the id overload, so both reach
 * DeleteObjectById.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DrawingConverters;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;

namespace DaldaLia.M5.RaServerDataAccess
{
	public class DrawingLinkDrawingDao : IDrawingLinkDrawingDao
	{
		private readonly IRepository _repository;

		public DrawingLinkDrawingDao(IRepository repository)
		{
			_repository = repository;
		}

		/// <summary>
		/// The repository returns a list. Any count other than exactly one, for example zero rows
		/// for an unknown id or two rows, yields null instead of a converted object.
		/// </summary>
		public DrawingLinkDrawing ReadById(IRaSystemConnection connection, int drawingLinkDrawingId)
		{
			var drawingLinkDrawings = _repository.ReadObjectsById<DrawingLinkDrawingBase>(connection, "SP_75_GetDrawingLinkDrawingById", drawingLinkDrawingId);
			if (drawingLinkDrawings.Count != 1)
			{
				return null;
			}
			return DrawingLinkDrawingConverter.ToBusiness(drawingLinkDrawings[0]);
		}

		/// <summary>
		/// All rows the procedure returns for this drawing id are converted as a list.
		/// </summary>
		public List<DrawingLinkDrawing> ReadByDrawingId(IRaSystemConnection connection, int drawingId)
		{
			var drawingLinkDrawings = _repository.ReadObjectsById<DrawingLinkDrawingBase>(connection, "SP_75_GetAllDrawingLinkDrawingsByDrawingId", drawingId);
			return DrawingLinkDrawingConverter.ToBusiness(drawingLinkDrawings);
		}

		public List<DrawingLinkDrawing> Read(IRaSystemConnection connection)
		{
			var drawingLinkDrawings = _repository.ReadObjects<DrawingLinkDrawingBase>(connection, "SP_75_GetDrawingLinkDrawings");
			return DrawingLinkDrawingConverter.ToBusiness(drawingLinkDrawings);
		}

		/// <summary>
		/// The key handed to the repository is taken from the converted row's PkDrawingLinkDrawing,
		/// not read from the business object directly. Afterwards only ChangedTimeStamp is copied
		/// back.
		/// </summary>
		public DrawingLinkDrawing Update(IRaSystemConnection connection, DrawingLinkDrawing drawingLinkDrawing)
		{
			var drawingLinkDbBase = DrawingLinkDrawingConverter.ToBase(drawingLinkDrawing);
			var newDbBase = _repository.UpdateObject(connection, "SP_75_GetDrawingLinkDrawingById", drawingLinkDbBase, drawingLinkDbBase.PkDrawingLinkDrawing);
			drawingLinkDrawing.ChangedTimeStamp = newDbBase.RaStamp;
			return drawingLinkDrawing;
		}

		/// <summary>
		/// Only Id is used; the object is not converted to a row.
		/// </summary>
		public bool Delete(IRaSystemConnection connection, DrawingLinkDrawing drawingLinkDrawing)
		{
			return Delete(connection, drawingLinkDrawing.Id);
		}

		public bool Delete(IRaSystemConnection connection, int drawingLinkDrawingId)
		{
			return _repository.DeleteObjectById(connection, "SP_75_GetDrawingLinkDrawingById", drawingLinkDrawingId);
		}

		/// <summary>
		/// Passes a drawing id where the other delete passes a record id, together with the
		/// procedure named for reading by drawing.
		/// </summary>
		public bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId)
		{
			return _repository.DeleteObjectById(connection, "SP_75_GetAllDrawingLinkDrawingsByDrawingId", drawingId);
		}

		/// <summary>
		/// The repository's created row supplies PkDrawingLinkDrawing and RaStamp, which are
		/// written onto the argument before it is returned.
		/// </summary>
		public DrawingLinkDrawing Create(IRaSystemConnection connection, DrawingLinkDrawing drawingLinkDrawing)
		{
			var dbDrawingLinkDrawing = _repository.CreateObject<DrawingLinkDrawingBase>(connection, "SP_75_GetDrawingLinkDrawings", DrawingLinkDrawingConverter.ToBase(drawingLinkDrawing));

			drawingLinkDrawing.Id = dbDrawingLinkDrawing.PkDrawingLinkDrawing;
			drawingLinkDrawing.ChangedTimeStamp = dbDrawingLinkDrawing.RaStamp;
			return drawingLinkDrawing;
		}
	}
}
