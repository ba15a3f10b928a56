/*
 * Loads and saves DrawingItemIcon records through DrawingItemIconWorker, with
 * DrawingItemIconConverter doing the mapping. On reads, icons marked ReadOnly whose Name parses as
 * an integer have Name replaced by the text that the connection's LanguageService returns for that
 * number. This happens before conversion, so callers see translated names. Writes follow the usual
 * pattern: convert, call the worker, then copy PkDrawingItemIcon and RaStamp back onto the
 * caller's object.
 */
using System;
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Converters.DrawingConverters;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;

namespace DaldaLia.M5.RaServerDataAccess
{
	public class DrawingItemIconDao : IDrawingItemIconDao
	{
		private readonly DrawingItemIconWorker _drawingItemIconWorker;

		public DrawingItemIconDao(DrawingItemIconWorker drawingItemIconWorker)
		{
			_drawingItemIconWorker = drawingItemIconWorker;
		}

		public DrawingItemIcon ReadById(IRaSystemConnection connection, int drawingItemIconId)
		{
			var drawingItemIcon = _drawingItemIconWorker.ReadById(connection, drawingItemIconId);
			// Only read-only icons are translated. A user icon whose Name happens to be numeric,
			// say "15", keeps "15".
			if (drawingItemIcon.ReadOnly)
			{
				int textId;
				// TryParse fails on null, empty or non-numeric names such as "Pump", and Name then
				// stays as stored.
				if (Int32.TryParse(drawingItemIcon.Name, out textId))
				{
					// As in Read, the translated text replaces Name.
					drawingItemIcon.Name = connection.LanguageService.GetText(textId);
				}
			}

			return DrawingItemIconConverter.ToBusiness(drawingItemIcon);
		}

		public List<DrawingItemIcon> Read(IRaSystemConnection connection)
		{
			var allDrawingIcons = _drawingItemIconWorker.Read(connection);
			// Picks out the ReadOnly entries; the conversion below still uses the full
			// allDrawingIcons list.
			var builtInDrawings = allDrawingIcons.FindAll(ico => ico.ReadOnly);
			foreach (var drawingItemIcon in builtInDrawings)
			{
				int textId;
				if (Int32.TryParse(drawingItemIcon.Name, out textId))
				{
					// The translated text replaces Name, as in ReadById.
					drawingItemIcon.Name = connection.LanguageService.GetText(textId);
				}
			}

			return DrawingItemIconConverter.ToBusiness(allDrawingIcons);
		}

		/// <summary>
		/// Update sends Name as the business object holds it, with no reverse translation; only
		/// ChangedTimeStamp is refreshed afterwards.
		/// </summary>
		public DrawingItemIcon Update(IRaSystemConnection connection, DrawingItemIcon drawingItemIcon)
		{
			var updateIds = _drawingItemIconWorker.Update(connection, DrawingItemIconConverter.ToBase(drawingItemIcon));

			drawingItemIcon.ChangedTimeStamp = updateIds.RaStamp;

			return drawingItemIcon;
		}

		public bool Delete(IRaSystemConnection connection, int drawingItemIcon)
		{
			return _drawingItemIconWorker.Delete(connection, drawingItemIcon);
		}

		public bool Delete(IRaSystemConnection connection, DrawingItemIcon drawingItemIcon)
		{
			return _drawingItemIconWorker.Delete(connection, DrawingItemIconConverter.ToBase(drawingItemIcon));
		}

		/// <summary>
		/// PkDrawingItemIcon and RaStamp from the worker fill Id and ChangedTimeStamp on the
		/// argument, which is returned.
		/// </summary>
		public DrawingItemIcon Create(IRaSystemConnection connection, DrawingItemIcon drawingItemIcon)
		{
			var resultIds = _drawingItemIconWorker.Create(connection, DrawingItemIconConverter.ToBase(drawingItemIcon));

			drawingItemIcon.Id = resultIds.PkDrawingItemIcon;
			drawingItemIcon.ChangedTimeStamp = resultIds.RaStamp;
			return drawingItemIcon;
		}
	}
}
